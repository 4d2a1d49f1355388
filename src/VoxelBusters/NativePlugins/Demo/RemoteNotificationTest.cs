/*
 * Declares a demo component with one inspector-set notification type mask field and nothing beyond
 * its base class.
 */
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
	public class RemoteNotificationTest : NPDisabledFeatureDemo
	{
		#region Properties
		[SerializeField, EnumMaskField(typeof(NotificationType))]
		private NotificationType	m_notificationType;
		#endregion
	}
}
