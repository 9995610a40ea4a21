/*
 * A window kept as a single instance in I; any later copy destroys its own component in Awake.
 */
namespace Velnotia
{
	public class ChildrenCountUIController : AbstractUIConroller
	{
		public static ChildrenCountUIController I;

		private void Awake()
		{
			if (I != null && I != this)
			{
				Destroy(this);
				return;
			}
			I = this;
		}
	}
}
