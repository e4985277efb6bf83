// Stand-in for UnityEngine.Terrain: a height field over the world's x and z. Flat (height 0) unless the host gives
// it a height function (Host.SetTerrainHeight).
using System;

namespace UnityEngine
{
    public sealed class Terrain : Behaviour
    {
        internal Func<float, float, float> heightAt;

        // The surface height under the point, relative to the terrain's own position.
        public float SampleHeight(Vector3 worldPosition)
        {
            return heightAt == null ? 0f : heightAt(worldPosition.x, worldPosition.z);
        }
    }
}
