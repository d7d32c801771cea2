// Part of the plain stand-in of the Unity engine: the orthographic camera converting screen and world points.
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;

        /// <summary>The first active camera tagged "MainCamera", else the first active camera.</summary>
        public static Camera main
        {
            get
            {
                var all = FindObjectsOfType<Camera>();
                return all.FirstOrDefault(c => c.gameObject.tag == "MainCamera") ?? all.FirstOrDefault();
            }
        }

        /// <summary>x, y from the screen centre in units of half the screen height times orthographicSize; z is the distance from the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var p = transform.position;
            float half = Screen.height / 2f;
            return new Vector3(p.x + (position.x - Screen.width / 2f) / half * orthographicSize,
                               p.y + (position.y - half) / half * orthographicSize, p.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = transform.position;
            float half = Screen.height / 2f;
            return new Vector3((position.x - p.x) / orthographicSize * half + Screen.width / 2f,
                               (position.y - p.y) / orthographicSize * half + half, position.z - p.z);
        }

        public Ray ScreenPointToRay(Vector3 pos) =>
            new Ray(ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane)), transform.rotation * Vector3.forward);
    }

    public struct LayerMask
    {
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
                case "Item": return 8;
                default: return -1;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        /// <summary>The collider's centre in the world: its offset scaled, from the object's position (rotation is ignored).</summary>
        internal Vector2 Center(out Vector3 scale)
        {
            scale = transform.lossyScale;
            var p = transform.position;
            return new Vector2(p.x + offset.x * scale.x, p.y + offset.y * scale.y);
        }

        public virtual bool OverlapPoint(Vector2 point) => false;
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public override bool OverlapPoint(Vector2 point)
        {
            var c = Center(out var s);
            float r = radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Abs(s.y));
            return Vector2.Distance(point, c) <= r;
        }
    }

    public class Physics2D
    {
        /// <summary>The active, enabled collider on a layer of the mask containing the point; of several, the one of lowest z.</summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = ~4)
        {
            Collider2D hit = null;
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(point)
                    && (hit == null || c.transform.position.z < hit.transform.position.z))
                    hit = c;
            return hit;
        }
    }
}
