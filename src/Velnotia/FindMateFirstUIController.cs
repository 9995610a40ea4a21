/*
 * A window kept as a single instance in I, opened by the family bar's breed button while no mate
 * has been found.
 */
namespace Velnotia
{
    public class FindMateFirstUIController : AbstractUIConroller
    {
        public static FindMateFirstUIController I;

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
