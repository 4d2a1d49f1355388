/*
 * Starts JPush when the object wakes and checks each second for a registration ID. The first
 * non-empty ID is saved to GlobalInfo and PlayerPrefs. Focus and destroy events are passed on to
 * the binding.
 */
using System;
using UnityEngine;
using UniRx;
using JPush;


public class JPushInit : MonoBehaviour
{

	// Use this for initialization
	void Awake () {
		Debug.Log("JPush init");
		JPushBinding.initJPush(gameObject.name, "");
		// First() ends the polling after the first non-empty ID, so the token is stored only once.
		Observable.Interval(TimeSpan.FromSeconds(1))
		.Select(_ => JPushBinding.getRegistrationId())
		.Where(id => !string.IsNullOrEmpty(id))
		.First()
		.Subscribe(id =>
		{
			Debug.Log("JPush device: " + id);
			GlobalInfo.vPushToken = id;
			PlayerPrefs.SetString("PushServiceDeviceToken", id);
			PlayerPrefs.Save();
		});



	}

	void OnApplicationFocus (bool hasFocus) {
		if (hasFocus)
		{
			JPushBinding.resumeJPush ();
		}
	}

	void OnDestroy()
	{
		JPushBinding.isQuit();
	}


}
