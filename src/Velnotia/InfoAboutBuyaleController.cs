/*
 * Info window for a buyable home element. Opening asks BuyableObjectsController to show the
 * current object, and SetBuyableObjectDescription fills in the photo, title, description and
 * price. The buy and preview buttons pass their actions to GeneralActions. IsOpened tracks whether
 * the window is up so that the info button stays hidden meanwhile.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Velnotia
{
	public class InfoAboutBuyaleController : AbstractUIConroller
	{
		public static InfoAboutBuyaleController Instance;
		public Image Photo;
		public Text Description;
		public Text Title;
		public Text Price;
		public GameObject NotEnoughMoneyHint;
		public GameObject InfoBtn;
		public GameObject PreviewButton;

		public bool IsOpened { get; private set; }

		private void Awake()
		{
			Instance = this;
		}

		public override void Open()
		{
			// Unlike the base Open, this skips OnOpened, and IsOpened is set only after the
			// current object's info has been requested.
			Root.SetActive(true);
			GlobalAudioManager.PlaySound("click");
			BuyableObjectsController.Instance.ShowInfoCurrentObject();
			IsOpened = true;
		}

		public override void Close()
		{
			IsOpened = false;
			base.Close();
		}

		public void Buy()
		{
			GlobalAudioManager.PlaySound("click");
			GeneralActions.Instance.BuyHomeElement();
			// Buying clears IsOpened without hiding Root.
			IsOpened = false;
		}

		public void Preview()
		{
			GlobalAudioManager.PlaySound("click");
			GeneralActions.Instance.PreviewHomeElement();
		}

		public void ClosePreview()
		{
			GlobalAudioManager.PlaySound("click");
			GeneralActions.Instance.ClosePreview();
		}

		public void SetBuyableObjectDescription(BuyableObjectsController.ElementToBuy elementToBuy)
		{
			Photo.sprite = elementToBuy.photo;
			// Title and description are set as localization terms from the element's keys, not as
			// plain text.
			Description.GetComponent<I2.Loc.Localize>().SetTerm(elementToBuy.descriptionKey);
			Title.GetComponent<I2.Loc.Localize>().SetTerm(elementToBuy.nameKey);
			Price.text = elementToBuy.price.ToString();
		}

		public void SetInfoButton(bool state)
		{
			// A request to show the info button is ignored while the window is open; hiding always
			// goes through.
			if (state && IsOpened)
			{
				return;
			}
			InfoBtn.SetActive(state);
		}

		public void SetPreviewButton(bool state)
		{
			PreviewButton.SetActive(state);
		}

		public void ShowNotEnoughMoneyHint()
		{
			OutOfMoneyUIController.I.Open();
		}

		private IEnumerator Hint()
		{
			NotEnoughMoneyHint.SetActive(true);
			yield return new WaitForSeconds(1.5f);
			NotEnoughMoneyHint.SetActive(false);
		}
	}
}
