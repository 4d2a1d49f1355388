/*
 * Shows one rank row: the rank name, a lock overlay while it is locked, and a finished or
 * unfinished label.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelGridItem : MonoBehaviour {

	public Image imgPic;

	public GameObject objLock;

	public Text txtName;

	public Text txtState;

	public void Init(RankData data){

		txtName.text = data.rankText;
		objLock.SetActive (!data.unlocked);

		if (data.unlocked) {
			txtState.text = "完成";
		} else {
			txtState.text = "未完成";
		}
	}

}
