/*
 * Name step of the tutorial: a non-empty name is saved to RpgData, the window closes and the
 * tutorial block ends, while an empty one flashes a notice for 1.5 seconds.
 */
using System.Collections;
using Velnotia;
using UnityEngine;
using UnityEngine.UI;

namespace Velnotia
{
	public class NameTutorialController : AbstractUIConroller
	{
		public Text name;
		public GameObject notificator;

		public bool IsBoy { get; set; }

		public void OnOkBtnAction ()
		{
			if (!string.IsNullOrEmpty (name.text))
			{
				RpgData.PlayerName = name.text;
				Close ();
				TutorialController.I.EndTutorialBlock();
			}
			else
			{
				GlobalAudioManager.PlaySound ("click");
				// Stopping earlier runs lets a repeated press restart the notice instead of an
				// older run hiding it early.
				StopAllCoroutines ();
				StartCoroutine (InputName (1.5f));
			}
		}

		private IEnumerator InputName (float time)
		{
			notificator.GetComponent<Animator> ().playbackTime = 0;
			notificator.SetActive (true);
			yield return new WaitForSeconds (time);
			notificator.SetActive (false);
		}
	}
}
