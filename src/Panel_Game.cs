/*
 * Root game panel: Awake stores it as the shared static instance so other panels can reach its
 * sub-panels. It wires the my-game button and three tabs and switches between the watch, result
 * and rank pages. Tabs 0, 1 and 2 map to those pages in that order, and SwitchPage hides the other
 * two pages and calls Init on the chosen one.
 */
using System;
using DG.Tweening;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

public class Panel_Game : MonoBehaviour
{
	public static Panel_Game s_instance;

	public CutAnimation _Cut;

	public ButtonSwitch BtnSwitch;

	public Button BtnBack;

	public Button BtnMyGame;

	public GameWatch gameWatch;

	public GameResult gameResult;

	public GameRank gameRank;

	public Panel_GameDetail gameDetail;

	public Panel_TeamDetail teamDetail;

	public Panel_TeamMemberDetail teamMemberDetail;

	public Panel_GameData gameData;

	public Panel_MyGame myGame;

	private void Awake()
	{
		s_instance = this;
	}

	private void Start()
	{
		gameObject.SetActive(true);
		BtnMyGame.OnClickAsObservable().Subscribe(_ =>
		{
			Debug.Log(DataCenter.s_instance._logintype);
			// Guests are sent to the login dialog instead of the personal match list.
			if (DataCenter.s_instance._logintype == LoginType.Guest)
			{
				DialogWindow.Instance.OpenLogin();
			}
			else
			{
				myGame.Init();
			}
		});
		Init();
	}

	public void Init()
	{
		gameObject.SetActive(true);
		BtnSwitch.SwitchTab(0);
		// AddTo ties each tab subscription to the lifetime of this object.
		foreach (ButtonSelectTab _tab in BtnSwitch.TabList)
		{
			_tab.GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
			{
				SwitchPage(_tab.Index);
			})
				.AddTo(gameObject);
		}
		SwitchPage(0);
	}

	public void SwitchPage(int index)
	{
		BtnSwitch.SwitchTab(index);
		switch (index)
		{
		case 0:
			gameRank.gameObject.SetActive(false);
			gameResult.gameObject.SetActive(false);
			gameWatch.Init();
			break;
		case 1:
			gameWatch.gameObject.SetActive(false);
			gameRank.gameObject.SetActive(false);
			gameResult.Init();
			break;
		case 2:
			gameWatch.gameObject.SetActive(false);
			gameResult.gameObject.SetActive(false);
			gameRank.Init();
			break;
		}
	}
}
