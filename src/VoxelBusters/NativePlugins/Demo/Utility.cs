/*
 * Start asks Unity to capture a screenshot named Screenshot.png, and GetScreenshotPath joins
 * persistentDataPath with that same name.
 */
using UnityEngine;
using System.IO;

namespace VoxelBusters.NativePlugins.Demo
{
	public class Utility : MonoBehaviour
	{
		void Start()
		{
			Application.CaptureScreenshot("Screenshot.png");
		}
		public static string GetScreenshotPath()
		{
			return Path.Combine(Application.persistentDataPath, "Screenshot.png");
		}
	}
}
