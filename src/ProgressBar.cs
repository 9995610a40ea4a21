/*
 * Shows progress by scaling the Image along x. The value is clamped to [minValue, maxValue],
 * optionally inverted, then multiplied by the x scale captured in Awake; y and z keep their
 * starting values.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ProgressBar : MonoBehaviour
{
    [Range(0, 1)]
    [SerializeField]
    [Space(10)]
    private float minValue;

    [Range(0, 1)]
    [SerializeField]
    private float maxValue = 1;

    [Tooltip("If inverse is true - the progress = 1 - progress")]
    public bool isInverse;

    private Image _image;
    private float _startScale;
    private Vector3 _scale;

    public Image Image
    {
        get { return _image; }
    }

    private void Awake()
    {
        _image = GetComponent<Image>();
        _startScale = _image.rectTransform.localScale.x;
        _scale = _image.rectTransform.localScale;
    }

    public void SetProgress(float progress)
    {
        // Inverting comes after clamping: with min 0.1, max 0.9 and inverse set, an input of 0.95
        // becomes 0.9 and then 0.1, so a starting x scale of 2 ends up as 0.2.
        progress = Mathf.Clamp(progress, minValue, maxValue);
        if (isInverse) {
            progress = 1 - progress;
        }

        _scale.x = _startScale*progress;

        // Guards against SetProgress being called before Awake has found the Image.
        if (_image) {
            _image.rectTransform.localScale = _scale;
        }
    }
}
