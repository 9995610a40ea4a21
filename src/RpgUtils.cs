/*
 * Static gameplay helpers. One group spawns floating text or objects above a target, placed by the
 * height of its collider; the label spawners create the prefab, place it, then set its text.
 * Others check the player singleton or a component, or test whether a target is in attack range.
 */
using Velnotia;
using Velnotia.Config;
using UnityEngine;
using TMPro;

public class RpgUtils {

    #region SpawnLabel

    /// <summary>
    /// Text is "-" plus the damage, with "Crit! " in front when crit is true: damage 12 with crit
    /// gives "Crit! -12".
    /// </summary>
    public static void SpawnDamageLabelTMPro(GameObject o, GameObject prefab, int damage, bool crit = false) {
        var text = string.Empty;
        if (crit) {
            text += "Crit! ";
        }
        text += "-" + damage;

        GameObject go = SpawnTMProLabelOverObject(o, prefab);
        var tmpLabelTMPro = go.GetComponent<TextMeshPro>();
        tmpLabelTMPro.text = text;
        // Rebuilds the mesh now, so it shows the new text in this frame.
        tmpLabelTMPro.ForceMeshUpdate();
    }

    public static void SpawnDamageLabel(GameObject o, GameObject prefab, int damage, bool crit = false) {
        var text = string.Empty;
        if (crit) {
            text += "Crit! ";
        }
        text += "-" + damage;

        SpawnLabelOverObject(o, prefab, text);
    }

    public static void SpawnLabelOverObject(GameObject o, GameObject prefab, string textVal) {
        var objCollider = o.GetComponent<Collider>();

        // Bounds are the world-space box, and the label goes half its height above the pivot: a
        // pivot at y 2 and a collider 3 units tall put it at y 3.5. An object with no Collider
        // fails here.
        float objColliderMeshHeight = 0.5f * objCollider.bounds.size.y;
        var labelPosition = o.transform.position;
        labelPosition.y += objColliderMeshHeight;

        GameObject go = GameObject.Instantiate(prefab);
        go.transform.position = labelPosition;

        // The prefab needs a TextMesh on itself or on a child.
        var tmpLabel = go.GetComponentInChildren<TextMesh>();
        tmpLabel.text = textVal;
    }

    public static GameObject SpawnTMProLabelOverObject(GameObject o, GameObject prefab) {
        var objCollider = o.GetComponent<Collider>();

        float objColliderMeshHeight = 0.5f * objCollider.bounds.size.y;
        var labelPosition = o.transform.position;
        labelPosition.y += objColliderMeshHeight;

        GameObject go = GameObject.Instantiate(prefab);
        go.transform.position = labelPosition;
        // Turns the label to face the same way as the player camera; depends on
        // GameController.Instance.
        go.transform.forward = GameController.Instance.PlayerCamera.transform.forward;
        return go;
    }
    
    public static GameObject SpawnGOOverObject(GameObject o, GameObject prefab) {
        // Uses a BoxCollider when there is one, else any Collider, and raises by the full height,
        // not half.
        var objCollider = o.GetComponent<BoxCollider>() != null ? o.GetComponent<BoxCollider>() : o.GetComponent<Collider>();

        float objColliderMeshHeight = 1f * objCollider.bounds.size.y;
        var labelPosition = o.transform.position;
        labelPosition.y += objColliderMeshHeight;

        GameObject go = GameObject.Instantiate(prefab);
        go.transform.position = labelPosition;
        return go;
    }

    #endregion

    public static float DistanceToPlayer(GameObject o) {
        return Vector3.Distance(o.transform.position, RpgPlayerController.Instance.transform.position);
    }

    public static bool IsPlayer(GameObject o) {
        return RpgPlayerController.Instance.gameObject == o;
    }

    public static bool IsHomeCub(GameObject o) {
        return o.GetComponent<CubController>() != null;
    }

    public static bool IsWaterSystem(GameObject o, out AbstractWaterSystem abstractWaterSystem) {
        var system = o.GetComponent<AbstractWaterSystem>();
        abstractWaterSystem = system;
        return system != null;
    }

    public static CombatData GetCombatData(GameObject main, GameObject nearest, float hitDistance, float hitAngle) {
        var combatData = new CombatData();

        float distance = Vector3.Distance(main.transform.position, nearest.transform.position);
        // Vector3.Angle is unsigned, 0 to 180, so hitAngle works as a half-width on each side of
        // forward.
        float angle = Vector3.Angle(main.transform.forward, nearest.transform.position - main.transform.position);

        combatData.Distance = distance;
        combatData.Angle = angle;

        // Both limits are inclusive: distance 2 and angle 30 against hitDistance 2.5 and hitAngle
        // 45 gives true, and angle 46 gives false.
        combatData.CanAttack = distance <= hitDistance && angle <= hitAngle;
        return combatData;
    }
}
