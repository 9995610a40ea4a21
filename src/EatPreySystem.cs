/*
 * Attaches an eat trigger to the prey's first skinned-mesh bone, sized by the largest bounds
 * extent, raised to at least 0.5 and halved into the radius.
 */
using UnityEngine;

public class EatPreySystem
{
  private const float threshold = 0.5f;

  public static GameObject SpawnTrigger(GameObject o)
  {
    var preyRenderer = o.GetComponentInChildren<SkinnedMeshRenderer>();
    var trigger = Object.Instantiate(PrefabManager.EatPreyTrigger, preyRenderer.bones[0]);
    var size = preyRenderer.bounds.extents;
    var maxSize = Mathf.Max(Mathf.Max(size.x, size.y), size.z);
    // Extents of 0.2 everywhere give 0.5, so the radius is 0.25.
    if (maxSize < threshold)
      maxSize = threshold;
    trigger.GetComponent<SphereCollider>().radius = maxSize / 2;
    trigger.transform.localPosition = Vector3.zero;
    return trigger;
  }

}
