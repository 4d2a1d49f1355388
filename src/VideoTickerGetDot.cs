/*
 * Highlights the dot of whichever ticker item's child collider enters this trigger.
 */
using UnityEngine;

public class VideoTickerGetDot : MonoBehaviour {
	public VideoTicker videoTicker;

	void OnTriggerEnter2D(Collider2D collider){
		VideoTickerItem item = collider.transform.parent.GetComponent<VideoTickerItem> ();
		videoTicker.SetDot (item.index);
	}
}
