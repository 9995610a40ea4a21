/*
 * Pause button handler: if a pause menu exists, it pauses the game through GameController and
 * opens the menu; otherwise it only logs.
 */
using UnityEngine;

namespace Velnotia
{
	public class PauseBtnController : MonoBehaviour
	{
		public void OnCkickAction()
		{
			if (PauseMenuUIController.Instance != null)
			{
				GameController.Instance.PauseGame();
				PauseMenuUIController.Instance.Open();
			}
			else
			{
				Debug.Log("[PauseBtnController] there is no PauseMenuUIController in the scene");
			}
		}
	}
}
