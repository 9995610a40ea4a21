using UnityEngine;

public class EatPreySystem
{
  private const float threshold = 0.5f;

  public static GameObject SpawnTrigger(GameObject o)
  {
    var prey = o.GetComponentInChildren<SkinnedMeshRenderer>();
    var obj = Object.Instantiate(PrefabManager.EatPreyTrigger, prey.bones[0]);
    var size = prey.bounds.extents;
    // Extents of (0.3, 1.2, 0.4) give a radius of 0.6; anything under 0.5 is raised, so the radius
    // is at least 0.25.
    var maxSize = Mathf.Max(Mathf.Max(size.x, size.y), size.z);
    if (maxSize < threshold)
      maxSize = threshold;
    obj.GetComponent<SphereCollider>().radius = maxSize / 2;
    obj.transform.localPosition = Vector3.zero;
    return obj;
  }

}
