// Stand-in for UnityEngine.WebCamTexture: a texture fed by a device camera. The devices are those the host sets
// (none by default); playing delivers the device's own resolution, capped by the one requested. Before it plays
// the texture is 16x16, as in Unity.
namespace UnityEngine
{
    public sealed class WebCamTexture : Texture
    {
        internal static WebCamDevice[] hostDevices = new WebCamDevice[0];
        int requestedWidth;
        int requestedHeight;
        bool playing;

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = deviceName;
            this.requestedWidth = requestedWidth;
            this.requestedHeight = requestedHeight;
        }

        public static WebCamDevice[] devices
        {
            get { return (WebCamDevice[])hostDevices.Clone(); }
        }

        public string deviceName { get; set; }

        public bool isPlaying
        {
            get { return playing; }
        }

        public override int width
        {
            get { return playing ? widthValue : 16; }
        }

        public override int height
        {
            get { return playing ? heightValue : 16; }
        }

        // Plays the named device, or the first one for an empty name; without one there is nothing to play.
        public void Play()
        {
            foreach (WebCamDevice d in hostDevices)
            {
                if (!string.IsNullOrEmpty(deviceName) && d.name != deviceName) continue;
                widthValue = Mathf.Min(d.width, requestedWidth);
                heightValue = Mathf.Min(d.height, requestedHeight);
                playing = true;
                return;
            }
            Debug.LogError("WebCamTexture: no camera device named " + deviceName + ".");
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
