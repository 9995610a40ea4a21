/*
 * Starts a love sequence when the player enters this trigger, provided no mate has been found yet
 * and no sequence is running. During the sequence the follow camera is swapped for a preview
 * camera with a particle effect. The UI controller's timed callbacks mark the mate as found midway
 * and restore the view at the end.
 */
using UnityEngine;
using Velnotia;

public class MakeLoveController : MonoBehaviour
{
	public static MakeLoveController Instance;
	public GameObject PreviewCamera;
	public ParticleSystem LoveParticleSystem;

	public bool IsMakingLove { get; set; }

	private void Awake()
	{
		Instance = this;
	}

	public void ShowLove(bool state)
	{
		PreviewCamera.SetActive(state);
		if (GameController.Instance != null)
		{
			GameController.Instance.SmoothFollowCamera.gameObject.SetActive(!state);
		}
		LoveParticleSystem.gameObject.SetActive(state);
		IsMakingLove = state;
	}

	private void OnTriggerEnter(Collider other)
	{
		// The player meeting the mate plays the love effect; halfway through, the mate is found, once.
		if (RpgData.FindMate || IsMakingLove || !RpgUtils.IsPlayer(other.gameObject))
		{
			return;
		}
		ShowLove(true);
		// The callbacks are assigned, not added, so this entry replaces any callbacks set earlier.
		MakeLoveUIController.Instance.OnLoveEffectMiddle = () => { RpgData.FindMate = true; AnalyticsController.FindMate(); };
		MakeLoveUIController.Instance.OnLoveEffectFinished = () => ShowLove(false);
		MakeLoveUIController.Instance.Open();
	}
}
