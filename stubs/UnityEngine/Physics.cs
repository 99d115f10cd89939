// A stand-in for the Unity engine (not Unity): physics as axis-aligned boxes, with gravity, contacts and triggers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Collider : Component {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        // A disabled collider reports zero bounds.
        public Bounds bounds => enabled ? new Bounds(transform.position + center, size) : new Bounds(Vector3.zero, Vector3.zero);

        internal bool solid {
            get {
                var body = GetComponent<Rigidbody>();
                return enabled && !isTrigger && (body == null || body.detectCollisions);
            }
        }
    }

    public class Rigidbody : Component {
        public Vector3 velocity;
        public float mass = 1;
        public bool isKinematic;
        public bool useGravity = true;
        public bool detectCollisions = true;
        internal bool pushed;

        public void AddForce(Vector3 force) {
            velocity += force * (Time.deltaTime / mass);
            pushed = true;
        }

        /// <summary>
        /// The position is ignored in this stub and only the velocity changes; Unity also turns the
        /// body by the torque that an off-centre force gives.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) {
            AddForce(force);
        }

        // No spin is modelled.
        public void AddRelativeTorque(Vector3 torque) {
        }
    }

    public class Collision {
        public GameObject gameObject { get; }

        internal Collision(GameObject other) {
            gameObject = other;
        }
    }

    public static class Physics {
        const float Gap = 1e-4f;
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

        /// <summary>The enabled colliders, triggers included, whose box comes within radius of the point.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Engine.Live<Collider>().Where(c => c.enabled && Distance(c.bounds, position) <= radius).ToArray();

        static float Distance(Bounds box, Vector3 point) {
            var outside = Vector3.zero;
            for (int axis = 0; axis < 3; axis++) {
                outside[axis] = Math.Max(0, Math.Max(box.min[axis] - point[axis], point[axis] - box.max[axis]));
            }
            return outside.magnitude;
        }

        static bool Overlap(Bounds a, Bounds b) {
            for (int axis = 0; axis < 3; axis++) {
                if (a.min[axis] >= b.max[axis] - Gap || a.max[axis] <= b.min[axis] + Gap) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Moves each body by its velocity one axis at a time. Entering a solid that it did not already
        /// overlap stops it on that axis; a body resting on a solid and not pushed slows down.
        /// </summary>
        internal static void Step() {
            // Bodies move once per frame by Time.deltaTime in this stub, whereas Unity steps
            // physics by Time.fixedDeltaTime, which may run several times or not at all in a
            // frame.
            float dt = Time.deltaTime;
            var solids = Engine.Live<Collider>().Where(c => c.solid).ToList();
            var touching = new HashSet<(Collider, Collider)>();
            foreach (var body in Engine.Live<Rigidbody>()) {
                bool pushed = body.pushed;
                body.pushed = false;
                if (body.isKinematic) {
                    continue;
                }
                var velocity = body.velocity;
                if (body.useGravity) {
                    velocity.y -= 9.81f * dt;
                }
                bool resting = false;
                for (int axis = 0; axis < 3; axis++) {
                    float move = velocity[axis] * dt;
                    (Collider, Collider) hit = default;
                    foreach (var mine in solids.Where(c => c.gameObject == body.gameObject)) {
                        foreach (var other in solids.Where(c => c.gameObject != body.gameObject)) {
                            Bounds from = mine.bounds, to = other.bounds, swept = from;
                            swept.center[axis] += move / 2;
                            swept.size[axis] += Math.Abs(move);
                            float room = move > 0 ? to.min[axis] - from.max[axis] : to.max[axis] - from.min[axis];
                            if (move != 0 && !Overlap(from, to) && Overlap(swept, to) && Math.Abs(room) <= Math.Abs(move)) {
                                move = room;
                                hit = (mine, other);
                            }
                        }
                    }
                    var position = body.transform.position;
                    position[axis] += move;
                    body.transform.position = position;
                    if (hit.Item1 != null) {
                        resting |= axis == 1 && velocity.y < 0;
                        velocity[axis] = 0;
                        touching.Add(hit);
                    }
                }
                if (resting && !pushed) {
                    velocity.x *= 0.5f;
                    velocity.z *= 0.5f;
                }
                body.velocity = velocity;
            }
            // Only entering is reported in this stub; Unity also sends OnCollisionStay and
            // OnCollisionExit.
            foreach (var (a, b) in touching.Except(contacts)) {
                Engine.Send(a.gameObject, "OnCollisionEnter", new Collision(b.gameObject));
                Engine.Send(b.gameObject, "OnCollisionEnter", new Collision(a.gameObject));
            }
            contacts = touching;

            var now = new HashSet<(Collider, Collider)>();
            foreach (var trigger in Engine.Live<Collider>().Where(c => c.enabled && c.isTrigger)) {
                // Pairs count here even when neither object has a Rigidbody; Unity sends
                // OnTriggerEnter only when one of the two has one.
                foreach (var other in solids.Where(c => c.gameObject != trigger.gameObject && Overlap(c.bounds, trigger.bounds))) {
                    now.Add((trigger, other));
                }
            }
            foreach (var (trigger, other) in now.Except(overlaps)) {
                Engine.Send(trigger.gameObject, "OnTriggerEnter", other);
                Engine.Send(other.gameObject, "OnTriggerEnter", trigger);
            }
            overlaps = now;
        }
    }
}
