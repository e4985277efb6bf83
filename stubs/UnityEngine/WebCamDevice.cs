// Stand-in for UnityEngine.WebCamDevice: a camera device as the host sets them (Host.AddWebCamDevice).
namespace UnityEngine
{
    public struct WebCamDevice
    {
        internal string deviceName;
        internal bool frontFacing;
        internal int width;
        internal int height;

        public string name
        {
            get { return deviceName; }
        }

        public bool isFrontFacing
        {
            get { return frontFacing; }
        }
    }
}
