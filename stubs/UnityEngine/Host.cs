// Stand-in for the Unity player's frame loop (stand-in only API): the host runs frames, resets the engine, and others hook per-frame work.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Raised once a frame after coroutines (tweens, EveryUpdate).</summary>
        public static event Action Ticked;
        /// <summary>Raised by Reset: stand-ins with static state clear it.</summary>
        public static event Action Resetting;

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, int> orders = new Dictionary<Type, int>();

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        public static void Frame()
        {
            Time.Advance();
            foreach (var b in Live())
                if (b.live && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (var b in Live()) if (b.live && b.started) Call(b, "FixedUpdate");
            foreach (var b in Live()) if (b.live && b.started) Call(b, "Update");
            Coroutine.Step(false);
            Raise(Ticked);
            Guard(Physics.Step);
            Coroutine.Step(true);
            Object.RunPendingDestroys();
            Input.EndFrame();
        }

        /// <summary>Destroys every object at once (no messages) and clears the engine's static state.</summary>
        public static void Reset()
        {
            foreach (var go in GameObject.all) go.MarkDestroyed();
            GameObject.all.Clear();
            Object.pendingDestroys.Clear();
            Coroutine.running.Clear();
            Time.Reset();
            Input.Reset();
            Cursor.Reset();
            Raise(Resetting);
        }

        static MonoBehaviour[] Live() =>
            GameObject.all.SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.live).OrderBy(Order).ToArray();

        static int Order(MonoBehaviour b)
        {
            var type = b.GetType();
            if (!orders.TryGetValue(type, out int order))
                orders[type] = order = type.GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0;
            return order;
        }

        static void Raise(Action handlers)
        {
            foreach (var handler in handlers?.GetInvocationList() ?? new Delegate[0])
                Guard((Action)handler);
        }

        /// <summary>Runs the action and logs an exception it throws, as Unity does for a message or an event's listeners.</summary>
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Sends a message: the most derived method of that name (any access, none or one parameter); false if there is none.</summary>
        internal static bool Call(Object target, string name, object arg = null)
        {
            var type = target.GetType();
            if (!messages.TryGetValue((type, name), out var method))
                messages[(type, name)] = method = FindMessage(type, name);
            if (method == null) return false;
            try
            {
                var result = method.Invoke(target, method.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine && target is MonoBehaviour b) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        static MethodInfo FindMessage(Type type, string name)
        {
            for (; type != null && type != typeof(MonoBehaviour) && type != typeof(ScriptableObject); type = type.BaseType)
                foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) return m;
            return null;
        }
    }
}
