/*
 * Shows the user's bet history in two tabs with paged loading. SwitchPage resets paging and the
 * accumulated list, and GetBetList requests page nowPage. Each result appends its bets, hands the
 * whole list to _Filler and refreshes listScrollRect. LoadNextPage asks for the current tab's next
 * page until nowPage passes totalPage.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using System.Collections.Generic;
using System;

public class MemberMyBet : MonoBehaviour {
	
	public TopSetting topSet;

	public CutAnimation _Cut;

	public ButtonSwitch BtnSwitch;

	public MemberBasic memberBasic;
	
	public BetListFiller _Filler;

	public ListScrollRect listScrollRect;

	public List<BetListData> betDataList;

	public int totalPage;

	public int nowPage;

	public int nowTab;

	void Start () {

		topSet.TopSet (string.Empty, true);

		topSet.btnBack.OnClickAsObservable().Subscribe(_=> 
			{
				OnClose();

				MainSetting.s_instance.SetMenu(true);
			}).AddTo(topSet.btnBack.gameObject);

		foreach(ButtonSelectTab _tab in BtnSwitch.TabList)
		{
			_tab.GetComponent<Button>().OnClickAsObservable().Subscribe(_=> 
				{
					SwitchPage(_tab.Index);
				}).AddTo(gameObject);
		}

	}

	public void Init(){
		this.gameObject.SetActive (true);

		memberBasic.Init ();

		BtnSwitch.SwitchTab (0);

		SwitchPage (0);

		MainSetting.s_instance.SetLoading(true);

		_Cut.OnAnimation (1,GetComponent<RectTransform> ());
	}

	public void GetBetList(bool onEnd){
		MainSetting.s_instance.SetLoading(true);

		// Tab 0 passes true then false for the two flags, and tab 1 passes false then true. The
		// first two arguments are empty.
		evviRixAPI.s_instance.BetGetList(string.Empty, 
			string.Empty, 
			!onEnd,
			onEnd, 
			nowPage, 
			GetBetListResult);
	}

	public void GetBetListResult(JSONObject result){
		// nowPage advances on every reply, even an empty one, so the next request asks for the
		// following page.
		nowPage++;

		int _dct = (int)result.GetField ("count").n;

		// A count of zero keeps the earlier pages and refreshes the list without reading
		// totalPages.
		if (_dct == 0) {
			_Filler.InsertDataList(betDataList);

			listScrollRect.RefreshContent ();

			MainSetting.s_instance.SetLoading(false);

			return;
		}

		totalPage = (int)result.GetField ("totalPages").n;

		JSONObject betObject = result.GetField("data");

		List<BetListData> _Data = DataCenter.s_instance.PraseBetListData (betObject);

		foreach(BetListData _tmp in _Data)
		{
			betDataList.Add(_tmp);
		}

		_Filler.InsertDataList(betDataList);

		listScrollRect.RefreshContent ();

		MainSetting.s_instance.SetLoading(false);
	}
	 
	public void LoadNextPage()	
	{
		// Example: with totalPage 3, pages 1 to 3 load. After the third reply nowPage is 4 and no
		// more requests are sent.
		if (nowPage > totalPage)
			return;

		if(nowTab == 0)
		{
			GetBetList(false);
		}else{
			GetBetList(true);
		}
	}
	
	public void SwitchPage(int ind){
		//change top button
		BtnSwitch.SwitchTab (ind);

		nowTab = ind;

		nowPage = 1;

		totalPage = 1;

		// A new list is created so rows from the previous tab are not mixed in.
		betDataList = new List<BetListData>();

		switch (ind) {
		case 0:
			GetBetList(false);

			break;
		case 1:
			GetBetList(true);

			break;
		}
		
	}

	public void OnClose(){
		_Cut.OnAnimation (0,GetComponent<RectTransform> ());
	}

}
