// Stand-in for UnityEngine.Texture2D: an RGBA image held in memory (row 0 at the bottom, as in Unity) that
// EncodeToPNG writes out as a real PNG file's bytes.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        Color[] pixels;
        static uint[] crcTable;

        public Texture2D(int width, int height)
        {
            widthValue = width;
            heightValue = height;
            pixels = new Color[width * height];
        }

        // Out of range coordinates wrap or clamp as the wrap mode says.
        public void SetPixel(int x, int y, Color color)
        {
            pixels[Index(y, heightValue) * widthValue + Index(x, widthValue)] = color;
        }

        int Index(int i, int size)
        {
            if (wrapMode == TextureWrapMode.Clamp) return Mathf.Clamp(i, 0, size - 1);
            return ((i % size) + size) % size;
        }

        // Uploads the pixels to the graphics card in Unity: nothing to do here.
        public void Apply()
        {
        }

        // 8-bit RGBA, top row first, one zlib stream of unfiltered rows.
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            for (int y = heightValue - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < widthValue; x++)
                {
                    Color32 c = pixels[y * widthValue + x];
                    raw.WriteByte(c.r);
                    raw.WriteByte(c.g);
                    raw.WriteByte(c.b);
                    raw.WriteByte(c.a);
                }
            }
            MemoryStream packed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
            {
                raw.Position = 0;
                raw.CopyTo(z);
            }

            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            BigEndian(header, 0, (uint)widthValue);
            BigEndian(header, 4, (uint)heightValue);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] buffer, int at, uint value)
        {
            buffer[at] = (byte)(value >> 24);
            buffer[at + 1] = (byte)(value >> 16);
            buffer[at + 2] = (byte)(value >> 8);
            buffer[at + 3] = (byte)value;
        }

        // Length, type, data, then the CRC-32 of type and data.
        static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] block = new byte[8 + data.Length + 4];
            BigEndian(block, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) block[4 + i] = (byte)type[i];
            Array.Copy(data, 0, block, 8, data.Length);
            BigEndian(block, 8 + data.Length, Crc(block, 4, 4 + data.Length));
            png.Write(block, 0, block.Length);
        }

        static uint Crc(byte[] data, int start, int count)
        {
            if (crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                crcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            for (int i = start; i < start + count; i++) crc = crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
    }
}
