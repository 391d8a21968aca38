// Stand-in for Unity's Application, SystemInfo and Screen (not the engine): the phone's data folder and screen.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = "";

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        // Nothing is drawn, so the "screenshot" is a blank 1x1 PNG.
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }

    public static class SystemInfo
    {
        // Stable for a data folder: a hash of its full path.
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Path.GetFullPath(Application.persistentDataPath)));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }
}
