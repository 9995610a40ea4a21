/*
 * Window for choosing and buying skins. The flag from SkinManager.IsCubAndInstantiated is passed
 * along to pick the target. Skin changes and purchases go to SkinManager, and this class only
 * shows the price, the buy button and a timed not-enough-money notice. On close it turns off the
 * animal camera, resets the shared menu's cub id to "default", asks SkinManager to set the current
 * skin and clears the character-screen flag, all before hiding Root.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Velnotia
{
	public class CubSkinChangerUIController : AbstractUIConroller
	{
		public static CubSkinChangerUIController Instance;

		[SpaceAttribute(5f)]
		[HeaderAttribute("Cub Skin Window")]
		public Text CubpriceForSkin;

		public GameObject CubBuyButtonSkin;
		public GameObject CubPriceSkin;
		public GameObject CubSkinMoneyNotificator;

		private void Awake()
		{
			Instance = this;
		}

		public override void Close()
		{
			if (GeneralActions.Instance != null)
			{
				GeneralActions.Instance.Camera2Animals.gameObject.SetActive(false);
			}
			if (GeneralActions.Instance != null)
			{
				GeneralActions.Instance.SharedCubMenuGO.GetComponent<CubIdHolder>().Id = "default";
			}
			if (SkinManager.Instance != null)
			{
				SkinManager.Instance.SetCurrentSkin(SkinManager.Instance.IsCubAndInstantiated());
			}
			if (GameController.Instance != null)
			{
				GameController.Instance.IsOpenedCharacterScreen = false;
			}
			base.Close();
		}

		public void SetStateSkinPrice(bool state)
		{
			if (CubPriceSkin != null)
			{
				CubPriceSkin.SetActive(state);
			}
			if (CubBuyButtonSkin != null)
			{
				CubBuyButtonSkin.SetActive(state);
			}
		}

		public void ShowSkinMoneyNotificator()
		{
			// The notice shows for 1.5 seconds. Overlapping calls are not cancelled, so an earlier
			// coroutine can hide a notice that a later call showed.
			StartCoroutine(showNotEnoughMoney(1.5f));
		}

		public void SetPriceForSkin(int price)
		{
			if (CubpriceForSkin != null)
			{
				// Concatenating with string.Empty turns the number into text; for example, 150
				// becomes "150".
				CubpriceForSkin.text = price + string.Empty;
			}
		}

		public void BuyCurrentSkin()
		{
			if (SkinManager.Instance != null && SkinManager.Instance.IsCubAndInstantiated())
			{
				SkinManager.Instance.BuySkin(true);
			}
			else
			{
				SkinManager.Instance.BuySkin(false);
			}
		}

		public void ChangeSkin(int index)
		{
			GlobalAudioManager.PlaySound("click");
			if (SkinManager.Instance != null)
			{
				SkinManager.Instance.ChangeSkin(index, SkinManager.Instance.IsCubAndInstantiated());
			}
		}

		private IEnumerator showNotEnoughMoney(float time)
		{
			if (CubSkinMoneyNotificator != null)
			{
				CubSkinMoneyNotificator.SetActive(true);
			}
			yield return new WaitForSeconds(time);
			if (CubSkinMoneyNotificator != null)
			{
				CubSkinMoneyNotificator.SetActive(false);
			}
		}
	}
}
