/*
 * Slides a panel off to local x 1080 (type 0) or back to x 0 (type 1) over half a second, then a
 * coroutine finishes up.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class CutAnimation : MonoBehaviour {

	public void OnAnimation ( int _type , RectTransform _trans ) {
		if ( _type == 0 ) {
			MainSetting.s_instance.SetLoading ( true );
			_trans.DOLocalMoveX ( 1080f , 0.5f);
			MobileTopEscape.s_instance.CancelTopPage ();
		}
		else if ( _type == 1){
			_trans.DOLocalMoveX ( 0f , 0.5f );
			MobileTopEscape.s_instance.SetNowTopPage ( this );
		}

		StartCoroutine ( EndAnimation ( _type , _trans.gameObject ) );
	}

	public IEnumerator EndAnimation ( int _type , GameObject _obj ){
		
		// The wait matches the tween length, so the panel is hidden only after it finishes
		// sliding.
		yield return new WaitForSeconds ( 0.5f );
		if ( _type == 0 ) _obj.SetActive ( false );
		MainSetting.s_instance.SetLoading ( false );
	}

}
