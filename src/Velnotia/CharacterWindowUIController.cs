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

		private void Awake()
		{
			Instance = this;
		}

		/// <summary>
		/// Hides the menu model and gives the screen back to the game.
		/// </summary>
		public override void Close()
		{
			GeneralActions.Instance.Camera2Animals.gameObject.SetActive(false);
			if (GameController.Instance != null)
			{
				GameController.Instance.IsOpenedCharacterScreen = false;
			}
			base.Close();
		}

		public void SetStateSkinPrice(bool state)
		{
			PriceSkin.SetActive(state);
			BuyButtonSkin.SetActive(state);
		}

		public void SetPriceForSkin(int price)
		{
			priceForSkin.text = price + string.Empty;
		}

		/// <summary>
		/// A skin button: previews the skin at index on the menu model and, when owned, puts it on
		/// the player too.
		/// </summary>
		public void ChangeSkin(int index)
		{
			GlobalAudioManager.PlaySound("click");
			SkinManager.Instance.ChangeSkin(index, true);
		}
	}
}
