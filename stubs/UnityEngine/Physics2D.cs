// Stand-in for Unity (UnityEngine): plain 2D physics of boxes, with bodies falling under gravity onto the colliders that don't move.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        internal Vector2 force;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
            {
                velocity += force;
            }
            else
            {
                // Forces add here with no mass, as if every body weighed 1; Unity divides the
                // force by the body's mass.
                this.force += force;
            }
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> overlaps = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        // Moves each body by its velocity, one axis after the other, stopped by the colliders that are neither triggers nor on a body; then sends the messages.
        public static void Simulate(float step)
        {
            List<BoxCollider2D> colliders = Colliders();
            HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            foreach (BoxCollider2D own in colliders.Where(c => c.GetComponent<Rigidbody2D>() != null))
            {
                Rigidbody2D body = own.GetComponent<Rigidbody2D>();
                body.velocity += (gravity * body.gravityScale + body.force) * step;
                body.force = Vector2.zero;
                for (int axis = 0; axis < 2; axis++)
                {
                    Vector3 position = body.transform.position;
                    float speed = body.velocity[axis];
                    position[axis] += speed * step;
                    // Only bodies move and only static boxes stop them, so two bodies pass through
                    // each other here, unlike Unity, which also resolves collisions between
                    // bodies.
                    foreach (BoxCollider2D other in colliders.Where(c => !own.isTrigger && !c.isTrigger && c.GetComponent<Rigidbody2D>() == null))
                    {
                        if (speed != 0 && Overlap(position, own.size, other))
                        {
                            position[axis] = other.transform.position[axis] - (own.size[axis] + other.size[axis]) / 2 * Mathf.Sign(speed);
                            body.velocity[axis] = 0;
                            touching.Add((own, other));
                        }
                    }
                    body.transform.position = position;
                }
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in touching.Except(contacts))
            {
                // Only OnCollisionEnter2D is sent here; Unity also sends OnCollisionStay2D and
                // OnCollisionExit2D.
                PlayerLoop.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                PlayerLoop.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
            }
            contacts = touching;

            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = 0; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    bool bBody = b.GetComponent<Rigidbody2D>() != null;
                    if (a.GetComponent<Rigidbody2D>() != null && i != j && (j > i || !bBody) && (a.isTrigger || b.isTrigger) && Overlap(a.transform.position, a.size, b))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in now)
            {
                string message = overlaps.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                PlayerLoop.Send(a.gameObject, message, b);
                PlayerLoop.Send(b.gameObject, message, a);
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in overlaps.Except(now).Where(p => colliders.Contains(p.Item1) && colliders.Contains(p.Item2)))
            {
                PlayerLoop.Send(a.gameObject, "OnTriggerExit2D", b);
                PlayerLoop.Send(b.gameObject, "OnTriggerExit2D", a);
            }
            overlaps = now;
        }

        // The first collider on the mask's layers that the box meets as it moves from origin along direction.
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            List<BoxCollider2D> colliders = Colliders();
            // The cast tests 101 evenly spaced positions, ignores angle and fills only collider,
            // whereas Unity sweeps continuously, rotates the box and reports point, normal and
            // distance.
            for (int i = 0; i <= 100; i++)
            {
                Vector2 center = origin + direction * (distance * i / 100);
                foreach (BoxCollider2D collider in colliders)
                {
                    if ((layerMask & 1 << collider.gameObject.layer) != 0 && Overlap(center, size, collider))
                    {
                        return new RaycastHit2D { collider = collider };
                    }
                }
            }
            return new RaycastHit2D();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return BoxCast(origin, Vector2.zero, 0, direction, distance, layerMask);
        }

        static bool Overlap(Vector2 center, Vector2 size, BoxCollider2D other)
        {
            Vector2 gap = center - (Vector2)other.transform.position;
            // Size is used as given here, without the collider's offset or the Transform's scale,
            // both of which Unity applies.
            return Mathf.Abs(gap.x) < (size.x + other.size.x) / 2 - 0.001f && Mathf.Abs(gap.y) < (size.y + other.size.y) / 2 - 0.001f;
        }

        static List<BoxCollider2D> Colliders()
        {
            return PlayerLoop.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<BoxCollider2D>().ToList();
        }
    }
}
