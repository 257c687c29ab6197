// Stand-in for the Unity engine: Camera (screen, viewport and world conversions, rays) and Ray.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                foreach (var camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.gameObject.activeInHierarchy && camera.gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        // Half the view's height at the given depth in front of the camera.
        private float HalfHeight(float depth) =>
            orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var halfHeight = HalfHeight(local.z);
            if (halfHeight == 0)
            {
                return new Vector3(0.5f, 0.5f, local.z);
            }
            return new Vector3(local.x / (halfHeight * aspect) * 0.5f + 0.5f, local.y / halfHeight * 0.5f + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var halfHeight = HalfHeight(position.z);
            var local = new Vector3((position.x - 0.5f) * 2 * halfHeight * aspect, (position.y - 0.5f) * 2 * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) =>
            new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);

        public Vector3 ViewportToScreenPoint(Vector3 position) =>
            new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);

        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

        public Ray ScreenPointToRay(Vector3 position)
        {
            var viewport = ScreenToViewportPoint(position);
            viewport.z = nearClipPlane;
            var origin = ViewportToWorldPoint(viewport);
            var direction = orthographic ? transform.rotation * Vector3.forward : origin - transform.position;
            return new Ray(origin, direction);
        }
    }

    public struct Ray
    {
        private Vector3 _direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            _direction = direction.normalized;
        }

        public Vector3 origin { get; set; }

        /// <summary>
        /// Direction has no setter here, unlike Unity's Ray, whose direction can be set and is
        /// normalized when set.
        /// </summary>
        public Vector3 direction => _direction;

        public override string ToString() => "Origin: " + origin + ", Dir: " + _direction;
    }
}
