/*
 * Keeps one scene-switching controller alive for the whole app. Awake publishes it as s_instance
 * and keeps it across scene loads. SwitchPage loads the scene for a Page value, sets up the menu,
 * and records the page in the static nowScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainSetting : MonoBehaviour {

	public static int nowScene = (int)Page.login;

	public static MainSetting s_instance;
	public Panel_Loading _Loading;
	public Panel_Menu _Menu;
	public OpenNewScene OPScene;

	public LeaguesSelectPanel leaguesSelectPanel;

	void Awake () {
		
		s_instance = this;
		// Without this, the first LoadScene in SwitchPage would destroy this object and leave
		// s_instance pointing at a destroyed component.
		DontDestroyOnLoad (this.gameObject);
	}

	// Use this for initialization
	void Start () {
		Debug.Log(GlobalInfo.AppToken);
	}

	//-------------------------------------------------------------
	public void SetMenu(bool value)
	{
		_Menu.gameObject.SetActive(value);
	}

	public void SetLoading(bool value)
	{
		_Loading.gameObject.SetActive (value);
	}

	public void SwitchPage(int _page){

		// Asking for the page already shown does nothing, so the scene is not reloaded. nowScene
		// starts at login.
		if (nowScene == _page) {

			return;
		}

		switch ((Page)_page) {

		case Page.game:
			SceneManager.LoadScene ("SceneGame");
			_Menu.Init ((int)Page.game);
			break;
		case Page.video:
			SceneManager.LoadScene ("SceneVideo");
			_Menu.Init ((int)Page.video);
			break;
		case Page.news:
			SceneManager.LoadScene ("SceneNews");
			_Menu.Init ((int)Page.news);
			break;
		case Page.member:
			// Guests get the login dialog instead, and nowScene stays unchanged, so the next try
			// runs the check again.
			if (DataCenter.s_instance._logintype == LoginType.Guest) {
				DialogWindow.Instance.OpenLogin ();
				return;
			}
			SceneManager.LoadScene ("SceneMember");
			_Menu.Init ((int)Page.member);
			break;
		case Page.login:
			SceneManager.LoadScene ("SceneLogin");
			SetMenu (false);
			break;
		}

		nowScene = _page;
	}


}
