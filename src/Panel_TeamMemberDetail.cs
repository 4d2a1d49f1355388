/*
 * Shows one player's card and the heroes that player has used. Init stores the player, fills the
 * card, clears the hero detail view and requests the hero list. The response builds HerosData
 * entries, fills the grid, slides the panel in and shows the first hero in detail. The more-info
 * section is hidden on every Init and opens from its button.
 */
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class Panel_TeamMemberDetail : MonoBehaviour
{
	public CutAnimation _Cut;

	public Button BtnBack;

	public HeroGrid heroGrid;

	public TeamMemberGridItem teamMemberItem;

	private PlayerData playerData;

	public Button btnMoreInfo;

	public GameObject moreInfo;

	public HeroDetail heroDetail;

	public Image[] imgBars;

	public List<HerosData> HerosDataList = new List<HerosData>();

	private void Start()
	{
		BtnBack.OnClickAsObservable().Subscribe(_ =>
		{
			OnClose();
		}).AddTo(gameObject);
		btnMoreInfo.OnClickAsObservable().Subscribe(_ =>
		{
			moreInfo.SetActive(true);
		}).AddTo(gameObject);
	}

	public void Init(PlayerData data)
	{
		gameObject.SetActive(true);
		moreInfo.SetActive(false);
		playerData = data;
		teamMemberItem.Setup(playerData);
		heroDetail.Clear();
		GetPlayerHero();
	}

	public void GetPlayerHero()
	{
		MainSetting.s_instance.SetLoading(true);
		// Loading is cleared in GetPlayerHeroResult, which also plays the slide-in.
		evviRixAPI.s_instance.GameGetPlayerHero(playerData.id, null, 1, GetPlayerHeroResult);
	}

	public void GetPlayerHeroResult(string result)
	{
		// The list is rebuilt on each response. Kill, death, assist, ids and usage count are cast
		// to int, and the other numeric fields stay float.
		HerosDataList = new List<HerosData>();
		JSONObject heroes = new JSONObject(result);
		foreach (JSONObject hero in heroes.list)
		{
			HerosData herosData = new HerosData();
			herosData.playerId = (int)hero.GetField("playerId").n;
			herosData.playerName = hero.GetField("playerName").str;
			herosData.heroId = (int)hero.GetField("heroId").n;
			herosData.heroName = hero.GetField("heroName").str;
			herosData.heroImageUrl = hero.GetField("heroImageUrl").str;
			herosData.usageCount = (int)hero.GetField("usageCount").n;
			herosData.winRate = (float)hero.GetField("winRate").n;
			herosData.kda = (float)hero.GetField("kda").n;
			herosData.kill = (int)hero.GetField("kill").n;
			herosData.death = (int)hero.GetField("death").n;
			herosData.assist = (int)hero.GetField("assist").n;
			herosData.cs15Min = (float)hero.GetField("cs15Min").n;
			herosData.carry = (float)hero.GetField("carry").n;
			herosData.troll = (float)hero.GetField("troll").n;
			herosData.feed = (float)hero.GetField("feed").n;
			HerosDataList.Add(herosData);
		}
		heroGrid.Setup(HerosDataList);
		MainSetting.s_instance.SetLoading(false);
		MainSetting.s_instance.SetMenu(false);
		_Cut.OnAnimation(1, GetComponent<RectTransform>());
		// The first hero is shown in the detail view; with no heroes the card stays cleared.
		if (HerosDataList.Count > 0)
		{
			heroDetail.Setup(HerosDataList[0], null);
		}
	}

	public void OnClose()
	{
		_Cut.OnAnimation(0, GetComponent<RectTransform>());
	}

	public void SetBars()
	{
		foreach (Image image in imgBars)
		{
			image.transform.localScale = Vector3.one;
			// Each bar is reset to unit scale and then tweened over one second to a Y scale
			// between 6 and 24, a random 2..8 times 3; for example, 4 gives 12.
			float endValue = Random.Range(2f, 8f) * 3f;
			image.transform.DOScaleY(endValue, 1f);
		}
	}
}
