/*
 * Declares a demo component whose inspector fields hold an image, a message and a URL to share; it
 * defines no methods.
 */
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.Utility;
using VoxelBusters.NativePlugins;

namespace VoxelBusters.NativePlugins.Demo
{
	public class TwitterDemo : NPDisabledFeatureDemo
	{
		#region Properties
		/// <summary>
		/// Has no default, so it stays null until assigned in the inspector.
		/// </summary>
		[SerializeField]
		private Texture2D 	m_shareImage;
		[SerializeField]
		private string 		m_shareMessage		= "this is what I wanted to share";
		[SerializeField]
		private string 		m_shareURL			= "http://www.voxelbusters.com";			
		#endregion

		#region Methods
		#endregion
	}
}
