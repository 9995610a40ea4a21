/*
 * A canvas controller that adds nothing to ICanvasController; it only passes the UI links and root
 * transform to the base.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using Velnotia;

public class TutorialCanvasController : ICanvasController
{
    public TutorialCanvasController(UILinkSaver linkSaver, RectTransform rectTransform) : base(linkSaver, rectTransform)
    {
    }
}
