// Stand-in for the engine's 2D physics (Collider2D, CircleCollider2D, Rigidbody2D, Collision2D,
// Physics2D, RaycastHit2D, LayerMask): circles only, forces turned into motion, push-out from static
// colliders (a body pushed out keeps only its velocity away from the surface: no sliding), one enter
// event per new overlap, and the line, ray and point queries.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public class Collider2D : Behaviour {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D {
        public float radius = 0.5f;
        public Vector2 offset;

        // World centre and radius, scaled by the transform.
        internal Vector2 Center { get { return transform.TransformPoint(offset); } }
        internal float Radius {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
        }

        // The body it moves with: its own object's or a parent's.
        internal Rigidbody2D Body {
            get {
                for (Transform t = transform; t; t = t.parent) {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body) return body;
                }
                return null;
            }
        }

        internal Transform Root {
            get { Transform t = transform; while (t.parent) t = t.parent; return t; }
        }
    }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float mass = 1;
        public bool isKinematic;
        /// <summary>
        /// Step never reads this, so no gravity acts on any body here; Unity adds Physics2D.gravity
        /// times this scale to dynamic bodies.
        /// </summary>
        public float gravityScale = 1;
        /// <summary>
        /// Step reads neither angularVelocity nor fixedAngle, so bodies never turn; Unity rotates a
        /// body by its angular velocity unless the angle is fixed.
        /// </summary>
        public float angularVelocity;
        public bool fixedAngle;
        internal Vector2 force;

        public void AddForce(Vector2 force) { this.force += force; }

        // Torque is ignored.
        public void AddForceAtPosition(Vector2 force, Vector2 position) { this.force += force; }
    }

    public struct ContactPoint2D {
        public Vector2 point;
    }

    // What one object learns of the other in a collision.
    public class Collision2D {
        public GameObject gameObject;
        public Transform transform;
        public Collider2D collider;
        public ContactPoint2D[] contacts;

        internal Collision2D(Collider2D other, Vector2 point) {
            collider = other;
            gameObject = other.gameObject;
            transform = other.transform;
            contacts = new[] { new ContactPoint2D { point = point } };
        }
    }

    public struct RaycastHit2D {
        public Vector2 point;
        public Collider2D collider;
        public Transform transform { get { return collider ? collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider; }
    }

    public struct LayerMask {
        // The layer-name table; the host fills it.
        public static readonly string[] layerNames = new string[32];
        public int value;

        public static int NameToLayer(string layerName) { return Array.IndexOf(layerNames, layerName); }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
    }

    public static class Physics2D {
        internal static HashSet<KeyValuePair<CircleCollider2D, CircleCollider2D>> touching = new HashSet<KeyValuePair<CircleCollider2D, CircleCollider2D>>();

        static List<CircleCollider2D> Colliders() {
            return new List<CircleCollider2D>(Array.FindAll((CircleCollider2D[])Object.FindObjectsOfType(typeof(CircleCollider2D)), c => c.enabled));
        }

        // Runs once a frame between FixedUpdate and Update.
        internal static void Step() {
            float dt = Time.deltaTime;
            foreach (Rigidbody2D body in Object.FindObjectsOfType(typeof(Rigidbody2D))) {
                // A kinematic body is not moved at all here; in Unity a kinematic Rigidbody2D
                // ignores forces but is still moved by its velocity.
                if (!body.isKinematic) {
                    body.velocity += body.force / body.mass * dt;
                    body.transform.position += (Vector3)(body.velocity * dt);
                }
                body.force = Vector2.zero;
            }
            List<CircleCollider2D> colliders = Colliders();
            foreach (CircleCollider2D a in colliders) {
                Rigidbody2D body = a.Body;
                if (!body || body.isKinematic || a.isTrigger) continue;
                foreach (CircleCollider2D b in colliders) {
                    if (b.isTrigger || b.Body || b.Root == a.Root) continue;
                    Vector2 d = a.Center - b.Center;
                    float dist = d.magnitude, overlap = a.Radius + b.Radius - dist;
                    if (overlap <= 0 || dist == 0) continue;
                    Vector2 n = d / dist;
                    body.transform.position += (Vector3)(n * overlap);
                    body.velocity = n * Math.Max(0, Vector2.Dot(body.velocity, n));
                }
            }
            HashSet<KeyValuePair<CircleCollider2D, CircleCollider2D>> now = new HashSet<KeyValuePair<CircleCollider2D, CircleCollider2D>>();
            List<KeyValuePair<CircleCollider2D, CircleCollider2D>> begun = new List<KeyValuePair<CircleCollider2D, CircleCollider2D>>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++) {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    if (a.Root == b.Root || Vector2.Distance(a.Center, b.Center) >= a.Radius + b.Radius) continue;
                    KeyValuePair<CircleCollider2D, CircleCollider2D> pair = new KeyValuePair<CircleCollider2D, CircleCollider2D>(a, b);
                    now.Add(pair);
                    if (!touching.Contains(pair)) begun.Add(pair);
                }
            touching = now;
            foreach (KeyValuePair<CircleCollider2D, CircleCollider2D> pair in begun) {
                CircleCollider2D a = pair.Key, b = pair.Value;
                // Messages go to every pair that has begun to overlap, even when neither collider
                // has a Rigidbody2D; Unity sends no trigger or collision messages for a pair
                // without any Rigidbody2D.
                if (a.isTrigger || b.isTrigger) {
                    a.gameObject.SendMessage("OnTriggerEnter2D", b);
                    b.gameObject.SendMessage("OnTriggerEnter2D", a);
                } else {
                    Vector2 d = b.Center - a.Center;
                    float dist = d.magnitude;
                    Vector2 point = a.Center + (dist > 0 ? d / dist : Vector2.zero) * ((a.Radius - b.Radius + dist) / 2);
                    a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(b, point));
                    b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(a, point));
                }
            }
        }

        // The nearest collider on a layer of the mask along the segment; a start inside one hits it
        // at the start.
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) {
            return Cast(start, end - start, 1, layerMask);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
            return Cast(origin, direction.normalized, distance, layerMask);
        }

        static RaycastHit2D Cast(Vector2 origin, Vector2 d, float maxT, int layerMask) {
            RaycastHit2D best = new RaycastHit2D();
            float bestT = float.PositiveInfinity;
            foreach (CircleCollider2D c in Colliders()) {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector2 m = origin - c.Center;
                float r = c.Radius, cc = Vector2.Dot(m, m) - r * r, t = 0;
                if (cc > 0) {
                    float a = Vector2.Dot(d, d), b = Vector2.Dot(m, d), disc = b * b - a * cc;
                    if (a == 0 || disc < 0) continue;
                    t = (-b - (float)Math.Sqrt(disc)) / a;
                    if (t < 0) continue;
                }
                if (t > maxT || t >= bestT) continue;
                bestT = t;
                best = new RaycastHit2D { collider = c, point = origin + d * t };
            }
            return best;
        }

        // The collider holding the point that is nearest the camera (lowest z), or null.
        public static Collider2D OverlapPoint(Vector2 point) {
            CircleCollider2D best = null;
            foreach (CircleCollider2D c in Colliders())
                if (Vector2.Distance(point, c.Center) <= c.Radius && (best == null || c.transform.position.z < best.transform.position.z))
                    best = c;
            return best;
        }
    }
}
