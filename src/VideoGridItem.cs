/*
 * Shows one video as a grid tile with live label, date and title; clicking opens that video, and
 * the thumbnail loads by URL and fades in.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using UniRx;

public class VideoGridItem : MonoBehaviour {
	public Image imgPic;
	public GameObject objLabel;
	public Text txtDate;
	public Text txtTitle;
	public Button btnEnter;

	public VideoData Data;

	void Start(){
		btnEnter.OnClickAsObservable().Subscribe(_ => {
			// Reads Data at click time, so a Setup after Start still opens the right video.
			Panel_Video.s_instance.OpenView(Data);
		}).AddTo(btnEnter.gameObject);
	}

	public void Setup(VideoData data) {
		Data = data;

		objLabel.SetActive (Data.isLive);
		txtDate.text = Data.streamStartTime;
		txtTitle.text = Data.title;
		imgPic.color = Color.clear;

		if (!string.IsNullOrEmpty (Data.imageUrl)) {
			SpriteManager.Instance.LoadImage (Data.imageUrl, "video_" + Data.id + Data.imageUrl, ImageResult);
		}
	}

	//圖片結果
	public void ImageResult(Sprite result) {
		imgPic.sprite = result;

		imgPic.DOColor(Color.white, 0.3f);
	}
}
