/*
 * Boots the video scene: a coroutine spawns and shows the loading panel, and once it completes the
 * subscriber hides loading and initialises the video panel, then the menu on the video page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;

public class SceneVideo : MonoBehaviour {
	public GameObject _MainContainer;
	public GameObject _UIContainer;

	public GameObject _objLoading;
	public Panel_Loading _Loading;
	public Panel_Menu _Menu;
	public Panel_Video _Video;

	void Start () {
		Init();
	}

	public void Init() {
		Observable.FromCoroutine(LoadResources).Subscribe(open => {
			MainSetting.s_instance.SetLoading(false);

			_Video.Init();

			_Menu.Init((int)Page.video);
		});
	}

	private IEnumerator LoadResources() {
		GameObject objLoading = Instantiate (_objLoading);
		objLoading.transform.SetParent (_MainContainer.transform, false);
		_Loading = objLoading.GetComponent<Panel_Loading> ();
		// Registered with MainSetting before the loading flag is turned on.
		MainSetting.s_instance._Loading = _Loading;
		MainSetting.s_instance.SetLoading (true);
		yield break;
	}
}
