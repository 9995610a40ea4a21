/*
 * Button handlers for the cub details window. Feed and play start that interaction on the current
 * cub through CubesManager, close this window and put CubInteractionUIController into the matching
 * preview mode. Heal and release are passed to CubSystem and CubesCreator.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Velnotia
{
	public class CubDetailsUIController : AbstractUIConroller
	{
		public static CubDetailsUIController Instance;
		public Button ReleaseBtn;

		private void Awake()
		{
			Instance = this;
		}

		public void SetBtnState(bool state)
		{
			ReleaseBtn.gameObject.SetActive(state);
		}

		public void FeedBtnAction()
		{
			AnalyticsController.CubFeed();
			if (CubInteractionUIController.Instance != null)
			{
				CubInteractionUIController.Instance.SetPreviewFeedMode(true);
			}
			if (CubesManager.Instance != null)
			{
				CubesManager.Instance.InteractWithCurrentCub(true);
				CubesManager.Instance.CurrentCub.PlayWithCub(true, CubController.CubesInteraction.FEED);
			}
			// Close runs between the two feed-mode calls, so feed mode is set both before and
			// after this window hides.
			Close();
			if (CubInteractionUIController.Instance != null)
			{
				CubInteractionUIController.Instance.SetPreviewFeedMode(true);
			}
		}

		public void PlayBtnAction()
		{
			AnalyticsController.CubPlay();
			if (CubesManager.Instance != null)
			{
				CubesManager.Instance.InteractWithCurrentCub(true);
				CubesManager.Instance.CurrentCub.PlayWithCub(true, CubController.CubesInteraction.PLAY);
			}
			Close();
			if (CubInteractionUIController.Instance != null)
			{
				CubInteractionUIController.Instance.SetPreviewPlayMode(true);
			}
		}

		public void HealBtnAction()
		{
			// The click is played here because this handler goes through neither Open nor Close.
			GlobalAudioManager.PlaySound("click");
			CubSystem.HealCurrentCub();
		}

		public void ReleaseBtnAction()
		{
			if (CubesCreator.Instance != null)
			{
				CubesCreator.Instance.ReleaseCurrentCub();
			}
			Close();
		}
	}
}
