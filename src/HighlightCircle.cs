using UnityEngine;

/// <summary>
/// Selection ring under a creature, shown while it is the current attack target.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
public class HighlightCircle : MonoBehaviour
{
    private Renderer _renderer;

    private void Awake()
    {
        _renderer = GetComponent<Renderer>();
        _renderer.enabled = false;
    }

    public void Enable()
    {
        _renderer.enabled = true;
    }

    public void Disable()
    {
        _renderer.enabled = false;
    }
}
