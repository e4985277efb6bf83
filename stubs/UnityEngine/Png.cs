// Part of the engine stand-in: writes a minimal valid PNG (opaque black, 8-bit RGB) for Application.CaptureScreenshot.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    internal static class Png
    {
        static uint[] crcTable;

        internal static void WriteBlank(string path, int width, int height)
        {
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
                byte[] header = new byte[13];
                BigEndian(header, 0, (uint)width);
                BigEndian(header, 4, (uint)height);
                header[8] = 8;
                header[9] = 2;
                Chunk(w, "IHDR", header);
                Chunk(w, "IDAT", pixels.ToArray());
                Chunk(w, "IEND", new byte[0]);
            }
        }

        static void Chunk(BinaryWriter w, string type, byte[] data)
        {
            byte[] body = new byte[4 + data.Length], number = new byte[4];
            Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
            data.CopyTo(body, 4);
            BigEndian(number, 0, (uint)data.Length);
            w.Write(number);
            w.Write(body);
            BigEndian(number, 0, Crc(body));
            w.Write(number);
        }

        static void BigEndian(byte[] to, int at, uint value)
        {
            for (int i = 0; i < 4; i++) to[at + i] = (byte)(value >> (24 - 8 * i));
        }

        // The CRC-32 that PNG chunks carry.
        static uint Crc(byte[] bytes)
        {
            if (crcTable == null)
            {
                crcTable = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    crcTable[n] = c;
                }
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in bytes) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
    }
}
