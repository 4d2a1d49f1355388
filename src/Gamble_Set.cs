/*
 * Shows a betting panel for one bet item. Init checks whether the first round can still take bets,
 * then fetches the user's coin balance and the list of choices from the server. The choices reply
 * builds one selectable row per team or player choice, followed by a step separator. Selecting a
 * choice rebuilds the coin-amount rows for that choice. SendBet posts the chosen round, the
 * one-based choice number and the chosen coin amount, and the success dialog closes this panel
 * and, if it is open, the more-bets panel.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.EventSystems;
using System;

public class Gamble_Set : MonoBehaviour
{
	public TopSetting topSet;
    public CutAnimation _Cut;

	public Text txtCoin;
	public Button btnSubmit;
	public Button btnCancel;
	//==============================
	public GameObject betStep2;
	public GameObject betStepItem;
	public List<Gamble_Check> betTeamList;
	public GameObject betTeamItem;
	public List<Gamble_Check> betCoinsList;
	public GameObject betCoinsItem;

	public RectTransform Container;

	public BetData betData;
	public BetChoices betChoices;
	/// <summary>
	/// One-based number of the chosen row, as sent to the server; SelectTeam stores ind + 1, so the
	/// first row gives 1.
	/// </summary>
	public int recordTeam;
	/// <summary>
	/// Zero-based index into betChoices.coins of the chosen amount.
	/// </summary>
	public int recordCoin;
	/// <summary>
	/// Set by Init; when true, SendBet takes the round from the more-bets panel instead of the
	/// first round.
	/// </summary>
	bool isRoundBet = false;

	private void Start ()
	{
		topSet.btnBack
			.OnClickAsObservable()
			.Subscribe( _ => OnClose() )
			.AddTo( topSet.btnBack.gameObject );

		btnCancel
			.OnClickAsObservable()
			.Subscribe( _ => OnClose() )
			.AddTo( btnCancel.gameObject );

		btnSubmit
			.OnClickAsObservable()
			.Subscribe( _ => SendBet() )
			.AddTo( btnSubmit.gameObject );
	}

	public void Init(BetData bet , bool roundBet = false)
	{
		// Only the first round's canBet is checked; when it is false, a dialog is shown, loading
		// is switched off and the panel stays hidden.
		if( bet.betRound[0].canBet == false )
		{
			DialogWindow.Instance.SubmitWindow("下注金额已为最高限额，\n无法继续加注", ()=> {} );
			MainSetting.s_instance.SetLoading(false);
			return;	
		}

		this.gameObject.SetActive( true );

		topSet.TopSet( bet.title , true );

		isRoundBet = roundBet;

		betData = bet;

		// Both requests are started here; the panel slides in from the user data reply, while the
		// choices reply builds the rows.
		GetUserData();
		GetCoinChoice();
	}

	public void GetCoinChoice()
	{
		MainSetting.s_instance.SetLoading( true );

		// Choices are always requested for the first round, even in round-bet mode.
		evviRixAPI.s_instance.BetGetChoice( betData.special, betData.betRound[0].id, true, GetCoinChoiceResult);
	}

	public void GetCoinChoiceResult( JSONObject result )
	{
		betChoices = DataCenter.s_instance.PraseBetChoices(result.GetField("data"));

		// Old choice rows are destroyed first, so a second Init does not stack rows.
		if(betTeamList != null)
		{
			foreach (Gamble_Check temp in betTeamList)
			{
				Destroy( temp.gameObject ); 
			}
			betTeamList.Clear();
			betTeamList = new List<Gamble_Check>();
		}

		int i = 0;
		foreach (BetChoiceData data in betChoices.choices) 
		{
			GameObject temp = Instantiate (betTeamItem);
			temp.transform.SetParent (Container, false);
			Gamble_Check script = temp.GetComponent<Gamble_Check> ();
			script.index = i;
			script.btnCheck
				.OnClickAsObservable()
				.Subscribe( _ => SelectTeam( script.index ))
				.AddTo( script.gameObject );

			// Rows alternate between the two background colours by index parity: 0 takes
			// BgColor[0], 1 takes BgColor[1], 2 takes BgColor[0] again.
			script.imgBg.color = script.BgColor[i%2];

			string urlHead = betChoices.teamUrl;

			// Team images are preferred; when teamUrl is empty, the image prefix falls back to
			// playerUrl.
			if(string.IsNullOrEmpty(urlHead))
			{
				urlHead = betChoices.playerUrl;
			}

			script.Init(0 , 0, data.rate , data.title , urlHead + data.url);

			betTeamList.Add (script);

			i++;
		}

		// The separator is recreated after the choice rows, so it sits below them in Container.
		if (betStep2 != null) {
			Destroy (betStep2);
		}

		betStep2 = Instantiate (betStepItem);
		betStep2.transform.SetParent (Container, false);

		MainSetting.s_instance.SetLoading( false );

		// Selecting the first choice also builds its coin rows.
		SelectTeam(0);
	}

	public void SendBet()
	{
		MainSetting.s_instance.SetLoading(true);
		int betItemRoundId = betData.betRound[0].id;

		if(isRoundBet)
		{
			// The round picked in the more-bets panel (recordRound is one-based) is the one bet on.
			betItemRoundId = betData.betRound[Panel_Game.s_instance.gameDetail.gambleMore.recordRound - 1].id;
		}

		// recordTeam is already one-based, and the amount is looked up in the coin list by
		// recordCoin.
		evviRixAPI.s_instance.BetSetNormal(betItemRoundId , recordTeam , betChoices.coins[recordCoin].coins , SendBetResult );
	}

	public void SendBetResult( JSONObject result )
	{
		// Loading is switched off right after this dialog opens; closing happens only when the
		// dialog's action runs.
		DialogWindow.Instance.SubmitWindow("下注成功" , ()=> 
		{
			OnClose(); 
			if(Panel_Game.s_instance.gameDetail.gambleMore.gameObject.activeSelf)
			{
				Panel_Game.s_instance.gameDetail.gambleMore.OnClose();
			}
		});

		MainSetting.s_instance.SetLoading(false);
	}

	public void SetBetCoins( int selected )
	{
		if(betCoinsList != null)
		{
			foreach (Gamble_Check temp in betCoinsList)
			{
				Destroy( temp.gameObject ); 
			}
			betCoinsList.Clear();
			betCoinsList = new List<Gamble_Check>();
		}


		int i = 0;
		foreach (BetCoinData data in betChoices.coins) 
		{
			GameObject temp = Instantiate (betCoinsItem);
			temp.transform.SetParent (Container, false);
			Gamble_Check script = temp.GetComponent<Gamble_Check> ();
			script.index = i;
			script.btnCheck
				.OnClickAsObservable()
				.Subscribe( _ => SelectCoin( script.index ))
				.AddTo( script.btnCheck );

			script.imgBg.color = script.BgColor[i%2];

			// Each amount row shows its coins and the winnings for that amount under the chosen
			// row; selected is the zero-based choice index, so choice row 2 reads canWin[2].
			script.Init(data.coins , data.canWin[selected] , 0, string.Empty, string.Empty );

			script.txtLimit.text = string.Empty;
			// The first row is labelled as the minimum and the last as the maximum; with a single
			// amount, the maximum label overwrites the minimum.
			if(i == 0)
			{
				script.txtLimit.text = "最低限额";
			}

			if(i == betChoices.coins.Count-1)
			{
				script.txtLimit.text = "最高限额";
			}

			betCoinsList.Add (script);

			i++;
		}

		// Whenever the amount rows are rebuilt, the selection returns to the first, lowest amount.
		SelectCoin(0);
	}

	public void SelectTeam(int ind)
	{
		// If the clicked row is already selected, the loop returns at that row, so the amount rows
		// and the chosen amount stay as they are.
		recordTeam = ind + 1;
		foreach (Gamble_Check temp in betTeamList) 
		{
			if(temp.index == ind)
			{
				if(temp.selected)
					return;

				temp.SetSelect(true);
			}
			else
			{
				temp.SetSelect(false);
			}
		}

		SetBetCoins(ind);
	}

	public void SelectCoin(int ind)
	{
		// Only the row whose index matches is marked; every other amount row is unmarked.
		recordCoin = ind;
		foreach (Gamble_Check temp in betCoinsList) 
		{
			if(temp.index == ind)
			{
				temp.SetSelect(true);
			}
			else
			{
				temp.SetSelect(false);
			}
		}
	}

	public void GetUserData()
	{
		MainSetting.s_instance.SetLoading(true);
		string token = DataCenter.s_instance.currectUser.userToken;
		evviRixAPI.s_instance.GetUser (token, GetUserDataResult);
	}

	public void GetUserDataResult(JSONObject result)
	{
		DataCenter.s_instance.GetUserDataResult (result);
		// The balance is read after DataCenter has stored the reply.
		txtCoin.text = DataCenter.s_instance.currectUser.coin.ToString();
		MainSetting.s_instance.SetMenu (false);

		// Argument 1 is used here once the user data is in, and 0 is used in OnClose.
		_Cut.OnAnimation(1, GetComponent<RectTransform>());
	}

	public void OnClose()
	{
		_Cut.OnAnimation(0, GetComponent<RectTransform>());
	}
}
