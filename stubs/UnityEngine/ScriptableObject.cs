// Stand-in for Unity's ScriptableObject: a data asset, created with CreateInstance (Awake and OnEnable run at once).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var asset = (ScriptableObject)Activator.CreateInstance(type, true);
            Host.Call(asset, "Awake");
            Host.Call(asset, "OnEnable");
            return asset;
        }
    }
}
