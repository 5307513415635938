// Stand-in for UnityEngine's built-in components and assets: Camera (orthographic size 5 on the
// 1080x1920 screen), renderers, sprites, Animation, colliders with Physics2D raycasts, particles,
// audio (records what plays, no output), fonts and Canvas. State only.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        private float Height => orthographicSize * 2f;
        private float Width => Height / Screen.height * Screen.width;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * Width, c.y + (p.y / Screen.height - 0.5f) * Height, c.z + p.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / Width + 0.5f, (p.y - c.y) / Height + 0.5f, p.z - c.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    public class Sprite : Object
    {
        public Bounds bounds => new Bounds(Vector3.zero, Vector3.one);
    }

    public class Renderer : Component
    {
        public int sortingOrder;
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Animation : Behaviour
    {
        public string playing;
        public bool isPlaying => playing != null;
        public bool Play() { playing = "default"; return true; }
        public bool Play(string animation) { playing = animation; return true; }
        public void Stop() { playing = null; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; }
    }

    public class Collider2D : Behaviour
    {
        public Bounds bounds
        {
            get
            {
                var sr = GetComponent<SpriteRenderer>();
                var size = sr != null && sr.sprite != null ? sr.sprite.bounds.size : Vector3.one;
                return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale));
            }
        }
    }

    public class BoxCollider2D : Collider2D { }
    public class PolygonCollider2D : Collider2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics
    {
        public static bool autoSyncTransforms;
    }

    public static class Physics2D
    {
        /// <summary>Active colliders whose bounds hold the point, the one centred nearest first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            return Object.FindObjectsOfType<Collider2D>()
                .Where(c => c.enabled)
                .Where(c =>
                {
                    var b = c.bounds;
                    return Mathf.Abs(origin.x - b.center.x) <= Mathf.Abs(b.extents.x) && Mathf.Abs(origin.y - b.center.y) <= Mathf.Abs(b.extents.y);
                })
                .OrderBy(c => ((Vector2)c.transform.position - origin).x * ((Vector2)c.transform.position - origin).x
                            + ((Vector2)c.transform.position - origin).y * ((Vector2)c.transform.position - origin).y)
                .Select(c => new RaycastHit2D { collider = c, point = origin })
                .ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => RaycastAll(origin, direction).FirstOrDefault();
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        /// <summary>What this source played, in order (the stand-in has no sound output).</summary>
        public List<string> played = new List<string>();

        public void Play()
        {
            if (clip != null) Record(clip);
        }
        public void PlayOneShot(AudioClip c) { if (c != null) Record(c); }

        private void Record(AudioClip c)
        {
            played.Add(c.name);
            Debug.Log("Audio: " + name + (mute ? " (muted) " : " ") + c.name);
        }
    }

    public class Font : Object { }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public bool overrideSorting;
        public float scaleFactor = 1f;
    }
}
