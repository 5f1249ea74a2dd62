// Stand-in for the Unity engine (UnityEngine): renderers, the camera and the screen (nothing is drawn).
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] positions = new Vector3[2];

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, Math.Max(0, value));
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds: " + index);
                return;
            }
            positions[index] = position;
        }

        public Vector3 GetPosition(int index) => positions[index];
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The new size is visible at once here; Unity applies a resolution change only after
            // the current frame.
            Screen.width = width;
            Screen.height = height;
        }
    }

    // An orthographic camera looking along +z from its position (rotation ignored).
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;

        public float aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.AllObjects())
                {
                    if (go == null || !go.activeInHierarchy || !go.CompareTag("MainCamera")) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 cam = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(cam.x + (p.x / Screen.width * 2f - 1f) * w,
                cam.y + (p.y / Screen.height * 2f - 1f) * h, cam.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 cam = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(((p.x - cam.x) / w + 1f) / 2f * Screen.width,
                ((p.y - cam.y) / h + 1f) / 2f * Screen.height, p.z - cam.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), new Vector3(0f, 0f, 1f));
        }
    }
}
