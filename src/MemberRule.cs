/*
 * Shows a static rules page. Init shows it, hides the menu and slides it in, and the back button
 * slides it out and restores the menu.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using UniRx;

public class MemberRule : MonoBehaviour {

	public CutAnimation _Cut;
	
	public Button BtnBack;

	// Use this for initialization
	void Start () {
		BtnBack.OnClickAsObservable().Subscribe(_=> 
			{
				OnClose();

				MainSetting.s_instance.SetMenu(true);
			}).AddTo(gameObject);
	}
	
	public void Init(){
		this.gameObject.SetActive (true);

		MainSetting.s_instance.SetMenu(false);

		_Cut.OnAnimation (1,GetComponent<RectTransform> ());
	}

	public void OnClose(){
		_Cut.OnAnimation (0,GetComponent<RectTransform> ());
	}
}
