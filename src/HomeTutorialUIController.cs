/*
 * Steps through TutorialElement entries in order, with _index pointing at the next entry to show.
 * ShowTipWithDelay waits 1.2 seconds, then ShowCurrentAndMoveToNext shows the entry at _index with
 * the root overlay and its hint and advances _index; HideCurrent hides the entry shown last. Start
 * begins the sequence when FindMate is set and Tutorial is not, and it begins again for each added
 * cub while TotalCubsRised is 0. CompleteHomeTutorial hides all entries and sets RpgData.Tutorial.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Velnotia;
using System.Collections.Generic;

public class HomeTutorialUIController : MonoBehaviour
{
	public static HomeTutorialUIController Instance;

	public Image RootOverlay;

	public GameObject RootDescriptionWindow;

	public I2.Loc.Localize Description;

	public ShowableWindow showableWindow;

	public TutorialElement[] tutorialElements;

	public GameObject findMateFirstWindow;


	private int _index = 0;

	private Vector3 _topPossition = new Vector3 (0, 131, 0);

	private readonly float _delay = 1.2f;


	void OnEnable ()
	{
		CubSystem.OnCubAdded += CubAdded;
	}

	void OnDisable ()
	{
		CubSystem.OnCubAdded -= CubAdded;
	}

	void CubAdded (CubData cubData)
	{
		if (RpgData.TotalCubsRised == 0)
		{
			ShowTipWithDelay ();
		}
	}

	void Awake ()
	{
		Instance = this;
	}

	void Start ()
	{
		_index = 0;

		if (RpgData.FindMate && !RpgData.Tutorial)
		{
			ShowTipWithDelay ();
		}
	}

	public void ShowCurrentAndMoveToNext ()
	{
		HideRest (_index);
		RootOverlay.enabled = true;

		if (_index < tutorialElements.Length && tutorialElements[_index].IsTopPossition)
		{
			RootDescriptionWindow.transform.localPosition = _topPossition;
		}
		else
		{
			RootDescriptionWindow.transform.localPosition = Vector3.zero;
		}

		ShowCurrent ();

		// Advances even when ShowCurrent found no entry left; for example, with 3 entries and
		// _index 3, ShowCurrent only logs and _index becomes 4.
		_index++;
	}

	public void CompleteHomeTutorial ()
	{
		for (int i = 0; i < tutorialElements.Length; i++)
		{
			tutorialElements[i].SetActive (false);
		}

		RootDescriptionWindow.SetActive (false);
		RootOverlay.enabled = false;

		if (!RpgData.Tutorial)
		{
			RpgData.Tutorial = true;
		}
	}

	public void HideCurrent ()
	{
		// Targets _index - 1, the entry shown last, because ShowCurrentAndMoveToNext advances
		// after showing; at least one show must come first.
		tutorialElements[_index - 1].SetOverlayActive (false);

		RootDescriptionWindow.SetActive (false);
		RootOverlay.enabled = false;
	}

	public void ShowTipWithDelay ()
	{
		StartCoroutine (showTipWithDelay (_delay));
	}

	IEnumerator showTipWithDelay (float time)
	{
		yield return new WaitForSeconds (time);

		ShowCurrentAndMoveToNext ();
	}

	public void ShowFindMateFirst ()
	{
		StartCoroutine (showFindMateFirst (1.5f));
	}

	IEnumerator showFindMateFirst (float time)
	{
		findMateFirstWindow.SetActive (true);
		yield return new WaitForSeconds (time);
		findMateFirstWindow.SetActive (false);
	}

	void ShowCurrent ()
	{
		if (_index >= tutorialElements.Length)
		{
			Debug.Log ("[GameTutorialUIController] is ENDED");
			return;
		}

		HideRest (_index);
		tutorialElements[_index].SetActive (true);
		RootOverlay.enabled = true;

		if (string.IsNullOrEmpty (tutorialElements[_index].HintDescKey))
		{
			return;
		}

		RootDescriptionWindow.SetActive (true);
		Description.SetTerm (tutorialElements[_index].HintDescKey);
	}

	private void HideRest (int index)
	{
		for (int i = 0; i < tutorialElements.Length; i++)
		{
			tutorialElements[i].SetOverlayActive(_index == i);
		}
	}

}
