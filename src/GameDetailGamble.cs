/*
 * Lists the bet items for the current match. Init destroys the old rows and requests the items.
 * The reply parses them into GameBetData and builds one GambleGameItem per item, each given its
 * index. The more-bets button opens the more-bets panel with a type number taken from GameBetData.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UniRx;

public class GameDetailGamble : MonoBehaviour
{
	public List<GambleGameItem> gameItemList;
	public GameObject betItemPrefab;
	public RectTransform Container;

	public Button btnMoreGamble;

	public List<BetData> GameBetData;

	private void Start ()
	{
		btnMoreGamble
			.OnClickAsObservable()
			.Subscribe( _ => {
				// The more-bets type is 3 by default and becomes 5 when there is a second item
				// and its betTypeNr is 8.
				int typeNr = 3;
				if(GameBetData.Count > 1 && GameBetData[1].betTypeNr == 8)
				{
					typeNr = 5;
				}
				Panel_Game.s_instance.gameDetail.gambleMore.Init(typeNr);
			})
			.AddTo( gameObject );	
	}

	public void Init(TeamMatchData data)
	{
		gameObject.SetActive( true );

		if(gameItemList != null)
		{
			foreach (GambleGameItem temp in gameItemList)
			{
				Destroy( temp.gameObject ); 
			}
			gameItemList.Clear();
			gameItemList = new List<GambleGameItem>();
		}

		GetBetData();
	}

	public void GetBetData()
	{
		MainSetting.s_instance.SetLoading (true);
		evviRixAPI.s_instance.BetGetItems (Panel_Game.s_instance.gameDetail.nowTeamMatch.fennoliaId, 1 , false, false , GetBetDataResult);
	}

	public void GetBetDataResult(JSONObject result)
	{
		JSONObject jsonData = result.GetField("data");
		// The old data is cleared first, so when the count is 0, GameBetData stays empty and no
		// rows are built.
		if(GameBetData != null)
		{
			GameBetData.Clear();
		}

		// Any nonzero betItemsCount parses betItems into a new list.
		if((int)jsonData.GetField("betItemsCount").n != 0)
		{
			GameBetData = DataCenter.s_instance.PraseBetData (jsonData.GetField("betItems"));
			int i = 0;
			foreach (BetData data in GameBetData) 
			{
				GameObject temp = Instantiate (betItemPrefab);
				temp.transform.SetParent (Container, false);
				GambleGameItem script = temp.GetComponent<GambleGameItem> ();
				script.index = i;
				script.Setup(data);
				gameItemList.Add (script);
				i++;
			}
		}

		MainSetting.s_instance.SetLoading (false);
	}
}
