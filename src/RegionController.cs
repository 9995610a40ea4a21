/*
 * Shows the current region's name in the Text component on the same object. Awake registers the
 * instance as the static Instance, and RegionMarker triggers call SetRegion.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class RegionController : MonoBehaviour {

    public static RegionController Instance;

    private Text _label;
    private RegionMarker _lastRegion;

    /// <summary>
    /// Becomes true on the first SetRegion call and is never reset.
    /// </summary>
    public bool IsInited { get; private set; }

    private void Awake()
    {
        Instance = this;
        _label = GetComponent<UnityEngine.UI.Text>();
    }

    public void SetRegion(RegionMarker m)
    {
        IsInited = true;

        // The label is rewritten only when the marker changes, so repeated trigger calls are
        // cheap.
        if (_lastRegion != m)
        {
            _label.text = m.regionName;

            _lastRegion = m;
        }
    }
}
