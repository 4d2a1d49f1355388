/*
 * One ticker slide: Setup stores the video, wires the click to open it and loads the picture.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using UniRx;

public class VideoTickerItem : MonoBehaviour {
	public Button btnEnter;
	public Image imgPic;
	public Text txtTitle;

	public VideoData Data;

	public int index;

	public void Setup(VideoData _info) {
		Data = _info;

		btnEnter.OnClickAsObservable().Subscribe(_ => {
			Panel_Video.s_instance.OpenView(Data);
		}).AddTo(gameObject);

		imgPic.color = Color.clear;
		if (!string.IsNullOrEmpty (_info.imageUrl)) {
			SpriteManager.Instance.LoadImage (_info.imageUrl, "video_" + _info.id + _info.imageUrl, ImageResult);
		}
	}

	public void ImageResult(Sprite result) {
		imgPic.sprite = result;
		imgPic.SetNativeSize ();
		// Scales the native-size sprite to 960 units wide: a 1920-pixel image gets scale 0.5.
		float imgSize = 960f / result.rect.size.x;
		imgPic.transform.localScale = Vector3.one * imgSize;

		imgPic.DOColor(Color.white, 0.3f);
	}
}
