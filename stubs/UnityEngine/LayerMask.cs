// Stand-in for Unity's LayerMask: a layer bit mask, and the project's layer table (built-in layers plus Player and IgnoreBeam).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        private static readonly Dictionary<int, string> layers = new Dictionary<int, string>
        {
            { 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" }, { 5, "UI" }, { 8, "Player" }, { 9, "IgnoreBeam" },
        };

        public static int NameToLayer(string layerName)
        {
            foreach (var pair in layers)
                if (pair.Value == layerName)
                    return pair.Key;
            return -1;
        }
    }
}
