/*
 * Single-instance out-of-money window, opened by InfoAboutBuyaleController.ShowNotEnoughMoneyHint.
 */
using UnityEngine;

namespace Velnotia
{
	public class OutOfMoneyUIController : AbstractUIConroller
	{
		public static OutOfMoneyUIController I;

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
