/*
 * Singleton that previews, buys and applies skins on a menu model and, on request, on an in-game
 * model through two AbstractSkinChanger references. ChangeSkin picks a skin by its list position,
 * stores it as selectedSkinData, and shows or hides a price in whichever skin windows exist.
 * BuySkin then acts on that stored skin, so ChangeSkin must run first; purchases are reported to
 * analytics and paid from RpgData coins.
 */
using UnityEngine;
using Velnotia;

public class SkinManager : MonoBehaviour
{
	public static SkinManager Instance;

	public AbstractSkinChanger MenuSkinChanger;
	public AbstractSkinChanger GameSkinChanger;

	private SkinData selectedSkinData;

	private void Awake()
	{
		Instance = this;
	}

	private void Start ()
	{
		SetStateSkinPrice(false);
	}

	public SkinData GetSkinData (int skinId)
	{
		// Looks up by skinId, unlike ChangeSkin, which indexes by position; returns null when no
		// skin has that id.
		for (int i = 0; i < SkinsConfig.SkinsData.Count; i++)
		{
			if (SkinsConfig.SkinsData[i].skinId == skinId)
			{
				return SkinsConfig.SkinsData[i];
			}
		}

		return null;
	}

	public void ChangeSkin (int index, bool isChangeInGame)
	{
		selectedSkinData = SkinsConfig.SkinsData[index];

		// An unowned skin shows its price and is only previewed on the menu model; an owned one
		// also goes to the game model when isChangeInGame is set.
		if (!MenuSkinChanger.IsInStorage(selectedSkinData.skinId))
		{
			SetStateSkinPrice(true);
			SetPriceForSkin(selectedSkinData.price);
		}
		else
		{
			SetStateSkinPrice(false);

			if (isChangeInGame)
			{
				GameSkinChanger.ChangeSkin (selectedSkinData);
			}
		}

		MenuSkinChanger.ChangeSkin (selectedSkinData);
	}

	public void BuySkin (bool isChangeInGame)
	{
		// Buys when coins are at least the price; for example, 100 coins and a price of 100 leave
		// 0, which passes.
		if (RpgData.CoinsAmount - selectedSkinData.price >= 0)
		{
			MenuSkinChanger.ApplySkin (selectedSkinData);

			if (isChangeInGame)
			{
				GameSkinChanger.ApplySkin (selectedSkinData);
			}

			// A menu changer on the shared cub menu object counts as a cub skin purchase.
			if (MenuSkinChanger.gameObject == GeneralActions.Instance.SharedCubMenuGO)
			{
				AnalyticsController.PurchaseSkinsCub (selectedSkinData.skinId);
			}
			else
			{
				AnalyticsController.PurchaseSkins (selectedSkinData.skinId);
			}

			SetStateSkinPrice(false);

			RpgData.ReduceCoins (selectedSkinData.price);
		}
		else
		{
			if (OutOfMoneyUIController.I != null)
			{
				OutOfMoneyUIController.I.Open ();
			}
		}
	}

	public void SetCurrentSkin (bool isChangeInGame)
	{
		MenuSkinChanger.SetUpCurrentSkin ();

		if (isChangeInGame)
		{
			GameSkinChanger.SetUpCurrentSkin ();
		}
	}

	public int GetCurrentSkinData () 
	{
		return MenuSkinChanger.GetCurrentSkinId();
	}

	public bool IsCubAndInstantiated ()
	{
		// True when the game changer's object has no RpgPlayerController.
		return GameSkinChanger.gameObject.GetComponent <RpgPlayerController> () == null;
	}

	private void SetStateSkinPrice (bool state)
	{
		if (CharacterWindowUIController.Instance != null)
		{
			CharacterWindowUIController.Instance.SetStateSkinPrice (state);
		}

		if (CubSkinChangerUIController.Instance != null)
		{
			CubSkinChangerUIController.Instance.SetStateSkinPrice (state);
		}
	}

	private void SetPriceForSkin (int price)
	{
		if (CharacterWindowUIController.Instance != null)
		{
			CharacterWindowUIController.Instance.SetPriceForSkin (price);
		}

		if (CubSkinChangerUIController.Instance != null)
		{
			CubSkinChangerUIController.Instance.SetPriceForSkin (price);
		}
	}
}
