// A plain stand-in for the Unity engine, not the engine: box colliders, falling bodies, linecasts
// and enter messages, with only the members that the game's scripts and their host call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// An axis-aligned box of size, centred on its transform.
    /// </summary>
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal Vector2 min => new Vector2(transform.position.x - size.x / 2, transform.position.y - size.y / 2);

        internal Vector2 max => new Vector2(transform.position.x + size.x / 2, transform.position.y + size.y / 2);
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static readonly Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>
        /// How far boxes may touch without stopping each other.
        /// </summary>
        private const float Contact = 0.0001f;

        private static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Colliders on these two layers neither stop nor message each other.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignoredLayers.Add((layer1, layer2));
            ignoredLayers.Add((layer2, layer1));
        }

        /// <summary>
        /// The first active collider, on a layer of layerMask, that the segment crosses or starts in.
        /// </summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            foreach (Collider2D collider in GameObject.FindObjectsOfType<Collider2D>())
            {
                float enter = 0;
                float exit = 1;
                if ((layerMask & 1 << collider.gameObject.layer) != 0
                    && Clip(start.x, end.x - start.x, collider.min.x, collider.max.x, ref enter, ref exit)
                    && Clip(start.y, end.y - start.y, collider.min.y, collider.max.y, ref enter, ref exit))
                {
                    return new RaycastHit2D { collider = collider };
                }
            }
            return default;
        }

        /// <summary>
        /// One step: gravity, then each body moves by its velocity, one axis at a time, up to the
        /// face of a solid collider; then each pair that has just begun to touch is told.
        /// </summary>
        internal static void Simulate()
        {
            List<Collider2D> colliders = GameObject.FindObjectsOfType<Collider2D>();
            foreach (Rigidbody2D body in GameObject.FindObjectsOfType<Rigidbody2D>())
            {
                body.velocity.y += gravity.y * Time.deltaTime;
                Collider2D own = body.GetComponent<Collider2D>();
                if (Move(own, colliders, body.velocity.x * Time.deltaTime, 0))
                {
                    body.velocity.x = 0;
                }
                if (Move(own, colliders, 0, body.velocity.y * Time.deltaTime))
                {
                    body.velocity.y = 0;
                }
            }

            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    (Collider2D a, Collider2D b) pair = (colliders[i], colliders[j]);
                    if (!Ignored(pair.a, pair.b) && Overlap(pair.a, pair.b, Contact) && now.Add(pair) && !touching.Contains(pair))
                    {
                        Enter(pair.a, pair.b);
                        Enter(pair.b, pair.a);
                    }
                }
            }
            touching = now;
        }

        /// <summary>
        /// Moves the box; if that sinks it into a solid collider, puts it back against its face.
        /// </summary>
        private static bool Move(Collider2D own, List<Collider2D> colliders, float dx, float dy)
        {
            Vector3 position = own.transform.position + new Vector3(dx, dy, 0);
            own.transform.position = position;
            Collider2D other = colliders.FirstOrDefault(c => !own.isTrigger && !c.isTrigger && c != own && !Ignored(own, c) && Overlap(own, c, -Contact));
            if (other == null)
            {
                return false;
            }
            position.x = dx > 0 ? other.min.x - own.size.x / 2 : dx < 0 ? other.max.x + own.size.x / 2 : position.x;
            position.y = dy > 0 ? other.min.y - own.size.y / 2 : dy < 0 ? other.max.y + own.size.y / 2 : position.y;
            own.transform.position = position;
            return true;
        }

        private static void Enter(Collider2D receiver, Collider2D other)
        {
            if (receiver.isTrigger || other.isTrigger)
            {
                receiver.gameObject.SendMessage("OnTriggerEnter2D", other);
            }
            else
            {
                receiver.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
            }
        }

        private static bool Ignored(Collider2D a, Collider2D b) => ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer));

        private static bool Overlap(Collider2D a, Collider2D b, float margin) =>
            a.min.x < b.max.x + margin && b.min.x < a.max.x + margin && a.min.y < b.max.y + margin && b.min.y < a.max.y + margin;

        /// <summary>
        /// Narrows the segment's share [enter, exit] to where it lies between low and high on one axis.
        /// </summary>
        private static bool Clip(float from, float delta, float low, float high, ref float enter, ref float exit)
        {
            if (delta == 0)
            {
                return from >= low && from <= high;
            }
            float first = (low - from) / delta;
            float second = (high - from) / delta;
            enter = Math.Max(enter, Math.Min(first, second));
            exit = Math.Min(exit, Math.Max(first, second));
            return enter <= exit;
        }
    }
}
