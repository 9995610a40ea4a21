// Stand-in for UnityEngine.Camera: holds its settings; main is the first enabled camera tagged
// "MainCamera" (else any enabled one); ScreenPointToRay casts from the camera's transform through a
// plain perspective (fieldOfView, Screen size) or orthographic view. Render draws nothing.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float depth;
        public bool orthographic;
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;
        public float[] layerCullDistances = new float[32];

        /// <summary>
        /// Unity gives null when no enabled camera is tagged MainCamera; the fallback to any
        /// enabled camera exists only in this stub.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (!camera.enabled || !camera.gameObject.activeInHierarchy) continue;
                    if (camera.CompareTag("MainCamera")) return camera;
                    if (any == null) any = camera;
                }
                return any;
            }
        }

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        public float aspect
        {
            get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; }
        }

        public void Render()
        {
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float nx = pixelWidth == 0 ? 0f : pos.x / pixelWidth * 2f - 1f;
            float ny = pixelHeight == 0 ? 0f : pos.y / pixelHeight * 2f - 1f;
            Quaternion rotation = transform.rotation;
            Vector3 position = transform.position;
            if (orthographic)
            {
                Vector3 offset = new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, nearClipPlane);
                return new Ray(position + rotation * offset, rotation * Vector3.forward);
            }
            float tanHalf = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 local = new Vector3(nx * tanHalf * aspect, ny * tanHalf, 1f);
            Vector3 direction = rotation * local;
            return new Ray(position + direction * nearClipPlane, direction.normalized);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float nx;
            float ny;
            if (orthographic)
            {
                nx = local.x / (orthographicSize * aspect);
                ny = local.y / orthographicSize;
            }
            else
            {
                float tanHalf = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                float z = Math.Abs(local.z) < 1E-6f ? 1E-6f : local.z;
                nx = local.x / (z * tanHalf * aspect);
                ny = local.y / (z * tanHalf);
            }
            return new Vector3((nx + 1f) * 0.5f * pixelWidth, (ny + 1f) * 0.5f * pixelHeight, local.z);
        }
    }
}
