// Stand-in for UnityEngine's Application (data folder, opening URLs, screenshots), written for
// this project. CaptureScreenshot stands in for the renderer: it writes a blank PNG placeholder.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static readonly string DefaultPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");
        /// <summary>A 4x4 white PNG.</summary>
        static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAQAAAAECAIAAAAmkwkpAAAAD0lEQVR42mP4jwQYiOMAANuQL9HXPgz1AAAAAElFTkSuQmCC");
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
            File.WriteAllBytes(path, BlankPng);
        }
    }
}
