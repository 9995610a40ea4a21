using System.Collections;
using UnityEngine;

/// <summary>
/// Added to a dead creature: after hideDelay (while it is not carried in a mouth) the body sinks
/// into the ground by sinkDepth and is removed.
/// </summary>
public class BodyHider : MonoBehaviour
{
    public float hideDelay = 30f;
    public float sinkSpeed = 0.5f;
    public float sinkDepth = 2f;

    public void Activate()
    {
        StartCoroutine(Hide());
    }

    private IEnumerator Hide()
    {
        yield return new WaitForSeconds(hideDelay);

        var grabbable = GetComponent<IGrabbable>();
        while (grabbable != null && grabbable.IsGrabInMouse)
        {
            yield return null;
        }

        foreach (var col in GetComponentsInChildren<Collider>())
        {
            col.enabled = false;
        }

        float sunk = 0f;
        while (sunk < sinkDepth)
        {
            float step = sinkSpeed * Time.deltaTime;
            transform.position += Vector3.down * step;
            sunk += step;
            yield return null;
        }

        Destroy(gameObject);
    }
}
