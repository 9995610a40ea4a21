/*
 * Single-instance out-of-food window whose button asks GeneralActions, when present, to offer a
 * video for free food.
 */
using UnityEngine;

namespace Velnotia
{
	public class OutOfFoodUIController : AbstractUIConroller
	{
		public static OutOfFoodUIController I;

		private void Awake()
		{
			if (I != null && I != this)
			{
				Destroy(this);
				return;
			}
			I = this;
		}

		public void OnGetFreeFoodBtnAction()
		{
			if (GeneralActions.Instance != null)
			{
				GeneralActions.Instance.ShowWatchVideoForFood();
			}
		}
	}
}
