/*
 * Shows eight team statistics taken from a TeamData. It then hides the main menu and slides the
 * panel in with the cut animation, and the back button slides it out.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class Panel_GameData : MonoBehaviour
{
	public CutAnimation _Cut;

	public Button BtnBack;

	public List<GameDataGridItem> GameDataGridItemList = new List<GameDataGridItem>();

	private void Start()
	{
		BtnBack.OnClickAsObservable().Subscribe(_ =>
		{
			OnClose();
		}).AddTo(gameObject);
	}

	public void Setup(TeamData data)
	{
		gameObject.SetActive(true);
		// Setup indexes items 0 to 7 directly, so the list assigned in the editor must hold at
		// least eight entries.
		GameDataGridItemList[0].txtTitle.text = "首杀率";
		GameDataGridItemList[1].txtTitle.text = "首塔率";
		GameDataGridItemList[2].txtTitle.text = "首龙率";
		GameDataGridItemList[3].txtTitle.text = "首巴龙率";
		GameDataGridItemList[4].txtTitle.text = "首预视者率";
		GameDataGridItemList[5].txtTitle.text = "20分钟塔数差";
		GameDataGridItemList[6].txtTitle.text = "20分钟龙数差";
		GameDataGridItemList[7].txtTitle.text = "25分钟经济差";
		// Each value uses default float formatting followed by a full-width percent sign, so 52.5
		// becomes 52.5％.
		GameDataGridItemList[0].txtRate.text = data.firstBlood.ToString() + "％";
		GameDataGridItemList[1].txtRate.text = data.firstTurrent.ToString() + "％";
		GameDataGridItemList[2].txtRate.text = data.firstDragon.ToString() + "％";
		GameDataGridItemList[3].txtRate.text = data.firstBaron.ToString() + "％";
		GameDataGridItemList[4].txtRate.text = data.firstHerald.ToString() + "％";
		GameDataGridItemList[5].txtRate.text = data.towerDiff.ToString() + "％";
		GameDataGridItemList[6].txtRate.text = data.dragonDiff.ToString() + "％";
		GameDataGridItemList[7].txtRate.text = data.goldDiff.ToString() + "％";
		for (int i = 0; i < GameDataGridItemList.Count; i++)
		{
			// Even-indexed rows get a clear background, and odd rows keep their editor colour,
			// which gives alternating stripes.
			if (i % 2 == 0)
			{
				GameDataGridItemList[i].imgBg.color = Color.clear;
			}
		}
		MainSetting.s_instance.SetMenu(false);
		_Cut.OnAnimation(1, GetComponent<RectTransform>());
	}

	public void OnClose()
	{
		_Cut.OnAnimation(0, GetComponent<RectTransform>());
	}
}
