// Stand-in for UnityEngine's Physics2D (Unity engine, not rebuilt): gravity, the fixed step (bodies, overlaps and the
// trigger/collision messages) and the ray/circle queries the game makes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        internal static Vector2 gravity = new Vector2(0f, -9.81f);

        private const int IgnoreRaycastLayer = 2;

        private sealed class Contact
        {
            internal Collider2D A;
            internal Collider2D B;
            internal bool Trigger;
        }

        // Pairs touching at the end of the last step, in the order they started.
        private static readonly Dictionary<long, Contact> s_contacts = new Dictionary<long, Contact>();
        private static readonly List<long> s_order = new List<long>();

        /// <summary>
        /// Bodies move and contacts are reported, but overlapping solid shapes are never pushed
        /// apart, unlike Unity's solver, so non-trigger colliders pass through each other.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Engine.FindActive<Rigidbody2D>())
            {
                body.Integrate(dt);
            }

            List<Collider2D> colliders = Engine.FindActive<Collider2D>();
            int n = colliders.Count;
            Rigidbody2D[] bodies = new Rigidbody2D[n];
            Vector2[] centers = new Vector2[n];
            Vector2[] extents = new Vector2[n];
            float[] radii = new float[n];
            for (int i = 0; i < n; i++)
            {
                Collider2D c = colliders[i];
                bodies[i] = c.attachedRigidbody;
                centers[i] = c.WorldCenter;
                extents[i] = c.WorldExtents;
                radii[i] = c is CircleCollider2D ? extents[i].x : -1f;
            }

            HashSet<long> touching = new HashSet<long>();
            List<Action> messages = new List<Action>();
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!CanTouch(a, bodies[i], b, bodies[j], trigger) || !Overlap(centers[i], radii[i], extents[i], centers[j], radii[j], extents[j]))
                    {
                        continue;
                    }
                    long key = Key(a, b);
                    touching.Add(key);
                    Contact known;
                    // Only trigger pairs get a stay message here, and further down only trigger
                    // pairs get an exit message, whereas Unity also sends OnCollisionStay2D and
                    // OnCollisionExit2D.
                    if (s_contacts.TryGetValue(key, out known))
                    {
                        if (known.Trigger)
                        {
                            messages.Add(() => Send(known, "OnTriggerStay2D"));
                        }
                        continue;
                    }
                    Contact contact = new Contact { A = a, B = b, Trigger = trigger };
                    s_contacts[key] = contact;
                    s_order.Add(key);
                    messages.Add(() => Send(contact, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D"));
                }
            }
            for (int i = 0; i < s_order.Count; i++)
            {
                long key = s_order[i];
                if (touching.Contains(key))
                {
                    continue;
                }
                Contact gone = s_contacts[key];
                s_contacts.Remove(key);
                s_order.RemoveAt(i--);
                if (gone.Trigger)
                {
                    messages.Add(() => Send(gone, "OnTriggerExit2D"));
                }
            }
            foreach (Action message in messages)
            {
                message();
            }
        }

        private static bool CanTouch(Collider2D a, Rigidbody2D ra, Collider2D b, Rigidbody2D rb, bool trigger)
        {
            if (ra == null && rb == null || (object)ra == rb)
            {
                return false;
            }
            // The layer rule is fixed here: a collider on the NoCollision layer touches only
            // triggers, whereas Unity takes layer pairs from the project's physics settings.
            if (a.gameObject.layer == LayerMask.NoCollision && !b.isTrigger || b.gameObject.layer == LayerMask.NoCollision && !a.isTrigger)
            {
                return false;
            }
            if (trigger)
            {
                return true;
            }
            return ra != null && ra.bodyType == RigidbodyType2D.Dynamic || rb != null && rb.bodyType == RigidbodyType2D.Dynamic;
        }

        private static long Key(Collider2D a, Collider2D b)
        {
            int lo = Math.Min(a.m_id, b.m_id);
            int hi = Math.Max(a.m_id, b.m_id);
            return ((long)lo << 32) | (uint)hi;
        }

        private static void Send(Contact contact, string message)
        {
            Send(contact.A, contact.B, message, contact.Trigger);
            Send(contact.B, contact.A, message, contact.Trigger);
        }

        // The message goes to the collider's object and to its rigidbody's object when that is another one.
        private static void Send(Collider2D self, Collider2D other, string message, bool trigger)
        {
            object arg = trigger ? (object)other : new Collision2D(other);
            GameObject go = self.gameObject;
            go.Dispatch(message, arg);
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != go)
            {
                body.gameObject.Dispatch(message, arg);
            }
        }

        // Circles have radius >= 0; boxes have radius -1 and use their extents.
        private static bool Overlap(Vector2 pa, float ra, Vector2 ea, Vector2 pb, float rb, Vector2 eb)
        {
            if (ra >= 0f && rb >= 0f)
            {
                float r = ra + rb;
                float dx = pa.x - pb.x, dy = pa.y - pb.y;
                return dx * dx + dy * dy <= r * r;
            }
            if (ra >= 0f)
            {
                return CircleBox(pa, ra, pb, eb);
            }
            if (rb >= 0f)
            {
                return CircleBox(pb, rb, pa, ea);
            }
            return Math.Abs(pa.x - pb.x) <= ea.x + eb.x && Math.Abs(pa.y - pb.y) <= ea.y + eb.y;
        }

        private static bool CircleBox(Vector2 c, float r, Vector2 center, Vector2 e)
        {
            float dx = c.x - Mathf.Clamp(c.x, center.x - e.x, center.x + e.x);
            float dy = c.y - Mathf.Clamp(c.y, center.y - e.y, center.y + e.y);
            return dx * dx + dy * dy <= r * r;
        }

        public static RaycastHit2D Raycast(Vector2 o, Vector2 d, float dist)
        {
            List<RaycastHit2D> hits = Cast(o, 0f, d, dist, ~(1 << IgnoreRaycastLayer));
            return hits.Count > 0 ? hits[0] : default(RaycastHit2D);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 o, Vector2 d, float dist, int mask)
        {
            return Cast(o, 0f, d, dist, mask).ToArray();
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 o, float r, Vector2 d)
        {
            return Cast(o, r, d, float.PositiveInfinity, ~(1 << IgnoreRaycastLayer)).ToArray();
        }

        // A circle of radius r (0: a ray) swept from o along d up to dist; a zero d tests the start alone.
        // Hits come nearest first; a shape holding the start is hit at distance 0.
        private static List<RaycastHit2D> Cast(Vector2 o, float r, Vector2 d, float dist, int mask)
        {
            Vector2 dir = d.normalized;
            bool sweep = dir.x != 0f || dir.y != 0f;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Engine.FindActive<Collider2D>())
            {
                if ((mask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                float t;
                CircleCollider2D circle = c as CircleCollider2D;
                Vector2 center = c.WorldCenter;
                if (circle != null)
                {
                    t = RayCircle(o, dir, sweep, center, circle.WorldRadius + r);
                }
                else
                {
                    Vector2 e = c.WorldExtents;
                    // Growing the box by r on each side squares off its corners, so a circle
                    // passing near a corner can hit here where Unity's exact circle cast would
                    // miss.
                    t = RayBox(o, dir, sweep, center, new Vector2(e.x + r, e.y + r));
                }
                if (t >= 0f && t <= dist)
                {
                    hits.Add(new RaycastHit2D(c, t));
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        // Distance along dir to the circle, or -1 when missed.
        private static float RayCircle(Vector2 o, Vector2 dir, bool sweep, Vector2 c, float r)
        {
            float mx = o.x - c.x, my = o.y - c.y;
            float cc = mx * mx + my * my - r * r;
            if (cc <= 0f)
            {
                return 0f;
            }
            if (!sweep)
            {
                return -1f;
            }
            float b = mx * dir.x + my * dir.y;
            if (b > 0f)
            {
                return -1f;
            }
            float disc = b * b - cc;
            return disc < 0f ? -1f : -b - (float)Math.Sqrt(disc);
        }

        // Distance along dir to the axis-aligned box, or -1 when missed.
        private static float RayBox(Vector2 o, Vector2 dir, bool sweep, Vector2 c, Vector2 e)
        {
            if (Math.Abs(o.x - c.x) <= e.x && Math.Abs(o.y - c.y) <= e.y)
            {
                return 0f;
            }
            if (!sweep)
            {
                return -1f;
            }
            float tMin = 0f, tMax = float.PositiveInfinity;
            if (!Slab(o.x, dir.x, c.x - e.x, c.x + e.x, ref tMin, ref tMax) || !Slab(o.y, dir.y, c.y - e.y, c.y + e.y, ref tMin, ref tMax))
            {
                return -1f;
            }
            return tMin;
        }

        private static bool Slab(float o, float d, float lo, float hi, ref float tMin, ref float tMax)
        {
            if (d == 0f)
            {
                return o >= lo && o <= hi;
            }
            float t1 = (lo - o) / d, t2 = (hi - o) / d;
            if (t1 > t2)
            {
                float s = t1;
                t1 = t2;
                t2 = s;
            }
            tMin = Math.Max(tMin, t1);
            tMax = Math.Min(tMax, t2);
            return tMin <= tMax;
        }
    }
}
