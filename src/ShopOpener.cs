/*
 * On Start, adds a click listener to a Button on the same GameObject, if there is one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopOpener : MonoBehaviour {

    void Start ()
    {
        var button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(() => {
            });
        }
    }
}
