// Stand-in for UnityEngine.TextAsset: a text or binary file from Assets/Resources, loaded by Resources.
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset(string name, byte[] data)
        {
            this.name = name;
            this.data = data;
        }

        // The file's bytes read as UTF-8 (or as its byte order mark says), without the mark.
        public string text
        {
            get { return new StreamReader(new MemoryStream(data), Encoding.UTF8).ReadToEnd(); }
        }

        public byte[] bytes
        {
            get { return (byte[])data.Clone(); }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
