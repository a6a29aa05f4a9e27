// Stand-in for the Unity engine's 2D physics, kept plain: bodies move by their velocity, colliders
// are circles, and first contact sends the collision or trigger messages. No bounce or push-apart.
// It is not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity's `angularDrag` damps `angularVelocity` on every physics step, but `Step` in this stub
    /// never reads it, so a spin here never slows.
    /// </summary>
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float angularDrag;
        public float angularVelocity;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        // The circle's radius before the transform's scale.
        public float radius = 0.5f;

        internal float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        internal bool Overlaps(Vector2 centre, float r)
        {
            return Vector2.Distance(transform.position, centre) <= worldRadius + r;
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        internal static HashSet<Tuple<Collider2D, Collider2D>> contacts = new HashSet<Tuple<Collider2D, Collider2D>>();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Live().Where(c => c.Overlaps(point, radius)).ToArray();
        }

        static Collider2D[] Live()
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
        }

        internal static void Step()
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                // Bodies move by velocity alone in this stub, with no gravity, unlike Unity, which
                // pulls a dynamic `Rigidbody2D` down by its `gravityScale`.
                body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
                body.transform.Rotate(new Vector3(0, 0, body.angularVelocity * Time.fixedDeltaTime));
            }
            Collider2D[] colliders = Live();
            Rigidbody2D[] bodies = colliders.Select(c => c.GetComponentInParent<Rigidbody2D>()).ToArray();
            HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    if ((bodies[i] != null || bodies[j] != null) && bodies[i] != bodies[j] && colliders[i].Overlaps(colliders[j].transform.position, colliders[j].worldRadius))
                    {
                        touching.Add(Tuple.Create(colliders[i], colliders[j]));
                    }
                }
            }
            foreach (Tuple<Collider2D, Collider2D> pair in touching)
            {
                Collider2D a = pair.Item1;
                Collider2D b = pair.Item2;
                if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
                {
                    continue;
                }
                bool trigger = a.isTrigger || b.isTrigger;
                if (!contacts.Contains(pair))
                {
                    Tell(a, b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
                    Tell(b, a, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
                }
                // Unlike Unity, this stub sends no `OnCollisionStay2D`, and no Exit message of
                // either kind when a pair stops touching.
                if (trigger)
                {
                    Tell(a, b, "OnTriggerStay2D");
                    Tell(b, a, "OnTriggerStay2D");
                }
            }
            contacts = touching;
        }

        // To the scripts on the collider's object and on its body's object.
        static void Tell(Collider2D self, Collider2D other, string message)
        {
            Rigidbody2D otherBody = other.GetComponentInParent<Rigidbody2D>();
            object arg = other;
            if (message == "OnCollisionEnter2D")
            {
                arg = new Collision2D { gameObject = otherBody != null ? otherBody.gameObject : other.gameObject };
            }
            Engine.SendToObject(self.gameObject, message, arg);
            Rigidbody2D body = self.GetComponentInParent<Rigidbody2D>();
            if (body != null && body.gameObject != self.gameObject)
            {
                Engine.SendToObject(body.gameObject, message, arg);
            }
        }
    }
}
