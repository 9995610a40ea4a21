// Stand-in for the SmoothFollow camera script (global namespace): a camera that follows its target from
// behind. Each LateUpdate it moves toward the point distance behind the target (along the target's level
// facing) and height above it, covering damping x deltaTime of the way, and looks at the target.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 10f;
    public float height = 5f;
    public float damping = 3f;

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }

        Vector3 facing = target.forward;
        facing.y = 0f;
        if (facing.sqrMagnitude > 0f)
        {
            facing = facing.normalized;
        }

        Vector3 wanted = target.position - facing * distance + Vector3.up * height;
        transform.position = Vector3.Lerp(transform.position, wanted, Mathf.Clamp01(damping * Time.deltaTime));
        transform.LookAt(target.position);
    }
}
