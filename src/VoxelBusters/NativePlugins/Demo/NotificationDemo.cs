/*
 * Declares a demo component holding an inspector-set notification type mask and a list for
 * scheduled notification IDs, with no methods of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using VoxelBusters.Utility;
using VoxelBusters.NativePlugins;

namespace VoxelBusters.NativePlugins.Demo
{
	public class NotificationDemo : NPDisabledFeatureDemo
	{
		#region Properties

#pragma warning disable 0649
		[SerializeField, EnumMaskField(typeof(NotificationType))]
		private NotificationType	m_notificationType;
#pragma warning restore

		ArrayList					m_scheduledNotificationIDList	= new ArrayList();
		#endregion

		#region Methods
		#endregion
	}
}
