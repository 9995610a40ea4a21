/*
 * Switches a tab between an icon grid and a details view for a single animal. ShowObject turns on
 * the shared animal camera and selects the overlay at the given index. It then points both rotate
 * buttons at that object's SimpleRotator, fills the stat texts from its Stats component and swaps
 * the holders. OnBack turns the camera off and swaps the holders back. Both play the click sound.
 */
using UnityEngine;
using UnityEngine.UI;
using Velnotia.SimEngine;

namespace Velnotia
{
    public class DetailsInfoWindowTabController : MonoBehaviour
    {
        public GameObject iconHolder;
        public GameObject detailsHolder;

        [Header("Stats")]
        [Space(5)]
        public Text name;
        public Text health;
        public Text attack;
        public Text crit;
        public Text miss;
        public Text speed;
        public Text aggressive;
        public Text littleDescription;

        [Space(5)]
        [Header("Mob rotation")]
        public Button backButton;
        public ObjectButtonedRotator rotateRightButton;
        public ObjectButtonedRotator rotateLeftButton;

        private GameObject _activeObject;

        public void ShowObject(int index)
        {
            GeneralActions.Instance.Camera2Animals.gameObject.SetActive(true);
            GeneralActions.Instance.Camera2Animals.SetActiveOverlay(index);
            // The object read back after selecting the overlay is the one the rest of the method
            // works on.
            _activeObject = GeneralActions.Instance.Camera2Animals.CurrentObject;

            rotateLeftButton.target = _activeObject.GetComponent<SimpleRotator>();
            rotateRightButton.target = _activeObject.GetComponent<SimpleRotator>();

            ShowDetailsAboutObject(_activeObject);

            iconHolder.SetActive(false);
            detailsHolder.SetActive(true);

            GlobalAudioManager.PlaySound("click");
        }

        public void OnBack()
        {
            GeneralActions.Instance.Camera2Animals.gameObject.SetActive(false);

            iconHolder.SetActive(true);
            detailsHolder.SetActive(false);

            GlobalAudioManager.PlaySound("click");
        }

        private void ShowDetailsAboutObject(GameObject go)
        {
            Stats stats = go.GetComponent<Stats>();

            // Without a Stats component, the texts keep whatever the previously shown object left
            // in them.
            if (stats != null)
            {
                name.text = stats.name;
                health.text = stats.maxHealth.ToString();
                attack.text = stats.attack.ToString();
                // Shown with a percent sign appended to the value.
                crit.text = stats.critPercents.ToString() + "%";
                speed.text = stats.runSpeed.ToString();
            }
            
        }
    }
}
