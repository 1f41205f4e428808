// Stand-in for the engine's camera, GUI, rendering, animation and audio components: an orthographic
// camera's point conversions, GUITexture hit tests, and blank placeholders that keep what is set on
// them. Nothing is drawn and no sound is output.
using System.Collections.Generic;

namespace UnityEngine {
    public class Camera : Behaviour {
        public float orthographicSize = 5;
        public float aspect { get { return Screen.width / (float)Screen.height; } }

        // The active camera tagged MainCamera.
        public static Camera main {
            get {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go ? go.GetComponent<Camera>() : null;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position) {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float height = orthographicSize * 2;
            return new Vector3(local.x / (height * aspect) + 0.5f, local.y / height + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position) {
            float height = orthographicSize * 2;
            Vector3 local = new Vector3((position.x - 0.5f) * height * aspect, (position.y - 0.5f) * height, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        // A renderer whose object has been inside the main camera's view and leaves it gets
        // OnBecameInvisible once.
        internal static void CheckVisibility() {
            Camera cam = main;
            if (!cam) return;
            foreach (Renderer r in Object.FindObjectsOfType(typeof(Renderer))) {
                Vector3 v = cam.WorldToViewportPoint(r.transform.position);
                bool inside = v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
                if (inside) r.seen = true;
                else if (r.seen) {
                    r.seen = false;
                    r.gameObject.SendMessage("OnBecameInvisible");
                }
            }
        }
    }

    public class GUITexture : Behaviour {
        public Texture texture;
        public Color color;
        public Rect pixelInset;

        // Whether pixelInset, moved by the position times the screen size, holds the point; false
        // while the object is inactive.
        public bool HitTest(Vector3 screenPosition) {
            if (!gameObject.activeInHierarchy) return false;
            Vector3 p = transform.position;
            Rect r = pixelInset;
            r.x += p.x * Screen.width;
            r.y += p.y * Screen.height;
            return r.Contains(screenPosition);
        }
    }

    public class GUIText : Behaviour {
        public string text = "";
        public Vector2 pixelOffset;
    }

    public class Texture : Object { }

    public class Sprite : Object { }

    public class Material : Object {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }

        public Texture GetTexture(string propertyName) {
            Texture t;
            return textures.TryGetValue(propertyName, out t) ? t : null;
        }
    }

    public class Renderer : Component {
        public bool enabled = true;
        public Material material = new Material();
        public int sortingOrder;
        public string sortingLayerName = "Default";
        internal bool seen;

        internal override void Cloned() { seen = false; }
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component { }

    // Keeps its bools and triggers; there is no state machine to consume them.
    public class Animator : Behaviour {
        Dictionary<string, bool> values = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { values[name] = value; }
        public void SetTrigger(string name) { values[name] = true; }

        public bool GetBool(string name) {
            bool v;
            return values.TryGetValue(name, out v) && v;
        }

        internal override void Cloned() { values = new Dictionary<string, bool>(values); }
    }

    public class AudioClip : Object {
        public float length;
    }

    // Plays for the clip's length of real time, or until stopped if it loops; paused time does not count.
    public class AudioSource : Behaviour {
        public AudioClip clip;
        public bool loop;
        float startedAt = -1, pausedAt = -1;

        public bool isPlaying {
            get { return startedAt >= 0 && pausedAt < 0 && (loop || Time.realtimeSinceStartup - startedAt < clip.length); }
        }

        internal bool finished { get { return !isPlaying && pausedAt < 0; } }

        public void Play() {
            startedAt = Time.realtimeSinceStartup;
            pausedAt = -1;
        }

        public void Stop() { startedAt = pausedAt = -1; }

        public void Pause() {
            if (isPlaying) pausedAt = Time.realtimeSinceStartup;
        }

        public void UnPause() {
            if (pausedAt < 0) return;
            startedAt += Time.realtimeSinceStartup - pausedAt;
            pausedAt = -1;
        }
    }
}
