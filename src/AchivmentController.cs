/*
 * Fills one shared achievement detail panel. SetDescription sets the badge's title and description
 * terms on their I2 Localize components and shows the unlocked label only for opened badges. It
 * also writes the XP and coin rewards and copies the clicked badge's sprite into the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class AchivmentController : MonoBehaviour {
    
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened panel; badge buttons reach the
    /// panel through it.
    /// </summary>
    public static AchivmentController Instance;

    public Text Title;
    public Text Description;
    
    public Text RewardXp;
    public Text RewardCoins;
    public Text DoneOrNot;
    public GameObject DoneOrNotRoot;
    public Image Image;

	void Awake () {
        Instance = this;
	}

    public void SetDescription(Image img, BadgeData data, bool isOpened)
    {
        Title.GetComponent<Localize>().SetTerm(data.titleKey);
        Description.GetComponent<Localize>().SetTerm(data.descriptionKey);
        if(isOpened)
        {            
            DoneOrNotRoot.SetActive(true);
            // The opened state uses a fixed localization term; for a closed badge the whole label
            // root is hidden instead.
            DoneOrNot.GetComponent<Localize>().SetTerm("UnlockedKey");
        }
        else
        {
            DoneOrNotRoot.SetActive(false);
        }
        
        // Appending an empty string turns the numeric rewards into text.
        RewardXp.text = data.experiance + string.Empty;
        RewardCoins.text = data.coins + string.Empty;
        Image.sprite = img.sprite;

        // Alpha is forced to 1, so a badge shown at 0.3 alpha on its button appears fully opaque
        // in the panel.
        Color color = Image.color;
        color.a = 1f;
        Image.color = color;
    }
}
