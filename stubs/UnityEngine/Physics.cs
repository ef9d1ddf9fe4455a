// Stand-in for Unity: the player loop and a plain physics world whose only collider is flat
// ground at height 0.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Engine
    {
        static float fixedTime;

        // Plays one frame in Unity's order: Start on new scripts, the fixed steps the frame's
        // time holds (FixedUpdate, then physics), then Update.
        public static void Frame(float deltaTime)
        {
            List<GameObject> objects = GameObject.scene.ToList();
            foreach (MonoBehaviour behaviour in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => !b.started).ToList())
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            // Unlike Unity, no maximumDeltaTime caps how many fixed steps one long frame plays, so
            // a single slow frame runs every step its time holds.
            for (fixedTime += deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                objects.ForEach(o => o.SendMessage("FixedUpdate"));
                foreach (Rigidbody body in objects.SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
                {
                    body.Step(Time.fixedDeltaTime);
                }
            }
            Time.deltaTime = deltaTime;
            objects.ForEach(o => o.SendMessage("Update"));
        }

        // Empties the scene.
        public static void Clear()
        {
            GameObject.scene.Clear();
            fixedTime = 0f;
        }
    }

    public enum ForceMode { VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        Vector3? movedTo;
        bool onGround;

        public void AddForce(Vector3 force, ForceMode mode) => velocity = velocity + force;

        public void MovePosition(Vector3 position) => movedTo = position;

        internal void Step(float deltaTime)
        {
            velocity = velocity + Physics.gravity * deltaTime;
            Vector3 position = (movedTo ?? transform.position) + velocity * deltaTime;
            movedTo = null;
            bool wasOnGround = onGround;
            onGround = position.y <= 0f;
            if (onGround)
            {
                position.y = 0f;
                // Touching the ground zeroes the whole velocity, sideways too, where Unity keeps
                // horizontal motion and only friction slows it.
                velocity = Vector3.zero;
            }
            transform.position = position;
            if (onGround || wasOnGround)
            {
                string message = !onGround ? "OnCollisionExit" : wasOnGround ? "OnCollisionStay" : "OnCollisionEnter";
                gameObject.SendMessage(message, new Collision { contacts = new[] { new ContactPoint { normal = Vector3.up } } });
            }
        }
    }

    public class Collision
    {
        public ContactPoint[] contacts;
    }

    public struct ContactPoint
    {
        public Vector3 normal;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        // Hits the ground when the ray reaches height 0 within maxDistance.
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            Vector3 d = direction.normalized;
            return origin.y >= 0f && d.y < 0f && origin.y <= -d.y * maxDistance;
        }
    }
}
