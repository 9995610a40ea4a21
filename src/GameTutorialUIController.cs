/*
 * Runs the in-game tutorial as a singleton over a serialized list of TutorialElement entries, each
 * pairing a highlighted UI object with a blocking overlay and an optional localized hint.
 * ShowElement looks an entry up by name and either fires a canvas Animator trigger or, after the
 * entry's delay, makes it the current index, leaves only its overlay on, and positions and fills
 * the shared description window. The On...Overlay handlers act on the game and mostly call
 * TutorialController.I.EndTutorialBlock so the tutorial can advance. Start hooks cutscene dialog
 * events and the tutorial enemy's death, and OnDestroy releases them; the joystick is hidden while
 * a dialog runs.
 */
using UnityEngine;
using System.Collections;
using Velnotia;
using CnControls;
using System.Linq;
using I2.Loc;
using UnityEngine.UI;

public class GameTutorialUIController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, before any Start runs, so other scripts can read it from Start onward.
	/// </summary>
	public static GameTutorialUIController Instance;

	public GameObject RootDescriptionWindow;

	public GameObject TakeToDesertButton;

	public GameObject ShowQuestsBtn;

	public SimpleJoystick Joystick;

	public Localize Description;

	public MobAi enemy;

	public TutorialElement[] tutorialElements;

	/// <summary>
	/// Local offset for the description window when the shown element has IsTopPossition set;
	/// otherwise the window sits at zero.
	/// </summary>
	readonly Vector3 _topPossition = new Vector3 (0, 131, 0);

	readonly float _delay = 1.2f;

	int _index;

	Animator _canvasAnimator;

	void Awake ()
	{
		Instance = this;
		_index = 0;
		_canvasAnimator = GetComponent<Animator>();

	}

	void Start ()
	{
		// The enemy starts hidden and is only switched on by OnAttackBtnOverlay; its death is
		// reported through OnEnemyDied.
		if (enemy != null)
		{
			enemy.LS.onDied += OnEnemyDied;
			enemy.gameObject.SetActive (false);
		}

		// The quest window, quests button and joystick all start hidden; later tutorial steps turn
		// each one on.
		QuestWindowUIController.Instance.Close ();
		ShowQuestsBtn.SetActive (false);
		Joystick.gameObject.SetActive (false);

		CutSceneController.OnDialogEnded += OnDialogEnded;
		CutSceneController.OnDialogStarted += OnDialogStarted;
	}

	void OnDestroy ()
	{
		if (enemy != null)
		{
			enemy.LS.onDied -= OnEnemyDied;
		}

		CutSceneController.OnDialogEnded -= OnDialogEnded;
		CutSceneController.OnDialogStarted -= OnDialogStarted;
	}


	public void ShowElement (string key)
	{
		// Matches the trimmed key against element names, and the first match wins; a missing key
		// only logs an error.
		var found = tutorialElements.FirstOrDefault(t => t.name == key.Trim());
		if (found == null)
		{
			UnityEngine.Debug.LogErrorFormat ("Tutorial element with key [{0}] not found", key);
			return;
		}
		ShowTutorialElement (found);
	}

	public void HideCurrent ()
	{
		// Skips the overlay when _index is past the end of the list, for example when the list is
		// empty; the description window is hidden either way.
		if (_index < tutorialElements.Length)
		{
			tutorialElements[_index].SetOverlayActive (false);
		}
		RootDescriptionWindow.SetActive (false);
	}

	public void CompleteGameTutorial ()
	{
		Debug.LogFormat ("[{0}] : CompleteGameTutorial", name);

		// Marks the tutorial as finished and flushes PlayerPrefs right away, before any element is
		// hidden.
		RpgData.IsGameTutorialEnded = true;
		PlayerPrefs.Save ();

		foreach (TutorialElement element in tutorialElements)
		{
			element.SetActive (false);
		}

		RootDescriptionWindow.SetActive (false);

		TakeToDesertButton.SetActive (true);
	}

	public void ShowTipByIndexWithDelay (TutorialElement elem)
	{
		// The index is looked up by name again; GetIndexByName returns -1 when there is no match,
		// and ShowElementByIndex rejects that after the delay.
		var index = GetIndexByName (elem.name);
		StartCoroutine (showTipWithDelay (index, elem.delay, elem.IsUseDescription));
	}

	IEnumerator showTipWithDelay (int index, float time, bool IsUseDescription)
	{
        // The window stays hidden for the whole delay, so an earlier hint does not remain on
        // screen in the meantime.
        RootDescriptionWindow.SetActive (false);

		yield return new WaitForSeconds (time);

		ShowElementByIndex (index, IsUseDescription);
	}

	void ShowElementByIndex (int index, bool IsUseDescription)
	{
		if (index < 0 || index >= tutorialElements.Length)
		{
			Debug.LogErrorFormat ("[{0}] : ShowElementByIndex out of bounds", name);
			return;
		}

		// Recorded so that HideCurrent later turns off this element's overlay.
		_index = index;

		// Only the overlays of other elements are switched off; their Element objects keep
		// whatever state they had.
		HideRest (index);

		tutorialElements[index].SetActive (true);
		RootDescriptionWindow.transform.localPosition = !tutorialElements[index].IsTopPossition ? Vector3.zero : _topPossition;

		// Without a hint key the window keeps its current state, which after showTipWithDelay is
		// hidden; the position above is set anyway.
		if (string.IsNullOrEmpty (tutorialElements[index].HintDescKey))
		{
			return;
		}

		// With IsUseDescription false the element is shown without its text window, although the
		// term is still set.
		RootDescriptionWindow.SetActive (IsUseDescription);
		Description.SetTerm (tutorialElements[index].HintDescKey);
	}

	void ShowTutorialElement (TutorialElement elem)
	{
		// Animation-controlled elements skip the delay and the index bookkeeping; the canvas
		// Animator plays the element's trigger instead.
		if (elem.IsAnimationControlled)
		{
			PlayCanvasAnim (elem.animationTrigger);
		}
		else
		{
			ShowTipByIndexWithDelay (elem);
		}
	}

	void PlayCanvasAnim (string trigger)
	{
		_canvasAnimator.SetTrigger(trigger);
	}

	public void OnJoystickBtnOverlay ()
	{
		TutorialController.I.EndTutorialBlock();
	}

	public void OnRunBtnOverlay ()
	{
		HideCurrent ();
		RpgPlayerController.Instance.RPGSYS.IsRunning = true;
	}

	public void OnAttackBtnOverlay ()
	{
		// Reveals the tutorial enemy, turns the player to face it and gives the joystick back.
		enemy.gameObject.SetActive (true);
		RpgPlayerController.Instance.LookAtPos (enemy.transform.position);
		Joystick.gameObject.SetActive (true);
		HideCurrent ();
	}

	public void OnQuestShowBtnOverlay ()
	{
		TutorialController.I.EndTutorialBlock();

		QuestWindowUIController.Instance.Open();
	}

	public void OnClaimBtnOverlay ()
	{
		TutorialController.I.EndTutorialBlock();

		// Claims through the first SimleQuestView found under the quest window object.
		SimleQuestView sQuestView = QuestWindowUIController.Instance.GetComponentInChildren<SimleQuestView> ();
		sQuestView.Claim ();
	}

	public void OnPlayerStatsBtnOverlay ()
	{
		PlayerBarUIController.Instance.OpenCharacterWindow ();
		TutorialController.I.EndTutorialBlock();
	}

	public void OnStatsAddedOverlay ()
	{
		HideCurrent ();
	}

	public void SetJoystick (bool state)
	{
		// Clears held input before toggling, so no stale stick value remains when the joystick is
		// hidden or shown again.
		Joystick.ClearInput();
		Joystick.gameObject.SetActive(state);
	}

	void OnEnemyDied ()
	{
		QuestWindowUIController.Instance.Open ();
		TutorialController.I.EndTutorialBlock ();
	}

	void OnDialogEnded ()
	{
		SetJoystick (true);
	}

	void OnDialogStarted ()
	{
		SetJoystick (false);
	}

	/// <summary>
	/// Exact, untrimmed name match; returns -1 when nothing matches.
	/// </summary>
	int GetIndexByName (string key)
	{
		int index = -1;

		for (int i = 0; i < tutorialElements.Length; i++)
		{
			if (tutorialElements[i].name == key)
			{
				index = i;

				break;
			}
		}

		return index;
	}

	void HideRest (int index)
	{
		for (int i = 0; i < tutorialElements.Length; i++)
		{
			tutorialElements[i].SetOverlayActive(index == i);
		}
	}
}

/// <summary>
/// One tutorial step as set up in the inspector; name is the key that ShowElement uses.
/// </summary>
[System.Serializable]
public class TutorialElement
{
	public string name;
	public GameObject Element;
	public GameObject Overlay;

	public string HintDescKey;
	public bool IsTopPossition;

	public bool IsAnimationControlled;
	public string animationTrigger;

	/// <summary>
	/// Seconds to wait before a non-animated element is shown, 1.2 by default.
	/// </summary>
	public float delay = 1.2f;
	public bool IsUseDescription = true;

	/// <summary>
	/// Null Element or Overlay references are skipped, so an entry can have only one of them.
	/// </summary>
	public void SetActive (bool state)
	{
		if (Element != null)
		{
			Element.SetActive (state);
		}

		if (Overlay != null)
		{
			Overlay.SetActive (state);
		}
	}

	public void SetOverlayActive (bool state)
	{
		if (Overlay != null)
		{
			Overlay.SetActive (state);
		}
	}
}
