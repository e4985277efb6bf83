// Stand-in for UnityEngine.LayerMask: layer names to indices. Unity's built-in layers keep their indices; each other
// name gets the next free user layer (8 to 31) the first time it is asked for, and keeps it.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static int NameToLayer(string layerName)
        {
            lock (names)
            {
                int index = names.IndexOf(layerName);
                if (index < 0 && !string.IsNullOrEmpty(layerName) && names.Count < 32)
                {
                    index = names.Count;
                    names.Add(layerName);
                }
                return index;
            }
        }
    }
}
