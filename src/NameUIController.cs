/*
 * Copies the saved player name into the text once on Start; later renames are not shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class NameUIController : MonoBehaviour
{
	public Text nameView;

	void Start ()
	{
		nameView.text = RpgData.PlayerName;
	}
}
