using UnityEngine;
using UnityEngine.UI;

namespace Velnotia
{
	/// <summary>
	/// The player's character window: the menu model in its skins, the price and buy button of a
	/// skin not yet owned. The player-side twin of CubSkinChangerUIController.
	/// </summary>
	public class CharacterWindowUIController : AbstractUIConroller
	{
		public static CharacterWindowUIController Instance;

		[SpaceAttribute(5f)]
		[HeaderAttribute("Skin Window")]
		public Text priceForSkin;

		public GameObject BuyButtonSkin;
		public GameObject PriceSkin;

		public SkinChangerButtonViewController skinButtons;

		private void Awake()
		{
			Instance = this;
		}

		/// <summary>
		/// Marks the current skin's button and hides the price.
		/// </summary>
		public override void OnOpened()
		{
			if (skinButtons != null)
			{
				skinButtons.SetCurrentSelectedSkin();
			}
		}

		/// <summary>
		/// Hides the menu model and puts the current skin back on the menu and game models, so a
		/// previewed skin that was not bought does not stay on.
		/// </summary>
		public override void Close()
		{
			if (GeneralActions.Instance != null && GeneralActions.Instance.Camera2Animals != null)
			{
				GeneralActions.Instance.Camera2Animals.gameObject.SetActive(false);
			}
			if (SkinManager.Instance != null)
			{
				SkinManager.Instance.SetCurrentSkin(true);
			}
			if (GameController.Instance != null)
			{
				GameController.Instance.IsOpenedCharacterScreen = false;
			}
			base.Close();
		}

		public void SetStateSkinPrice(bool state)
		{
			if (PriceSkin != null)
			{
				PriceSkin.SetActive(state);
			}
			if (BuyButtonSkin != null)
			{
				BuyButtonSkin.SetActive(state);
			}
		}

		public void SetPriceForSkin(int price)
		{
			if (priceForSkin != null)
			{
				priceForSkin.text = price + string.Empty;
			}
		}

		/// <summary>
		/// A skin button: previews the skin at index on the menu model and, when owned, puts it on
		/// the player too.
		/// </summary>
		public void ChangeSkin(int index)
		{
			GlobalAudioManager.PlaySound("click");
			if (skinButtons != null)
			{
				skinButtons.SetPressed(index);
			}
			if (SkinManager.Instance != null)
			{
				SkinManager.Instance.ChangeSkin(index, true);
			}
		}

		public void BuyCurrentSkin()
		{
			SkinManager.Instance.BuySkin(true);
		}
	}
}
