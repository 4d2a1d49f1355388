/*
 * Shows claimable rewards. Init fills the member summary and requests the reward list. The result
 * is stored in DataCenter, every row is rebuilt from DataCenter.RewardDataList, and then loading
 * ends, the menu hides and the panel slides in. RewardReceive claims one reward, then refreshes
 * the user and reloads the list.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using DG.Tweening;
using UniRx;
using VoxelBusters.NativePlugins;

public class MemberReward : MonoBehaviour {

	public CutAnimation _Cut;

	public Button BtnBack;

	public RectTransform _RewardContainer;
	
	public GameObject itemPrefab;

	public MemberBasic memberBasic;

	public List<RewardGridItem> rewardGridItemList = new List<RewardGridItem>();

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

		memberBasic.Init ();

		GetRewardList ();
	}

	public void GetRewardList(){
		MainSetting.s_instance.SetLoading(true);
		evviRixAPI.s_instance.RewardGetList(false,false,false,false, GetRewardListResult);
	}

	public void GetRewardListResult(JSONObject result){
		
		DataCenter.s_instance.SaveRewardDataResult(result);


		// Existing rows are destroyed first, so a reload replaces the list instead of adding to
		// it.
		if (rewardGridItemList.Count > 0) {
			foreach (RewardGridItem _item in rewardGridItemList) {
				Destroy(_item.gameObject);
			}

			rewardGridItemList.Clear ();

			rewardGridItemList = new List<RewardGridItem>();
		}

		// Rows are read from DataCenter's stored list, not from result, so SaveRewardDataResult
		// has to run first.
		foreach (RewardData _data in DataCenter.s_instance.RewardDataList) {
			
			GameObject _item = GameObject.Instantiate(itemPrefab);
			_item.transform.SetParent(_RewardContainer,false);
			RewardGridItem _gridItem = _item.GetComponent<RewardGridItem>();
			_gridItem.Setup(_data);

			rewardGridItemList.Add(_gridItem);
		}


		MainSetting.s_instance.SetLoading(false);
		
		MainSetting.s_instance.SetMenu(false);
		
		_Cut.OnAnimation (1,GetComponent<RectTransform> ());
	}

	public void RewardReceive(int rewardId){
		MainSetting.s_instance.SetLoading(true);
		evviRixAPI.s_instance.RewardReceive(rewardId, RewardReceiveResult);
	}

	public void RewardReceiveResult(JSONObject result){

		string userToken = DataCenter.s_instance.currectUser.userToken;
		// DataCenter refreshes the user through GetUserDataResult, and this reply is not waited
		// for.
		evviRixAPI.s_instance.GetUser(userToken, DataCenter.s_instance.GetUserDataResult);

		// The toast is shown without looking at the contents of result.
		NPBinding.UI.ShowToast("獎勵領取成功", eToastMessageLength.SHORT);

		// The list request shows loading again until the list is in.
		MainSetting.s_instance.SetLoading(false);

		// The reload also hides the menu and plays the slide-in animation again.
		GetRewardList ();
	}

	public void OnClose(){
		_Cut.OnAnimation (0,GetComponent<RectTransform> ());
	}
}
