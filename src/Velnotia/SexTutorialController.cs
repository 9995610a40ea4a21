/*
 * Sex selection window: each button writes RpgData.IsPlayerBoy and then closes the window.
 */
using UnityEngine;

namespace Velnotia
{
	public class SexTutorialController : AbstractUIConroller
	{
        public static SexTutorialController Instance;

        void Awake ()
        {
            Instance = this;
        }

		public void OnBoyPressed()
		{
			RpgData.IsPlayerBoy = true;
			Common();
		}

		public void OnGirlPressed()
		{
			RpgData.IsPlayerBoy = false;
			Common();
		}

		void Common()
		{
            Close();
		}
	}
}
