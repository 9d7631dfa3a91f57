// Stand-in for the Unity engine (UnityEngine): Camera (orthographic conversions between screen, viewport and world).
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [field: SerializeField] public bool orthographic { get; set; } = true;
        [field: SerializeField] public float orthographicSize { get; set; } = 5f;

        [NonSerialized] private float? aspectOverride;

        // Width over height of the screen unless set.
        public float aspect
        {
            get => aspectOverride ?? (float)Screen.width / Screen.height;
            set => aspectOverride = value;
        }

        private static Camera cachedMain;

        // The first active, enabled camera tagged MainCamera, else the first active, enabled camera
        // (looked up again when the last answer is gone, disabled or inactive).
        public static Camera main
        {
            get
            {
                if (cachedMain != null && cachedMain.isActiveAndEnabled) return cachedMain;
                Camera[] cams = FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
                return cachedMain = cams.FirstOrDefault(c => c.tag == "MainCamera") ?? cams.FirstOrDefault();
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 rel = position - transform.position;
            float h = orthographicSize * 2f, w = h * aspect;
            return new Vector3(rel.x / w + 0.5f, rel.y / h + 0.5f, rel.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float h = orthographicSize * 2f, w = h * aspect;
            return new Vector3(cam.x + (position.x - 0.5f) * w, cam.y + (position.y - 0.5f) * h, cam.z + position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position) => new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
    }
}
