using UnityEngine;
using UnityEngine.UI;
using Velnotia;

/// <summary>
/// Minimap marker of a creature: an icon image with markerSprite on the minimap, kept at the
/// creature's position relative to the player (mapScale map units per world unit, inside the
/// map's radius). The sprite is also the creature's icon in the enemy health bar.
/// </summary>
public class MapMarker : MonoBehaviour
{
    public Sprite markerSprite;
    public float mapScale = 1f;

    public Image MarkerImage { get; private set; }

    private InnerMap _map;

    private void Awake()
    {
        var markerGo = new GameObject(name + " marker");
        MarkerImage = markerGo.AddComponent<Image>();
        MarkerImage.sprite = markerSprite;

        _map = FindObjectOfType<InnerMap>();
        if (_map != null)
        {
            markerGo.transform.SetParent(_map.transform, false);
        }
    }

    private void LateUpdate()
    {
        if (_map == null || MarkerImage == null || RpgPlayerController.Instance == null)
        {
            return;
        }

        Vector3 offset = transform.position - RpgPlayerController.Instance.transform.position;
        Vector2 onMap = new Vector2(offset.x, offset.z) * mapScale;
        float radius = _map.getMapRadius();
        if (onMap.magnitude > radius)
        {
            onMap = onMap.normalized * radius;
        }
        MarkerImage.rectTransform.anchoredPosition = onMap;
    }

    private void OnDestroy()
    {
        if (MarkerImage != null)
        {
            Destroy(MarkerImage.gameObject);
        }
    }
}
