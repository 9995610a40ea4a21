using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Velnotia;

/// <summary>
/// One row of the location list: icon, description and price, and one of its play, download or
/// buy buttons by the location's state (built-in scenes always play).
/// </summary>
public class BundleView : MonoBehaviour
{
    public string bundleName;
    public string desc;
    public int price;
    public bool isStatic;

    public Image icon;
    public Localize descLabel;
    public Text priceLabel;

    public Button playButton;
    public Button downloadButton;
    public Button buyButton;

    private void Start()
    {
        if (!isStatic)
        {
            descLabel.SetTerm(desc);
            priceLabel.text = price.ToString();
        }
        ShowActiveButton();
    }

    /// <summary>
    /// Not bought (and no season pass): buy. Bought but not downloaded and valid: download.
    /// Otherwise: play.
    /// </summary>
    public void ShowActiveButton()
    {
        if (isStatic)
        {
            playButton.gameObject.SetActive(true);
            return;
        }

        bool purchased = RpgData.PurchasedSeasonPass || BundleUtils.IsBundlePurchased(bundleName);
        bool downloaded = BundleUtils.BundleExistsAndValid(bundleName);

        buyButton.gameObject.SetActive(!purchased);
        downloadButton.gameObject.SetActive(purchased && !downloaded);
        playButton.gameObject.SetActive(purchased && downloaded);
    }
}
