// Stand-in for the Unity engine's physics (UnityEngine): each fixed step a body moves by its velocity,
// with gravity, and stops on the ground plane y = 0. There is no collision detection: the host
// reports the contacts that physics would (example/).
namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        /// <summary>A Force acts for one fixed step; an Impulse changes the velocity at once.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += force / mass * (mode == ForceMode.Force ? EngineLoop.FixedStep : 1);

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(force, mode);

        internal void Step(float seconds)
        {
            velocity.y -= 9.81f * seconds;
            Transform t = transform;
            t.position += velocity * seconds;
            if (t.position.y > 0) return;
            t.position.y = 0;
            if (velocity.y < 0) velocity.y = 0;
        }
    }

    public class PhysicMaterial : Object { }

    public class Collider : Component
    {
        public PhysicMaterial material;
    }

    public class SphereCollider : Collider { }

    public class Collision
    {
        public GameObject gameObject;
        public Collision(GameObject other) { gameObject = other; }
    }
}
