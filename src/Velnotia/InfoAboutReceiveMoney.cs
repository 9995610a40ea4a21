/*
 * Shows a timed reward notice with a gold or meat icon and localized text. It stays visible for
 * LifeTime, which is 3 seconds. Each new notice stops the running timer first, so the latest
 * notice gets the full 3 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Velnotia
{
	public class InfoAboutReceiveMoney : AbstractUIConroller
	{
		public static InfoAboutReceiveMoney Instance;
		public Text text;
		public GameObject Gold;
		public GameObject Meat;

		public const float LifeTime = 3f;

		public const string RealMoneyTerm = "RealMoneyKey";

		private void Awake()
		{
			Instance = this;
		}

		public void ShowNotification(AdsController.Reward reward, string term)
		{
			// Any other reward value leaves both icons as they were.
			if (reward == AdsController.Reward.COINS)
			{
				Gold.SetActive(true);
				Meat.SetActive(false);
				GlobalAudioManager.PlaySound("coins_drop");
			}
			if (reward == AdsController.Reward.MEAT)
			{
				Meat.SetActive(true);
				Gold.SetActive(false);
			}
			text.GetComponent<I2.Loc.Localize>().SetTerm(term);
			StopAllCoroutines();
			StartCoroutine(showNotification(LifeTime));
		}

		public void ShowNotificationRealMoney(int amount)
		{
			Gold.SetActive(true);
			Meat.SetActive(false);
			text.GetComponent<I2.Loc.Localize>().SetTerm(RealMoneyTerm);
			// The text read back after SetTerm is used as a format pattern, with amount filling
			// its {0} placeholder.
			text.text = string.Format(text.text, amount);
			GlobalAudioManager.PlaySound("coins_drop");
			StopAllCoroutines();
			StartCoroutine(showNotification(LifeTime));
		}

		private IEnumerator showNotification(float time)
		{
			SetInfoWindow(true);
			yield return new WaitForSeconds(time);
			SetInfoWindow(false);
		}
	}
}
