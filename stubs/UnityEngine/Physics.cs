// Stand-in for Unity's Physics: ray casts and overlap queries on the live colliders, the layer collision matrix, and trigger/collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity's enum also has Collide (2); this stub has only UseGlobal and Ignore.
    /// </summary>
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1 }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        static readonly uint[] ignoredLayers = new uint[32];
        static Dictionary<(int, int), (Collider a, Collider b, bool trigger)> touching = new Dictionary<(int, int), (Collider, Collider, bool)>();

        static Physics()
        {
            Host.Resetting += () =>
            {
                Array.Clear(ignoredLayers, 0, 32);
                touching.Clear();
            };
        }

        /// <summary>
        /// Read-only in this stub, while Unity's Physics.gravity can also be set.
        /// </summary>
        public static Vector3 gravity { get; } = new Vector3(0, -9.81f, 0);

        /// <summary>
        /// Unity's version takes a third argument, ignore, which can clear the flag again; this
        /// stub has no way to clear it, so an ignored pair stays ignored until the host resets.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            CheckLayer(layer1, nameof(layer1));
            CheckLayer(layer2, nameof(layer2));
            ignoredLayers[layer1] |= 1u << layer2;
            ignoredLayers[layer2] |= 1u << layer1;
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            CheckLayer(layer1, nameof(layer1));
            CheckLayer(layer2, nameof(layer2));
            return (ignoredLayers[layer1] & (1u << layer2)) != 0;
        }

        static void CheckLayer(int layer, string name)
        {
            if (layer < 0 || layer > 31)
                throw new ArgumentException(name + " is out of range. Layer numbers must be in the range 0 to 31.");
        }

        static IEnumerable<Collider> Candidates(int layerMask, QueryTriggerInteraction query)
        {
            // In this stub UseGlobal always lets triggers be hit, whereas in Unity it follows
            // Physics.queriesHitTriggers, which can be turned off.
            bool triggers = query == QueryTriggerInteraction.UseGlobal;
            return Object.FindObjectsOfType<Collider>().Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0 && (triggers || !c.isTrigger));
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (var hit in RaycastAll(ray, maxDistance, layerMask, queryTriggerInteraction))
                if (!found || hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                    found = true;
                }
            return found;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Candidates(layerMask, queryTriggerInteraction))
                if (c.Raycast(ray, out var hit, maxDistance))
                    hits.Add(hit);
            return hits.ToArray();
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Candidates(layerMask, queryTriggerInteraction).Where(c => c.OverlapsBox(center, orientation, halfExtents)).ToArray();
        }

        public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results, Quaternion orientation, int mask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Fill(OverlapBox(center, halfExtents, orientation, mask, queryTriggerInteraction), results);
        }

        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layermask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return OverlapBox(center, halfExtents, orientation, layermask, queryTriggerInteraction).Length > 0;
        }

        static int Fill<T>(T[] found, T[] results)
        {
            int n = Math.Min(found.Length, results.Length);
            Array.Copy(found, results, n);
            return n;
        }

        /// Once a frame (the host's frame loop): Enter for pairs that begin to overlap, Stay for those that go on, Exit for those
        /// that stop, or whose side was destroyed, disabled or deactivated. A pair needs a Rigidbody or CharacterController on one side.
        internal static void Step()
        {
            var colliders = Object.FindObjectsOfType<Collider>().Where(c => c.Live).ToArray();
            var bounds = colliders.Select(c => c.bounds).ToArray();
            var now = new Dictionary<(int, int), (Collider a, Collider b, bool trigger)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // The test uses only the axis-aligned bounds, not the colliders' shapes as
                    // Unity does, so two spheres whose boxes overlap at a corner already count as
                    // touching; pairs are also found once a frame rather than in Unity's fixed
                    // physics step.
                    if (!bounds[i].Intersects(bounds[j]) || !Interacts(a, b))
                        continue;
                    int ia = a.GetInstanceID(), ib = b.GetInstanceID();
                    now[ia < ib ? (ia, ib) : (ib, ia)] = (a, b, a.isTrigger || b.isTrigger);
                }
            var before = touching;
            touching = now;
            foreach (var pair in now)
                Send(pair.Value, before.ContainsKey(pair.Key) ? "Stay" : "Enter");
            foreach (var pair in before)
                if (!now.ContainsKey(pair.Key))
                    Send(pair.Value, "Exit");
        }

        static bool Interacts(Collider a, Collider b)
        {
            Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            if (a.gameObject == b.gameObject || (ra != null && ra == rb))
                return false;
            if (ra == null && rb == null && !(a is CharacterController) && !(b is CharacterController))
                return false;
            if ((ra != null && !ra.detectCollisions) || (rb != null && !rb.detectCollisions))
                return false;
            return !GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer);
        }

        static void Send((Collider a, Collider b, bool trigger) pair, string phase)
        {
            string message = (pair.trigger ? "OnTrigger" : "OnCollision") + phase;
            Deliver(pair.a, pair.b, pair.trigger, message);
            Deliver(pair.b, pair.a, pair.trigger, message);
        }

        static void Deliver(Collider self, Collider other, bool trigger, string message)
        {
            if (!self)
                return;
            object arg = trigger ? other : (object)new Collision(other);
            self.gameObject.SendMessage(message, arg);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
                body.gameObject.SendMessage(message, arg);
        }
    }
}
