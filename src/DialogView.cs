using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dialog window: shows the speaker's icon and name and the phrase text.
/// </summary>
public class DialogView : MonoBehaviour, IDialogView
{
    public GameObject Root;
    public Image Icon;
    public Text Name;
    public Text Phrase;

    public void SetPhrase(DialogPhrase phrase)
    {
        Root.SetActive(true);
        Icon.sprite = phrase.entity.icon;
        Name.text = phrase.entity.name;
        Phrase.text = phrase.text;
    }

    public void Hide()
    {
        Root.SetActive(false);
    }
}
