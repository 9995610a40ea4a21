/*
 * Holds the scene UI references that ICanvasController reads: the info label prefab, the fade and
 * level-required objects, the action hint text and the objects hidden in preview modes.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using Velnotia;

public class UILinkSaver : MonoBehaviour
{
    public GameObject joystick;
    [Space (20)]
    public Text infoLabelPrefab;
    public GameObject fadeInOut;
    public Text actionButtonActionHint;
    public GameObject levelRequired;

    [Header("Disable UI Elements In Preview")]
    [Space(5)]
    public GameObject[] notInPreview;

}
