/*
 * Runs the cub interaction window, which has a play mode with a happiness progress bar and a feed
 * mode with a food panel. Each mode setter toggles its own widgets and the canvas preview state.
 * It also shows or hides home actions and always closes the total progress bar and the eat window.
 * Close brings back the normal home view: it reopens the total progress bar, home actions and cub
 * details, lets CubesManager change the destination, and ends both play and feed on the current
 * cub.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Velnotia
{
	public class CubInteractionUIController : AbstractUIConroller
	{
		public static CubInteractionUIController Instance;

		public GameObject GeneralInfo;
		public GameObject Food;
		public GameObject ProgressBarRoot;
		public ProgressBar ProgressBar;
		public Button BackButton;

		private void Awake()
		{
			Instance = this;
		}

		public override void Close()
		{
			base.Close();
			if (TotalProgressBarUIController.Instance != null)
			{
				TotalProgressBarUIController.Instance.Open();
			}
			if (HomeActionsUIController.Instance != null)
			{
				HomeActionsUIController.Instance.Open();
			}
			if (CubesManager.Instance != null)
			{
				CubesManager.Instance.ChangeDestination();
			}
			if (CubDetailsUIController.Instance != null)
			{
				CubDetailsUIController.Instance.Open();
			}
			if (CubesManager.Instance != null)
			{
				CubesManager.Instance.InteractWithCurrentCub(false);
				CubesManager.Instance.CurrentCub.PlayWithCub(false, CubController.CubesInteraction.FEED);
				CubesManager.Instance.CurrentCub.PlayWithCub(false, CubController.CubesInteraction.PLAY);
			}
			CanvasController.Instance.SetPreviewInteractionMode(false);
		}

		public void SetPreviewPlayMode(bool state)
		{
			CanvasController.Instance.SetPreviewInteractionMode(state);
			SetInfoWindow(state);
			ProgressBarRoot.SetActive(state);
			BackButton.gameObject.SetActive(state);
			GeneralInfo.SetActive(state);
			// Play mode hides the food panel whether it is entering or leaving.
			Food.SetActive(false);
			if (TotalProgressBarUIController.Instance != null)
			{
				TotalProgressBarUIController.Instance.Close();
			}
			if (HomeActionsUIController.Instance != null)
			{
				// Home actions are shown when a mode is left and hidden when it is entered.
				if (!state)
				{
					HomeActionsUIController.Instance.Open();
				}
				else
				{
					HomeActionsUIController.Instance.Close();
				}
			}
			if (EatUIController.Instance != null)
			{
				EatUIController.Instance.Close();
			}
		}

		public void SetPreviewFeedMode(bool state)
		{
			if (CanvasController.Instance != null)
			{
				CanvasController.Instance.SetPreviewFeedMode(state);
			}
			if (TotalProgressBarUIController.Instance != null)
			{
				TotalProgressBarUIController.Instance.Close();
			}
			if (HomeActionsUIController.Instance != null)
			{
				if (!state)
				{
					HomeActionsUIController.Instance.Open();
				}
				else
				{
					HomeActionsUIController.Instance.Close();
				}
			}
			SetInfoWindow(state);
			// Feed mode never shows the progress bar.
			ProgressBarRoot.SetActive(false);
			BackButton.gameObject.SetActive(state);
			BackButton.interactable = true;
			GeneralInfo.SetActive(state);
			if (Food != null)
			{
				Food.SetActive(state);
			}
			BackButton.gameObject.SetActive(state);
			if (EatUIController.Instance != null)
			{
				EatUIController.Instance.Close();
			}
		}

		public void SetProgressBarHappiness(float progress)
		{
			// The back button is locked while progress is from 0.1 up to just under 1. For
			// example, 0.05 or 1.0 leaves the button usable and 0.5 locks it.
			if (progress < 0.1 || progress >= 1)
			{
				BackButton.interactable = true;
			}
			else
			{
				BackButton.interactable = false;
			}
			ProgressBar.SetProgress(progress);
			if (TotalProgressBarUIController.Instance != null)
			{
				TotalProgressBarUIController.Instance.Close();
			}
		}
	}
}
