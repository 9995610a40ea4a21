/*
 * Base for the per-scene canvas controllers, built from a UILinkSaver holding the scene's UI
 * references. It spawns short-lived info labels, restarts the localized action hint, toggles the
 * fade and level-required objects, and hides the notInPreview objects while a preview mode is on;
 * SetPlayerName only writes to RpgData.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using Velnotia;

public class ICanvasController
{
    protected UILinkSaver _linkSaver;
    protected RectTransform _rectTransform;

    public ICanvasController(UILinkSaver linkSaver, RectTransform rectTransform)
    {
        _linkSaver = linkSaver;
        _rectTransform = rectTransform;
    }

    public virtual void SpawnInfoLabel(string text)
    {
        // The prefab is instantiated without a parent; its scale is reset to one and its position
        // restored before it is placed at (0, -179).
        Text label = GameObject.Instantiate(_linkSaver.infoLabelPrefab);
        Vector3 position = label.rectTransform.position;
        label.rectTransform.localScale = Vector3.one;
        label.rectTransform.position = position;
        label.text = text;
        label.rectTransform.localPosition = new Vector3(0, -179, 0);
        label.rectTransform.anchoredPosition = new Vector2(0, -179);
        // The label destroys itself 3 seconds after it spawns.
        GameObject.Destroy(label.gameObject, 3);
    }

    public virtual void SetPlayerName(string name)
    {
        RpgData.PlayerName = name;
    }

    public virtual void SetFadeInOut(bool state)
    {
        _linkSaver.fadeInOut.SetActive(state);
    }

    public virtual void ShowActionButtonActionHint(string hintKey)
    {
        // Turning the hint off and on again restarts it, because its components get OnDisable and
        // OnEnable once more; the new term is set after that.
        _linkSaver.actionButtonActionHint.gameObject.SetActive(false);
        _linkSaver.actionButtonActionHint.gameObject.SetActive(true);
        _linkSaver.actionButtonActionHint.GetComponent<Localize>().SetTerm(hintKey);
    }

    public virtual void SetPreviewMode(bool state)
    {
        // Only this mode also switches the preview button; all three preview modes hide the
        // notInPreview objects when state is true and show them when it is false, skipping null
        // slots.
        InfoAboutBuyaleController.Instance.SetPreviewButton(state);

        for(int i = 0; i < _linkSaver.notInPreview.Length; i++)
        {
            GameObject go = _linkSaver.notInPreview[i];
            if (go != null)
            {
                go.SetActive(!state);
            }
        }
    }

    public virtual void SetPreviewInteractionMode(bool state)
    {
       
        for(int i = 0; i < _linkSaver.notInPreview.Length; i++)
        {
            GameObject go = _linkSaver.notInPreview[i];
            if (go != null)
            {
                go.SetActive(!state);
            }
        }
    }

    public virtual void SetPreviewFeedMode(bool state)
    {
        for(int i = 0; i < _linkSaver.notInPreview.Length; i++)
        {
            GameObject go = _linkSaver.notInPreview[i];
            if (go != null)
            {
                go.SetActive(!state);
            }
        }
    }

    public virtual void SetTakeToLevelRequired(bool state)
    {
        _linkSaver.levelRequired.SetActive(state);
    }
}
