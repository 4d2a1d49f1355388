// Stand-in for UnityEngine's Application (data folder, opening URLs, screenshots), written for
// this project. CaptureScreenshot stands in for the renderer: it writes a blank PNG placeholder.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        static readonly string DefaultPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");
        static string dataPath;

        /// <summary>The app's data folder; the player sets it (default: a folder under the temp folder).</summary>
        public static string persistentDataPath
        {
            get { return dataPath ?? DefaultPath; }
            set { dataPath = value; }
        }

        internal static void ResetPath() => dataPath = null;

        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("OpenURL: " + url);
        }

        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, BlankPng());
        }

        /// <summary>A 1x1 white PNG.</summary>
        static byte[] BlankPng()
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            WriteChunk(png, "IHDR", new byte[] { 0, 0, 0, 1, 0, 0, 0, 1, 8, 2, 0, 0, 0 });
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true)) z.Write(new byte[] { 0, 255, 255, 255 });
            WriteChunk(png, "IDAT", pixels.ToArray());
            WriteChunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] body = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
            data.CopyTo(body, 4);
            WriteBigEndian(s, (uint)data.Length);
            s.Write(body);
            WriteBigEndian(s, Crc32(body));
        }

        static void WriteBigEndian(Stream s, uint v)
        {
            s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
        }

        static uint Crc32(byte[] data)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return ~c;
        }
    }
}
