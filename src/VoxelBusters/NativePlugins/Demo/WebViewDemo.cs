/*
 * Declares a demo component whose inspector fields hold a URL, HTML, JavaScript, an evaluation
 * string and URL schemes; it defines no methods.
 */
using UnityEngine;
using VoxelBusters.Utility;
using UnityEngine.UI;

namespace VoxelBusters.NativePlugins.Demo
{
	public class WebViewDemo : NPDisabledFeatureDemo
	{
		#region Properties

#pragma warning disable 0649
		[SerializeField]
		private string 		m_url;
		/// <summary>
		/// Multiline(6) gives this field a six-line text box in the inspector.
		/// </summary>
		[SerializeField, Multiline(6)]
		private string 		m_HTMLString;

		[SerializeField]
		private string 		m_javaScript;
		[SerializeField]
		private string 		m_evalString;
		/// <summary>
		/// Starts with three scheme names, which the inspector can change.
		/// </summary>
		[SerializeField]
		private string[] 	m_schemeList 	= new string[] { "unity", "mailto", "tel" };
#pragma warning restore

		#endregion
		#region Methods

		#endregion
	}
}
