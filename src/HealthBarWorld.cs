/*
 * Scales the health bar along x in proportion to a 0 to 1 health level, keeping the y and z scale
 * captured in Awake.
 */
using UnityEngine;

public class HealthBarWorld : MonoBehaviour
{
    public GameObject BarBg;
    public GameObject HealthBar;

    private float _startScale;
    private Vector3 _scale;

    public HealthBarWorld() { }

    void Awake()
    {
        _startScale = HealthBar.transform.localScale.x;
        _scale = HealthBar.transform.localScale;
    }

    public void SetHealthLevel(float level)
    {
        if (level > 1)
        {
            level = 1;
            Debug.LogWarning("Health level can't be > 1");
        }

        if (level < 0)
        {
            level = 0;
            Debug.LogWarning("Health level can't be < 0");
        }

        // Level is clamped first; with a starting x of 2, level 0.25 gives 0.5.
        _scale.x = _startScale * level;
        HealthBar.transform.localScale = _scale;
    }
}
