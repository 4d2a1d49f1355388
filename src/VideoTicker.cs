/*
 * Builds a carousel of video items with one dot each and scrolls it every two seconds; SetDot
 * highlights the dot for a reported item and also sets the step counter FixedUpdate advances.
 */
using DG.Tweening;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VideoTicker : MonoBehaviour {
	public Panel_Video _Video;
	public VideoGridItem _VideoItem;

	public GameObject _TickerItem;
	public RectTransform _TickerContainer;
	public ScrollRect _tickerScrollRect;

	public GameObject _DotItem;
	public RectTransform _DotContainer;
	public ScrollRect _dotScrollRect;

	public int TickerCount = 0;

	private float Timer;
	private float Endpos;

	public Color[] dotColor;
	public List<Image> imgDot;
	private int nowCount;

	void FixedUpdate() {
		if (TickerCount > 0) {
			if (Timer < 2.0f) {
				Timer += Time.deltaTime;
			} else {
				// Steps are evenly spaced in normalized position: with 4 items gap is 1/3, giving
				// 1/3, 2/3, 1, and a position past 1 snaps back to 0.
				float gap = 1f / (TickerCount - 1);
				nowCount++;
				Endpos = gap * nowCount;
				if (Endpos > 1) {
					Endpos = 0;
				}

				DOTween.To (()=> _tickerScrollRect.horizontalNormalizedPosition, x => _tickerScrollRect.horizontalNormalizedPosition = x, Endpos, 0.5f);

				Timer = 0f;
			}
		}
	}

	public void SetTicker(List<VideoData> _list) {
		imgDot = new List<Image> ();

		int count = 0;
		foreach (VideoData _info in _list) {
			GameObject _tickerObj = Instantiate (_TickerItem);
			_tickerObj.transform.SetParent (_TickerContainer , false);
			VideoTickerItem _ticker = _tickerObj.GetComponent<VideoTickerItem> ();
			_ticker.index = count;
			_ticker.Setup (_info);

			GameObject _dotObj = Instantiate (_DotItem);
			_dotObj.transform.SetParent (_DotContainer , false);
			imgDot.Add (_dotObj.GetComponent<Image> ());

			count++;
		}

		// Runs while TickerCount still holds its earlier value; index 0 is kept either way.
		SetDot (0);

		TickerCount = _list.Count;
	}

	public void SetDot(int index) {
		nowCount = index;
		if (nowCount > TickerCount - 1) {
			nowCount = 0;
		}

		int count = 0;
		foreach (Image _img in imgDot) {
			if (count == nowCount) {
				// Index 1 colours the current dot and index 0 the rest, so dotColor needs at least
				// two entries.
				_img.color = dotColor [1];
			} else {
				_img.color = dotColor [0];
			}
			count++;
		}
	}
}
