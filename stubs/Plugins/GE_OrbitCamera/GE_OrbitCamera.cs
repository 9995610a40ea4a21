// Stand-in for the GE_OrbitCamera asset (global namespace): a camera that orbits its target. Each LateUpdate
// it sits m_Distance from a point m_Height above m_Target and looks at that point; dragging with the left
// mouse button turns it around the target (m_RotationSpeed degrees per pixel; the pitch stays between
// m_MinPitch and m_MaxPitch). Disabled, it stays where it is.
using UnityEngine;

public class GE_OrbitCamera : MonoBehaviour
{
    public Transform m_Target;
    public float m_Distance = 5f;
    public float m_Height = 1f;
    public float m_RotationSpeed = 0.3f;
    public float m_MinPitch = -10f;
    public float m_MaxPitch = 80f;

    private float _yaw;
    private float _pitch = 20f;
    private bool _dragging;
    private Vector3 _lastMousePosition;

    void LateUpdate()
    {
        if (m_Target == null)
        {
            return;
        }

        if (Input.GetMouseButton(0))
        {
            Vector3 mousePosition = Input.mousePosition;
            if (_dragging)
            {
                Vector3 delta = mousePosition - _lastMousePosition;
                _yaw += delta.x * m_RotationSpeed;
                _pitch = Mathf.Clamp(_pitch - delta.y * m_RotationSpeed, m_MinPitch, m_MaxPitch);
            }

            _dragging = true;
            _lastMousePosition = mousePosition;
        }
        else
        {
            _dragging = false;
        }

        Vector3 focus = m_Target.position + Vector3.up * m_Height;
        Quaternion orbit = Quaternion.Euler(new Vector3(_pitch, _yaw, 0f));
        transform.position = focus + orbit * new Vector3(0f, 0f, -m_Distance);
        transform.LookAt(focus);
    }
}
