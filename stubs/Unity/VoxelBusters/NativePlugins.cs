// Stand-in for VoxelBusters' Native Plugins (NPBinding.UI toasts and NPBinding.MediaLibrary's
// image picker, the device side of the app), written for this project.
using System;
using System.IO;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public enum eImageSource { ALBUM, CAMERA, BOTH }

    public enum ePickImageFinishReason { SELECTED, CANCELLED, FAILED }

    public enum eToastMessageLength { SHORT, LONG }

    [Flags]
    public enum NotificationType
    {
        NONE = 0,
        BADGE = 1,
        SOUND = 2,
        ALERT = 4,
    }

    public delegate void PickImageCompletion(ePickImageFinishReason reason, Texture2D image, string imagePath);

    public static class NPBinding
    {
        public static UI UI { get; } = new UI();
        public static MediaLibrary MediaLibrary { get; } = new MediaLibrary();
    }

    public class UI
    {
        /// <summary>
        /// length is ignored, and the toast only goes to standard output.
        /// </summary>
        public void ShowToast(string message, eToastMessageLength length)
        {
            Console.Out.WriteLine("Toast: " + message);
        }
    }

    public class MediaLibrary
    {
        /// <summary>The image file the user picks (set by the player); none means the user cancels.</summary>
        public static string PickedImagePath;

        /// <summary>
        /// source and scaleFactor are ignored, no picker is shown, and onCompletion runs before
        /// PickImage returns.
        /// </summary>
        public void PickImage(eImageSource source, float scaleFactor, PickImageCompletion onCompletion)
        {
            string path = PickedImagePath;
            if (string.IsNullOrEmpty(path))
            {
                onCompletion(ePickImageFinishReason.CANCELLED, null, null);
                return;
            }
            Texture2D image = null;
            try
            {
                image = Texture2D.Decode(File.ReadAllBytes(path));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
            }
            if (image == null) onCompletion(ePickImageFinishReason.FAILED, null, null);
            else onCompletion(ePickImageFinishReason.SELECTED, image, path);
        }
    }

    public class NPDisabledFeatureDemo : MonoBehaviour
    {
    }
}
