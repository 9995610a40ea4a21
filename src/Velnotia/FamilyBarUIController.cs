/*
 * An expandable family bar. Instead of toggling Root, it slides the window in and out through a
 * ShowableWindow on Root and swaps the show and close buttons. Its breed button opens one of three
 * windows.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Velnotia
{
	public class FamilyBarUIController : AbstractUIConroller
	{
		public static FamilyBarUIController Instance;
		public Button ShowBtn;
		public Button CloseBtn;
		public GameObject Scrollable;
		public const int LEVEL_TO_HAVE_MORE_CHILDREN = 7;

		private void Awake()
		{
			Instance = this;
		}

		public override void Open()
		{
			GlobalAudioManager.PlaySound("click");
			Root.GetComponent<ShowableWindow>().ShowWindow();
			Scrollable.SetActive(true);
			ShowBtn.gameObject.SetActive(false);
			CloseBtn.gameObject.SetActive(true);
		}

		public override void Close()
		{
			GlobalAudioManager.PlaySound("click");
			Root.GetComponent<ShowableWindow>().HideWindow();
			Scrollable.SetActive(false);
			ShowBtn.gameObject.SetActive(true);
			CloseBtn.gameObject.SetActive(false);
		}

		public void OnBreedBtnAction()
		{
			if (RpgData.FindMate)
			{
				// Once a mate is found, breeding opens the parent window at level 7 or above, or
				// when no cub has been raised yet. At level 3 with one cub raised, the
				// children-count window opens instead.
				if (RpgPlayerController.Instance.RPGSYS.CurrentLevel >= LEVEL_TO_HAVE_MORE_CHILDREN || RpgData.TotalCubsRised == 0)
				{
					BuyCubParentController.I.Open();
				}
				else
				{
					ChildrenCountUIController.I.Open();
				}
			}
			else
			{
				if (FindMateFirstUIController.I != null)
				{
					FindMateFirstUIController.I.Open();
				}
			}
		}
	}
}
