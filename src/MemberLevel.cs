/*
 * Shows the level list page. Init fills the member summary and requests the list. GetLvListResult
 * parses the list through DataCenter, rebuilds one LevelGridItem per rank under _Container, then
 * hides the menu and slides the panel in. The back button slides the panel out and restores the
 * menu.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using DG.Tweening;
using UniRx;

public class MemberLevel : MonoBehaviour {

	public CutAnimation _Cut;
	
	public Button BtnBack;

	public RectTransform _Container;

	public GameObject itemPrefab;

	public MemberBasic memberBasic;

	List<RankData> RankDataList = new List<RankData>();

	public List<LevelGridItem> rankGridItemList = new List<LevelGridItem>();

	void Start () {
		BtnBack.OnClickAsObservable().Subscribe(_=> 
			{
				OnClose();

				MainSetting.s_instance.SetMenu(true);
			}).AddTo(gameObject);
	}

	public void Init(){
		this.gameObject.SetActive (true);

		memberBasic.Init ();

		GetLvList ();
	}

	public void GetLvList(){
		MainSetting.s_instance.SetLoading(true);

		evviRixAPI.s_instance.LevelGetList(GetLvListResult);
	}

	public void GetLvListResult(JSONObject result){
		
		RankDataList = DataCenter.s_instance.PraseRankDataResult (result.GetField("data"));

		// Old rows are destroyed before new ones are built, so repeated loads do not stack
		// duplicate rows.
		if (rankGridItemList.Count > 0) {
			foreach (LevelGridItem _item in rankGridItemList) {
				Destroy(_item.gameObject);
			}

			rankGridItemList.Clear ();

			rankGridItemList = new List<LevelGridItem>();
		}

		foreach (RankData _data in RankDataList) {
			GameObject _item = GameObject.Instantiate(itemPrefab);
			// Passing false keeps the prefab's local position, rotation and scale relative to the
			// container.
			_item.transform.SetParent(_Container,false);
			LevelGridItem _gridItem = _item.GetComponent<LevelGridItem>();
			_gridItem.Init(_data);

			rankGridItemList.Add(_gridItem);
		}
		
		MainSetting.s_instance.SetMenu(false);
		_Cut.OnAnimation (1,GetComponent<RectTransform> ());
	}

	public void OnClose(){
		_Cut.OnAnimation (0,GetComponent<RectTransform> ());
	}



}
