/*
 * Turns JSONObject replies into plain data classes. Some results are stored on the single
 * DataCenter reached through s_instance: news pages, comments, tickers, orders, rewards and the
 * current user. Others are returned to the caller: bets, ranks, team matches and videos. Several
 * result handlers then tell a scene panel through its static instance that loading has ended,
 * choosing the panel by the active scene's name. News and order page counters go up each time a
 * page is stored, and Clear resets the news and team-match paging. GetUserDataResult writes into
 * currectUser, so InitUserData or UserClear must have created it first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DataCenter : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. If more than one DataCenter wakes, the last one to run Awake is the one every
	/// caller reaches.
	/// </summary>
	public static DataCenter s_instance;

	public static string BuildVersion = string.Empty;

    public LoginType _logintype;
    public AppManager AppConfig;

    //--------------------News---------------------//
    public int NewsListNowPage = 1;
    /// <summary>
    /// Overwritten from "totalPages" by each news page reply and reset to 0 by NewsListClear. It
    /// pairs with NewsListNowPage, which starts at 1 and goes up once per stored page.
    /// </summary>
    public int NewsListTotalpage;
    /// <summary>
    /// Collects news across pages, with at most one entry per id once the first page is in.
    /// Refresh, subscription and like handlers update its entries in place, and NewsListClear swaps
    /// in a new list.
    /// </summary>
    public List<NewsData> NewsDataList = new List<NewsData>();
	/// <summary>
	/// Holds the page being parsed. GetNewsListResult recreates it at the start and clears it at
	/// the end, so it is empty between calls.
	/// </summary>
	public List<NewsData> DuplicateLoad = new List<NewsData>();
	/// <summary>
	/// Replaced wholesale by every comment reply, and holds only comments whose message text is
	/// non-empty.
	/// </summary>
	public List<NewsMsgData> NewsMsgDataList = new List<NewsMsgData>();
	public List<NewsTickerData> NewsTickerDataList = new List<NewsTickerData>();
	//---------------------------------------------//

	//-------------------Order------------------//
    public int OrderListNowPage = 1;
    public int OrderListTotalpage;
    /// <summary>
    /// Replaced by each order reply, so it holds only the latest page, unlike NewsDataList, which
    /// accumulates.
    /// </summary>
    public List<OrderData> OrderDataList = new List<OrderData>();
    //-------------------------------------------------//

    //-------------------Reward------------------//
    public List<RewardData> RewardDataList = new List<RewardData>();
    //-------------------------------------------------//

    //--------------TeamMatch-------------------//
    public int endNowPage = 1;
    /// <summary>
    /// TeamMatchClear resets this and endNowPage to 0 and 1. Nothing else in this file changes
    /// them.
    /// </summary>
    public int endTotalPages;
	//---------------------------------------------//

	//---------------------Login-------------------//
	public UserData currectUser;
    //---------------------------------------------//

    private void Awake()
    {
        s_instance = this;

        // Resets news paging and the team-match page counters. The other lists and currectUser
        // keep their field initialisers.
        Clear();
    }

    /// <summary>
    /// Does not touch orders, rewards, tickers, comments or the user; UserClear handles the user.
    /// </summary>
    public void Clear()
    {
        NewsListClear();
        TeamMatchClear();
    }

    //------------------Bet------------------//
    public BetChoices PraseBetChoices(JSONObject data)
    {
        // Each scalar key must be present, or GetField returns null and reading its value throws.
        // Numbers are truncated by the int cast, so a coinsSet of 12.7 becomes 12. "choices" and
        // "coinChoices" may be absent, and then those lists are null rather than empty.
        BetChoices betChoices = new BetChoices
        {
            canBet = data.GetField("canBet").b,
            coinsSet = (int)data.GetField("coinsSet").n,
            choiceSet = (int)data.GetField("choiceSet").n,
            teamUrl = data.GetField("teamLogoBaseUrl").str,
            playerUrl = data.GetField("playerHeadBaseUrl").str,
            choicesCount = (int)data.GetField("choicesCount").n,
            choices = PraseChoicesData(data.GetField("choices")),
            coins = PraseBetCoins(data.GetField("coinChoices"))
        };

        return betChoices;
    }

    /// <summary>
    /// Returns null, not an empty list, when the key was absent. Otherwise it keeps the reply's
    /// order, one BetChoiceData per element.
    /// </summary>
    public List<BetChoiceData> PraseChoicesData(JSONObject data)
    {
        if (data == null)
        {
            return null;
        }

        List<BetChoiceData> choicesList = new List<BetChoiceData>();
        foreach (JSONObject item in data.list)
        {
            BetChoiceData choices = new BetChoiceData();
            // The "title" key itself must exist. Only a null or empty text value is replaced by
            // the placeholder, so every parsed choice has a non-empty title.
            if (string.IsNullOrEmpty(item.GetField("title").str))
            {
                choices.title = "TeamName";
            }
            else
            {
                choices.title = item.GetField("title").str;
            }

            choices.choiceType = (int)item.GetField("choiceType").n;
            choices.value = (int)item.GetField("value").n;
            // The rate keeps its fraction through the float cast, while choiceType and value are
            // truncated to int.
            choices.rate = (float)item.GetField("rate").n;
            choices.url = item.GetField("url").str;
            choicesList.Add(choices);
        }
        return choicesList;
    }

    /// <summary>
    /// "coins" and "canWin" are optional per item. Without them, coins stays 0 and canWin stays
    /// null. For example, {coins: 100, canWin: [150, 200]} gives coins 100 and canWin [150, 200] in
    /// that order.
    /// </summary>
    public List<BetCoinData> PraseBetCoins(JSONObject coins)
    {
        if (coins == null)
        {
            return null;
        }

        List<BetCoinData> moneyList = new List<BetCoinData>();
        foreach (JSONObject item in coins.list)
        {
            BetCoinData moneys = new BetCoinData();

            if (item.GetField("coins") != null)
            {
                moneys.coins = (int)item.GetField("coins").n;
            }

            if (item.GetField("canWin") != null)
            {
                JSONObject canWins = item.GetField("canWin");
                moneys.canWin = new List<int>();
                // Each canWin element is truncated to int, in the reply's order.
                for (int i = 0; i < canWins.list.Count; i++)
                {
                    moneys.canWin.Add((int)canWins[i].n);
                }
            }

            moneyList.Add(moneys);
        }
        return moneyList;
    }

    /// <summary>
    /// The data argument must be a non-null array. "rounds" is optional and yields a null betRound,
    /// while the five fields read before it are required.
    /// </summary>
    public List<BetData> PraseBetData(JSONObject data)
    {
        List<BetData> betDataList = new List<BetData>();
        foreach (JSONObject item in data.list)
        {
            BetData betData = new BetData();
            betData.special = item.GetField("special").b;
            betData.betTypeNr = (int)item.GetField("betTypeNr").n;
            betData.title = item.GetField("title").str;
            betData.description = item.GetField("description").str;
            betData.choiceType = (int)item.GetField("choiceType").n;

            JSONObject rounds = item.GetField("rounds");
            betData.betRound = PraseBetRounds(rounds);
            betDataList.Add(betData);
        }
        return betDataList;
    }

    /// <summary>
    /// Returns null when "rounds" is absent. Within each round, round, id, coinsSet and choiceSet
    /// default to 0 when missing, but canBet is read unconditionally.
    /// </summary>
    public List<BetItemRound> PraseBetRounds(JSONObject rounds)
    {
        if (rounds == null)
        {
            return null;
        }

        List<BetItemRound> roundsList = new List<BetItemRound>();
        for (int i = 0; i < rounds.list.Count; i++)
        {
            BetItemRound round = new BetItemRound();
            if (rounds[i].GetField("round") != null)
            {
                round.round = (int)rounds[i].GetField("round").n;
            }

            if (rounds[i].GetField("id") != null)
            {
                round.id = (int)rounds[i].GetField("id").n;
            }

            // Unlike its neighbours, "canBet" is required, so a round without it throws.
            round.canBet = rounds[i].GetField("canBet").b;

            if (rounds[i].GetField("coinsSet") != null)
            {
                round.coinsSet = (int)rounds[i].GetField("coinsSet").n;
            }

            if (rounds[i].GetField("choiceSet") != null)
            {
                round.choiceSet = (int)rounds[i].GetField("choiceSet").n;
            }

            roundsList.Add(round);
        }

        return roundsList;
    }

    /// <summary>
    /// Every key read here is required. Two fields are renamed on the way: "choiceImage" fills
    /// imageUrl, and the two timestamps are turned into display strings. specialBetItemId is not
    /// read from the reply.
    /// </summary>
    public List<BetListData> PraseBetListData(JSONObject data)
    {
        List<BetListData> betListDataList = new List<BetListData>();
        foreach (JSONObject item in data.list)
        {
            BetListData betListData = new BetListData();
            betListData.special = item.GetField("special").b;
            betListData.fennoliaId = item.GetField("fennoliaId").str;
            betListData.betTypeNr = (int)item.GetField("betTypeNr").n;
            betListData.round = (int)item.GetField("round").n;
            betListData.betItemDefId = (int)item.GetField("betItemDefId").n;
            // Convert.ToDateTime parses with the current culture. ToLocalTime then treats a time
            // with no zone as UTC, while a time carrying a zone is already local and stays as it
            // is.
            DateTime eventTime = Convert.ToDateTime(item.GetField("eventTime").str).ToLocalTime();
            betListData.eventTime = eventTime.ToString("yyyy/MM/dd");
            betListData.betItemTitle = item.GetField("betItemTitle").str;
            DateTime betTime = Convert.ToDateTime(item.GetField("betTime").str).ToLocalTime();
            // Uses a 24-hour clock. In .NET the "/" in these patterns is replaced by the current
            // culture's date separator.
            betListData.betTime = betTime.ToString("yyyy/MM/dd - HH:mm");
            betListData.choice = (int)item.GetField("choice").n;
            betListData.ChoiceText = item.GetField("ChoiceText").str;
            betListData.betRate = (float)item.GetField("betRate").n;
            betListData.coins = (int)item.GetField("coins").n;
            betListData.coinsCanBet = (int)item.GetField("coinsCanBet").n;
            betListData.coinsCanWin = (int)item.GetField("coinsCanWin").n;
            betListData.status = (int)item.GetField("status").n;
            betListData.canBet = item.GetField("canBet").b;
            betListData.won = item.GetField("won").b;
            betListData.coinsWon = (int)item.GetField("coinsWon").n;
            betListData.resultChoice = item.GetField("resultChoice").str;
            betListData.resultChoiceText = item.GetField("resultChoiceText").str;
            betListData.imageUrl = item.GetField("choiceImage").str;
            betListDataList.Add(betListData);
        }
        return betListDataList;
    }
    //------------------------------------------//

    //------------------News------------------//
    public void GetNewsListResult(JSONObject result)
    {
        DuplicateLoad = new List<NewsData>();
        // "data" must be an array and "totalPages" must exist. The total is overwritten on every
        // page, not accumulated.
        NewsListTotalpage = (int)result.GetField("totalPages").n;
		JSONObject fields = result.GetField("data");
        foreach (JSONObject item in fields.list)
        {
            NewsData newsData = new NewsData();
            newsData.id = (int)item.GetField("id").n;
            newsData.title = item.GetField("title").str;
            // "content" and "messagesCount" are optional and keep their defaults (null and 0). The
            // other keys in this loop are required.
            if (item.GetField("content") != null)
            {
                newsData.content = item.GetField("content").str;
            }

            newsData.imageUrl = item.GetField("imageUrl").str;
            newsData.category = item.GetField("category").str;
            newsData.region = item.GetField("region").str;
            newsData.likesCount = (int)item.GetField("likesCount").n;
            if (item.GetField("messagesCount") != null)
            {
                newsData.messagesCount = (int)item.GetField("messagesCount").n;
            }

            newsData.sharesCount = (int)item.GetField("sharesCount").n;
            // Only the date part survives formatting, so the time of day is dropped after
            // conversion to local time.
            DateTime newsDate = Convert.ToDateTime(item.GetField("newsDate").str).ToLocalTime();
            newsData.newsDate = newsDate.ToString("yyyy/MM/dd");
            newsData.subscription = item.GetField("onSubscription").b;
            newsData.userLike = item.GetField("userLike").b;
            DuplicateLoad.Add(newsData);
        }

        // Increments even when the page was empty or held only ids already listed.
        NewsListNowPage++;
        // On an empty list every parsed item is appended as is. Otherwise an item is added only if
        // no entry with its id exists yet, checked against the list as it grows during this loop.
        if (NewsDataList.Count <= 0)
	    {
			foreach(NewsData item in DuplicateLoad)
			{
				NewsDataList.Add(item);
			}
	    }
		else
		{
			foreach(NewsData item in DuplicateLoad)
			{
				if (!NewsDataList.Exists(news => news.id == item.id))
				{
					NewsDataList.Add(item);
				}
			}
		}

		DuplicateLoad.Clear();
		// Runs after the merge and after the scratch list is cleared. Panel_NewsList.s_instance
		// must be set.
		Panel_NewsList.s_instance.EndLoading();
    }

    /// <summary>
    /// A new list instance is created instead of clearing the old one, so any reference already
    /// taken to the old list keeps its items.
    /// </summary>
    public void NewsListClear()
    {
        NewsListTotalpage = 0;
        NewsListNowPage = 1;
        NewsDataList = new List<NewsData>();
    }

    /// <summary>
    /// Builds a standalone NewsData without touching NewsDataList. Unlike list parsing, category
    /// and region come from "categoryName" and "regionName", and "messagesCount" is required here.
    /// </summary>
    public NewsData NewsDetailPraseData(JSONObject result)
    {
        JSONObject fields = result;

        NewsData newsData = new NewsData();
        newsData.id = (int)fields.GetField("id").n;
        newsData.title = fields.GetField("title").str;
        if (fields.GetField("content") != null)
        {
            newsData.content = fields.GetField("content").str;
        }

        newsData.imageUrl = fields.GetField("imageUrl").str;
        newsData.category = fields.GetField("categoryName").str;
        newsData.region = fields.GetField("regionName").str;
        newsData.likesCount = (int)fields.GetField("likesCount").n;
        newsData.messagesCount = (int)fields.GetField("messagesCount").n;
        newsData.sharesCount = (int)fields.GetField("sharesCount").n;
        DateTime newsDate = Convert.ToDateTime(fields.GetField("newsDate").str).ToLocalTime();
        newsData.newsDate = newsDate.ToString("yyyy/MM/dd");
        newsData.subscription = fields.GetField("onSubscription").b;
        newsData.userLike = fields.GetField("userLike").b;

        return newsData;
    }

    /// <summary>
    /// Passes NewRefreshDataResult as the callback, so the reply for this id is parsed and swapped
    /// into the stored list there.
    /// </summary>
    public void NewsRefreshData(int newsId)
    {
		evviRixAPI.s_instance.NewsGetNewsDetail(newsId, false, false, NewRefreshDataResult);
    }

    /// <summary>
    /// Every entry with a matching id is replaced by a new object rather than edited, so references
    /// to the old NewsData no longer track the list. If the id is not listed, nothing changes, but
    /// the panel's EndLoading still runs.
    /// </summary>
    public void NewRefreshDataResult(JSONObject result)
    {
        NewsData newsData = NewsDetailPraseData(result);
        for (int i = 0; i < NewsDataList.Count; i++)
        {
            if (NewsDataList[i].id == newsData.id)
            {
                NewsDataList[i] = newsData;
            }
        }

		Panel_NewsList.s_instance.EndLoading();
    }

    /// <summary>
    /// Flips subscription on each listed entry with this id without reading any reply. Two calls
    /// restore the starting value: false, then true, then false.
    /// </summary>
    public void NewsOnSubscriptionResult(int newsId)
    {
        foreach (NewsData item in NewsDataList)
        {
            if (item.id == newsId)
            {
                if (!item.subscription)
                {
                    item.subscription = true;
                }
                else
                {
                    item.subscription = false;
                }
            }
        }
        Panel_NewsList.s_instance.EndLoading();
    }

    /// <summary>
    /// Flips only the userLike flag; likesCount is not changed here.
    /// </summary>
    public void NewsOnLikeResult(int newsId)
    {
        foreach (NewsData item in NewsDataList)
        {
            if (item.id == newsId)
            {
                if (!item.userLike)
                {
                    item.userLike = true;
                }
                else
                {
                    item.userLike = false;
                }
            }
        }
        Panel_NewsList.s_instance.EndLoading();
    }

	/// <summary>
	/// The result must be an array of comment objects, each with every key optional. The list is
	/// rebuilt on each reply. Items whose message is missing or empty are parsed but not kept. One
	/// panel is then notified according to the active scene, and other scenes get no notification.
	/// </summary>
	public void GetNewsMsgDataResult(JSONObject result)
	{
		NewsMsgDataList = new List<NewsMsgData>();

		JSONObject fields = result;
		foreach (JSONObject item in fields.list)
		{
			NewsMsgData newsMsgData = new NewsMsgData();

			JSONObject tmpfields = new JSONObject();
			tmpfields = item.GetField("message");
			if(tmpfields != null) newsMsgData.message = tmpfields.str;
			else newsMsgData.message = string.Empty;

			tmpfields = item.GetField("id");
			// Missing ids, user ids and names keep their defaults: 0 for numbers and null for
			// strings.
			if(tmpfields != null) newsMsgData.id = (int)tmpfields.n;

			tmpfields = item.GetField("parentId");
			// When the parentId key is absent altogether, parentId stays 0, not -1. Examples: a
			// numeric 15 gives 15, the text "15" reads as 0 from n and is parsed to 15, and ""
			// gives -1. Text that is not a number makes int.Parse throw.
			if(tmpfields != null) 
			{
				// A number is read from n and a string id from its text; an empty parentId is stored
				// as -1 so top-level comments can be told apart from replies.
				if(tmpfields.n != 0) newsMsgData.parentId = (int)tmpfields.n;
				else if(string.IsNullOrEmpty(tmpfields.str)) newsMsgData.parentId = -1;
				else newsMsgData.parentId = int.Parse(tmpfields.str);
			}

			tmpfields = item.GetField("userId");
			if(tmpfields != null) newsMsgData.userId = (int)tmpfields.n;

			tmpfields = item.GetField("userName");
			if(tmpfields != null) newsMsgData.userName = tmpfields.str;

			tmpfields = item.GetField("userNickname");
			if(tmpfields != null) newsMsgData.nickName = tmpfields.str;

			tmpfields = item.GetField("userImageUrl");
			if(tmpfields != null) newsMsgData.imageUrl = tmpfields.str;

			tmpfields = item.GetField("messageDate");
			if (tmpfields != null) 
			{
				// Only the local date is kept; a missing messageDate becomes an empty string
				// rather than null.
				DateTime messageDate = Convert.ToDateTime(tmpfields.str).ToLocalTime();
				newsMsgData.messageDate = messageDate.ToString("yyyy/MM/dd");
			}
			else
			{
				newsMsgData.messageDate = string.Empty;
			}

            // Filtering happens after parsing, so a comment with no text still needs well-formed
            // parentId and messageDate values to avoid throwing.
            if (!string.IsNullOrEmpty(newsMsgData.message))
            {
                NewsMsgDataList.Add(newsMsgData);
            }
		}

        // Dispatches on the exact scene name. Each branch needs that panel's static instance and
        // its nested comment view to exist.
        UnityEngine.SceneManagement.Scene m_Scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        if (m_Scene.name == "SceneNews")
        {
            Panel_NewsList.s_instance.newsDetail.EndLoading();
        }
        else if (m_Scene.name == "SceneGame")
        {
            Panel_Game.s_instance.gameDetail.gameDetailComment.EndLoading();
        }
        else if (m_Scene.name == "SceneVideo")
        {
            Panel_Video.s_instance.panelWebView.videoComment.EndLoading();
        }
    }

	/// <summary>
	/// Rebuilds the ticker list from an array in the reply's order, without sorting by the "order"
	/// field. Title and date default to empty strings, numbers to 0, and image links to null.
	/// </summary>
	public void SaveNewsTickerDataResult(JSONObject _data)
	{
		NewsTickerDataList = new List<NewsTickerData>();

		for (int i = 0; i < _data.list.Count; i++)
		{
			NewsTickerData newsTicketData = new NewsTickerData();

			JSONObject item = _data[i].GetField("title");
			if(item != null) newsTicketData.title = item.str;
			else newsTicketData.title = string.Empty;

			item = _data[i].GetField("dateUpdate");
			if(item != null) 
			{
				DateTime date = Convert.ToDateTime(item.str).ToLocalTime();
				newsTicketData.dateUpdate = date.ToString("yyyy/MM/dd");
			}
			else newsTicketData.dateUpdate = string.Empty;

			item = _data[i].GetField("newsId");
			if(item != null) newsTicketData.newsId = (int)item.n;

			item = _data[i].GetField("order");
			if(item != null) newsTicketData.order = (int)item.n;

			item = _data[i].GetField("bannerImageUrl");
			if(item != null) newsTicketData.bannerImageUrl = item.str;

			item = _data[i].GetField("newsImageUrl");
			if(item != null) newsTicketData.newsImageUrl = item.str;

			NewsTickerDataList.Add(newsTicketData);
		}
	}
    //-------------------------------------------------//

    //------------------Order------------------//
    public void SaveOrderdDataResult(JSONObject result)
    {
        OrderDataList = new List<OrderData>();
        JSONObject fields = result.GetField("data");
        for (int i = 0; i < fields.list.Count; i++)
        {
            OrderData order = new OrderData();
            order.Id = (int)fields[i].GetField("id").n;
            order.name = fields[i].GetField("name").str;
            order.description = fields[i].GetField("description").str;
            order.imageUrl = fields[i].GetField("imageUrl").str;
            order.coin = (int)fields[i].GetField("coins").n;
            order.status = (int)fields[i].GetField("status").n;

            OrderDataList.Add(order);
        }
        OrderListNowPage++;
    }
    //-------------------------------------------------//

    //-------------------Rank------------------//
    public List<RankData> PraseRankDataResult(JSONObject _data)
    {
        List<RankData> rankDatas = new List<RankData>();

        for (int i = 0; i < _data.list.Count; i++)
        {
            RankData rankData = new RankData();
            rankData.rankNr = (int)_data[i].GetField("rankNr").n;
            rankData.rankText = _data[i].GetField("rankText").str;
            rankData.level = (int)_data[i].GetField("level").n;
            rankData.unlocked = _data[i].GetField("unlocked").b;
            rankDatas.Add(rankData);
        }

        return rankDatas;
    }
    //-------------------------------------------------//

    //------------------Reward------------------//
    public void SaveRewardDataResult(JSONObject _data)
    {
        RewardDataList = new List<RewardData>();
        for (int i = 0; i < _data.list.Count; i++)
        {
            RewardData reward = new RewardData();
            reward.Id = (int)_data[i].GetField("Id").n;
            reward.missionType = (int)_data[i].GetField("missionType").n;
            reward.name = _data[i].GetField("name").str;
            reward.limitStartTime = _data[i].GetField("limitStartTime").str;
            reward.limitEndTime = _data[i].GetField("limitEndTime").str;
            reward.amountGoal = (int)_data[i].GetField("amountGoal").n;
            reward.amountReached = (int)_data[i].GetField("amountReached").n;
            reward.coin = (int)_data[i].GetField("coin").n;
            reward.exp = (int)_data[i].GetField("exp").n;
            reward.state = (int)_data[i].GetField("state").n;
            reward.assignmentState = (int)_data[i].GetField("assignmentState").n;
            reward.description = _data[i].GetField("description").str;
            RewardDataList.Add(reward);
        }
    }
    //-------------------------------------------------//

    //--------------TeamMatch-------------------//
    public List<TeamMatchData> ParseTeamMatchesResult(JSONObject result, APIType type)
    {
        List<TeamMatchData> items = new List<TeamMatchData>();

        JSONObject fields = result;
        foreach (JSONObject item in fields.list)
        {
            TeamMatchData teamMatchData = new TeamMatchData();
            if (item.GetField("startDate") == null)
            {
                return null;
            }

            // id, fennoliaId and onSubscription are read only for the all-matches reply; for other
            // reply types they keep their defaults (0, null, false).
            if (type == APIType.GAME_GET_ALL_MATCH)
            {
                teamMatchData.id = (int)item.GetField("id").n;
                teamMatchData.fennoliaId = item.GetField("fennoliaId").str;
                teamMatchData.onSubscription = item.GetField("onSubscription").b;
            }
            teamMatchData.status = (int)item.GetField("status").n;

            teamMatchData.direction = (int)item.GetField("direction").n;
            // Stored as a local DateTime value rather than a formatted string, so callers format
            // it themselves.
            teamMatchData.startDate = DateTime.Parse(item.GetField("startDate").str).ToLocalTime();
			teamMatchData.teamId = (int)item.GetField("teamId").n;
			teamMatchData.teamName = item.GetField("teamName").str;
			teamMatchData.teamLogoUrl = item.GetField("teamLogoUrl").str;
			teamMatchData.opTeamId = (int)item.GetField("opponentTeamId").n;
			teamMatchData.opTeamName = item.GetField("opponentTeamName").str;
			teamMatchData.opTeamLogoUrl = item.GetField("opponentTeamLogoUrl").str;
			teamMatchData.leagueName = item.GetField("leagueName").str;
			teamMatchData.leagueLogoUrl = item.GetField("leagueLogoUrl").str;
            teamMatchData.predictAvsB = item.GetField("predictAvsB").str;
            teamMatchData.matchResult = item.GetField("matchResult").str;

            // Round, result and statistics fields are read only when status is 1.
            if (teamMatchData.status == 1)
            {
                teamMatchData.gameRound = (int)item.GetField("gameRound").n;

                // won is copied when direction is 1 and inverted otherwise. For example, direction
                // 0 with a reply won of true gives won false.
                if (teamMatchData.direction == 1)
                {
                    teamMatchData.won = item.GetField("won").b;
                }
                else
                {
                    teamMatchData.won = !item.GetField("won").b;
                }

                // The statistics below are read only when both the reply type is the team-match
                // one and status is 1, and then all of them are required.
                if (type == APIType.GAME_GET_TEAM_MATCH)
                {
                    teamMatchData.teamCode = item.GetField("teamCode").str;
                    teamMatchData.opTeamCode = item.GetField("opponentTeamCode").str;
                    teamMatchData.leagueCode = item.GetField("leagueCode").str;
                    teamMatchData.firstBlood = item.GetField("fb").b;
                    teamMatchData.firstTurrent = item.GetField("ft").b;
                    teamMatchData.firstDragon = item.GetField("fd").b;
                    teamMatchData.firstHerald = item.GetField("fh").b;
                    // Reply keys are renamed: "towerDiffAt20", "tower20", "dragonsAt20" and
                    // "goldDiffAt25" fill towerDiff, towerKnown, dragonDiff and goldDiff.
                    teamMatchData.towerDiff = (float)item.GetField("towerDiffAt20").n;
                    teamMatchData.towerKnown = (float)item.GetField("tower20").n;
                    teamMatchData.dragonDiff = (float)item.GetField("dragonsAt20").n;
                    teamMatchData.goldDiff = (float)item.GetField("goldDiffAt25").n;
                }
            }

            // canBet and hasBets are required for every item, whatever its status or the reply
            // type.
            teamMatchData.canBet = item.GetField("canBet").b;
            teamMatchData.hasBets = item.GetField("hasBets").b;
            items.Add(teamMatchData);
        }

        return items;
    }

    /// <summary>
    /// Only resets the page counters; parsed matches are never stored on this object.
    /// </summary>
    public void TeamMatchClear()
    {
        endTotalPages = 0;
        endNowPage = 1;
    }

    /// <summary>
    /// Asks the matching game list to refresh the subscription for this match. MyList refreshes all
    /// three lists, and any other type does nothing. Panel_Game.s_instance must be set.
    /// </summary>
    public void TeamOnSubscriptionResult(string fennoliaId, TeamItemType type)
    {
        if (type == TeamItemType.UpcomeList)
        {
            Panel_Game.s_instance.gameWatch._Filler.RefreshSubscription(fennoliaId);
        }
        else if (type == TeamItemType.EndList)
        {
            Panel_Game.s_instance.gameResult._Filler.RefreshSubscription(fennoliaId);
        }
        else if (type == TeamItemType.MyList)
        {
            Panel_Game.s_instance.myGame._Filler.RefreshSubscription(fennoliaId);
            Panel_Game.s_instance.gameResult._Filler.RefreshSubscription(fennoliaId);
            Panel_Game.s_instance.gameWatch._Filler.RefreshSubscription(fennoliaId);
        }
    }
    //-------------------------------------------------//

    //------------------Member------------------//
    public void InitUserData(UserData data)
    {
		// Copies field by field into a fresh object, so later writes to currectUser do not change
		// the caller's UserData. userId, rankexp, rankexpn and rankNr are not copied and stay 0
		// until GetUserDataResult sets userId.
		currectUser = new UserData ();

		currectUser.loginType = data.loginType;
		currectUser.account = data.account;
		currectUser.userToken = data.userToken;
		currectUser.userName = data.userName;
		currectUser.nickName = data.nickName;
		currectUser.password = data.password;
		currectUser.imageUrl = data.imageUrl;
		currectUser.phone = data.phone;
		currectUser.gender = data.gender;
		currectUser.exp = data.exp;
		currectUser.coin = data.coin;
		currectUser.level = data.level;
		currectUser.country = data.country;
		currectUser.province = data.province;
		currectUser.city = data.city;
		currectUser.language = data.language;
		currectUser.privilege = data.privilege;
        currectUser.lvlexp = data.lvlexp;
        currectUser.lvlexpn = data.lvlexpn;
        currectUser.rankText = data.rankText;
    }

    /// <summary>
    /// Writes into the existing currectUser rather than replacing it. It then passes the user to
    /// the member panel or the game panel, depending on the active scene.
    /// </summary>
    public void GetUserDataResult(JSONObject data)
    {
        string checkStr = string.Empty;

        currectUser.account = data.GetField("account").str;
        currectUser.userId = (int)data.GetField("userId").n;
        currectUser.userName = data.GetField("name").str;

        // A blank nickname or image link from the reply keeps the earlier value instead of
        // clearing it, but the key must still be present.
        checkStr = data.GetField("nickname").str;
        if (!string.IsNullOrEmpty(checkStr))
        {
            currectUser.nickName = checkStr;
        }

        checkStr = data.GetField("imageUrl").str;
        if (!string.IsNullOrEmpty(checkStr))
        {
            currectUser.imageUrl = checkStr;
        }

        // These fields are overwritten unconditionally, so an empty phone or rankText from the
        // reply replaces the stored one.
        currectUser.phone = data.GetField("phone").str;
        currectUser.gender = (int)data.GetField("gender").n;
        currectUser.exp = (int)data.GetField("exp").n;
        currectUser.coin = (int)data.GetField("coin").n;
        currectUser.level = (int)data.GetField("level").n;
        currectUser.lvlexp = (int)data.GetField("lvlexp").n;
        currectUser.lvlexpn = (int)data.GetField("lvlexpn").n;
        currectUser.rankText = data.GetField("rankText").str;

        UnityEngine.SceneManagement.Scene m_Scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        if (m_Scene.name == "SceneMember")
        {
            Panel_Member.s_instance.SetData(currectUser);
        }
        else if (m_Scene.name == "SceneGame")
        {
            Panel_Game.s_instance.myGame.SetData(currectUser);
        }
    }

	/// <summary>
	/// Resets the in-memory user and the global session token, then deletes the saved "LoginToken".
	/// </summary>
	public void UserClear()
	{
		currectUser = new UserData ();

		GlobalInfo.sessionToken = string.Empty;

        PlayerPrefs.DeleteKey("LoginToken");
        // Saving at once writes the deletion to disk now, instead of relying on the application
        // quitting normally.
        PlayerPrefs.Save();
    }
    //-------------------------------------------------//

    //------------------Video------------------//
    public List<VideoData> GetVideoListResult(JSONObject result)
    {
        List<VideoData> videoDatas = new List<VideoData>();
        JSONObject fields = result;
        foreach (JSONObject item in fields.list)
        {
            VideoData videoData = PraseVideoData(item);
            videoDatas.Add(videoData);
        }
        return videoDatas;
    }

    public VideoData PraseVideoData(JSONObject result)
    {
        JSONObject fields = result;

        VideoData videoData = new VideoData();
        videoData.id = (int)fields.GetField("id").n;
        videoData.roomNumber = fields.GetField("roomNumber").str;
        videoData.title = fields.GetField("title").str;
        videoData.imageUrl = fields.GetField("imageUrl").str;
        videoData.url = fields.GetField("url").str;
        videoData.viewsCount = (int)fields.GetField("viewsCount").n;
        videoData.streamHostUserName = fields.GetField("streamHostUserName").str;
        // Every key in this method is required. The stream start is reduced to its local date.
        DateTime sTime = Convert.ToDateTime(fields.GetField("streamStartTime").str).ToLocalTime();
        videoData.streamStartTime = sTime.ToString("yyyy/MM/dd");
        videoData.isLive = fields.GetField("isLive").b;

        return videoData;
    }

    /// <summary>
    /// Uses the same keys and defaults as SaveNewsTickerDataResult, but returns the list instead of
    /// storing it.
    /// </summary>
    public List<VideoTickerData> PraseVideoTickerDataResult(JSONObject _data)
    {
        List<VideoTickerData> videoTickerDataList = new List<VideoTickerData>();

        for (int i = 0; i < _data.list.Count; i++)
        {
            VideoTickerData videoTicketData = new VideoTickerData();

            JSONObject item = _data[i].GetField("title");
            if (item != null) videoTicketData.title = item.str;
            else videoTicketData.title = string.Empty;

            item = _data[i].GetField("dateUpdate");
            if (item != null)
            {
                DateTime date = Convert.ToDateTime(item.str).ToLocalTime();
                videoTicketData.dateUpdate = date.ToString("yyyy/MM/dd");
            }
            else videoTicketData.dateUpdate = string.Empty;

            item = _data[i].GetField("newsId");
            if (item != null) videoTicketData.newsId = (int)item.n;

            item = _data[i].GetField("order");
            if (item != null) videoTicketData.order = (int)item.n;

            item = _data[i].GetField("bannerImageUrl");
            if (item != null) videoTicketData.bannerImageUrl = item.str;

            item = _data[i].GetField("newsImageUrl");
            if (item != null) videoTicketData.newsImageUrl = item.str;

            videoTickerDataList.Add(videoTicketData);
        }

        return videoTickerDataList;
    }
    //------------------------------------------//
}
#region BetData
/// <summary>
/// Filled by PraseBetChoices. choices and coins are null when the reply lacked them.
/// </summary>
public class BetChoices
{
    //可下注
    public bool canBet;
    //已下金額
    public int coinsSet;
    //投注选择
    public int choiceSet;
    //球隊圖片網址
    public string teamUrl;
    //球員圖片網址
    public string playerUrl;
    //投注個數
    public int choicesCount;
    //投注项目
    public List<BetChoiceData> choices;
    //金幣項目
    public List<BetCoinData> coins;
}

public class BetChoiceData
{
    //name
    public string title;
    //隊伍-玩家
    public int choiceType;
    //局數
    public int value;
    //賠率
    public float rate;
    //圖片
    public string url;
}

/// <summary>
/// canWin is null, not empty, when the reply had no "canWin".
/// </summary>
public class BetCoinData
{
    //金幣個數
    public int coins;
    //可中獲
    public List<int> canWin;
}

/// <summary>
/// Built by PraseBetData. betRound is null when the reply had no "rounds".
/// </summary>
public class BetData
{
    //特殊投注
    public bool special;
    //投注類型
    public int betTypeNr;
    //投注項目名
    public string title;
    //投注項目說明
    public string description;
    //選擇類型
    public int choiceType;
    //下注金額
    public int coinsSet;
    //局數投注
    public List<BetItemRound> betRound;
}

/// <summary>
/// Optional numeric fields default to 0 when the reply omits them.
/// </summary>
public class BetItemRound
{

    //局數至少1起跳
    public int round;
    //投注項目代號
    public int id;
    //可投注
    public bool canBet;
    //已下金額
    public int coinsSet;
    //投注選擇-隊伍-玩家
    public int choiceSet;
}

/// <summary>
/// eventTime and betTime hold text already converted to local time and formatted, not parseable
/// timestamps.
/// </summary>
public class BetListData
{
    //特殊投注
    public bool special;
    //賽程Id
    public string fennoliaId;
    //投注項目代號
    public int betItemDefId;
    //投注種類代號
    public int betTypeNr;
    //局數至少1起跳
    public int round;
    //特殊投注項目代號
    public string specialBetItemId;
    //比賽時間
    public string eventTime;
    //投注項目名
    public string betItemTitle;
    //投注時間
    public string betTime;
    //投注選擇代號
    public int choice;
    //下注選擇名
    public string ChoiceText;
    //圖片
    public string imageUrl;
    //賠率
    public float betRate;
    //下注幾個金币
    public int coins;
    //最高可獲得
    public int coinsCanBet;
    //最高可贏
    public int coinsCanWin;
    //狀態 1.未開始未開獎 2.已開局未開獎 3.已開局已開獎 4.已結束已開獎 5.取消未開獎
    public int status;
    //可否投注
    public bool canBet;
    //是否贏得下注
    public bool won;
    //獲得幾個coin
    public int coinsWon;
    //結果選項代號
    public string resultChoice;
    //結果選項名
    public string resultChoiceText;
}
#endregion
#region NewsData
/// <summary>
/// tags and messages are not filled by any parser in this file.
/// </summary>
public class NewsData
{
    //新聞編號
    public int id;
    //標題
    public string title;
    //內容
    public string content;
    //圖片連結
    public string imageUrl;
    //類型
    public string category;
    //來源
    public string region;
    //讚數量
    public int likesCount;
    //留言數
    public int messagesCount;
    //分享數
    public int sharesCount;
    //新聞發布日
    public string newsDate;
    //標籤
    public string[] tags;
    //訊息列表
    public NewsMsgData[] messages;
    //是否追蹤
    public bool subscription;
    //是否自己的like
    public bool userLike;
};
#endregion

#region NewsMsgData
/// <summary>
/// Built by GetNewsMsgDataResult. parentId is -1 for an empty reply value and 0 when the key was
/// missing; likesCount and sharesCount are not read from the reply.
/// </summary>
public class NewsMsgData
{
	//留言id
	public int id;
	//留言回溯
	public int parentId;
	//訊息發送者id
	public int userId;
	//訊息發送者帳號名稱
	public string userName;
	//訊息發送者暱稱
	public string nickName;
	//訊息發送者頭像
	public string imageUrl;
	//留言
	public string message;
	//讚數量
	public int likesCount;
	//分享數量
	public int sharesCount;
	//發布日
	public string messageDate;
};
#endregion

#region TickerData
/// <summary>
/// All fields are optional in the reply; dateUpdate holds a local date string or empty text.
/// </summary>
public class NewsTickerData
{
	//排序
	public int order;
	//新聞編號
	public int newsId;
	//標題
	public string title;
	//修改日
	public string dateUpdate;
	//橫幅圖片連結
	public string bannerImageUrl;
	//新聞圖片連結
	public string newsImageUrl;
};
#endregion

#region OrderData
/// <summary>
/// Parsed by SaveOrderdDataResult, with coin taken from the reply's "coins".
/// </summary>
public class OrderData
{
    //商品ID
    public int Id;
    //商品名稱
    public string name;
    //商品描述
    public string description;
    //商品圖片檔
    public string imageUrl;
    //兌換活動需要的金幣強
    public int coin;
    //狀態 0隱藏 1不可兌換 2可兌換
    public int status;
};
#endregion

#region RankData
public class RankData
{
    //排名數字
    public int rankNr;
    //階級
    public string rankText;
    //等級
    public int level;
    //是否為該階級
    public bool unlocked;
};
#endregion

#region RewardData
public class RewardData
{
    //任務ID
    public int Id;
    //任務類型
    public int missionType;
    //任務名稱
    public string name;
    //任務開始時間
    public string limitStartTime;
    //任務結束時間
    public string limitEndTime;
    //任務條件
    public int amountGoal;
    //已完成數量
    public int amountReached;
    //任務獎勵-幣
    public int coin;
    //任務獎勵-經驗
    public int exp;
    //任務完成狀態
    public int state;
    //任務派送狀態
    public int assignmentState;
    //任務描述
    public string description;
};
#endregion

#region TeamMatchData
/// <summary>
/// startDate is a local DateTime. gameRound and won are set only when status is 1, and the
/// statistics only for team-match replies. teamStrength, opTeamStrength, matchLength and matchType
/// are not filled here.
/// </summary>
public class TeamMatchData
{
    //比賽id
    public int id;
    //比賽唯一值
    public string fennoliaId;
    //勝負方向 1我方贏 0對方贏
    public int direction;
    //比賽時間和日期
    public DateTime startDate;
    //我方id
    public int teamId;
    //我方名稱
    public string teamName;
    //我方LOGO路徑
    public string teamLogoUrl;
    //對手id
    public int opTeamId;
    //對手名稱
    public string opTeamName;
    //對手LOGO路徑
    public string opTeamLogoUrl;
    //聯盟名稱
    public string leagueName;
    //聯盟LOGO路徑
    public string leagueLogoUrl;
    //比賽場次
    public int gameRound;
    //預測主客隊0:2:vs1:4
    public string predictAvsB;
    //比賽結果2:0:VS0:2
    public string matchResult;
    //誰勝利
    public bool won;
    //比賽狀態
    public int status;
    //是否關注
    public bool onSubscription;
    //我方代碼
    public string teamCode;
    //對手代碼
    public string opTeamCode;
    //聯盟代碼
    public string leagueCode;
    //一血
    public bool firstBlood;
    //一塔
    public bool firstTurrent;
    //一龍
    public bool firstDragon;
    //一先鋒
    public bool firstHerald;
    //20分鐘時塔差
    public float towerDiff;
    //20分鐘時我方有幾塔
    public float towerKnown;
    //20分鐘時龍差
    public float dragonDiff;
    //25分鐘時金錢差
    public float goldDiff;
    //近十場我方隊伍平均分
    public int teamStrength;
    //近十場對手隊伍平均分
    public int opTeamStrength;
    //比賽總時間length
    public int matchLength;
    //比賽類型typeNr
    public string matchType;
    //是否可以下注
    public bool canBet;
    //是否下過注
    public bool hasBets;
};

#endregion

#region UserData
/// <summary>
/// Held as DataCenter.currectUser: InitUserData copies it, GetUserDataResult updates it, and
/// UserClear resets it.
/// </summary>
public class UserData
{
	//登入方法
	public int loginType;
    //keys
    public int userId;
    public string account;
    public string userToken;  
    public string imageUrl;
    public string userName;
    public string nickName;
    public string password;
    public string phone;
    public int gender;
    public int exp;
    public int coin;
    public int level;
    public string country;
    public string province;
    public string city;
    public string language;
    public string privilege;
    public int lvlexp;
    public int lvlexpn;
    public int rankexp;
    public int rankexpn;
    public int rankNr;
    public string rankText;
};
#endregion

#region VideoData
/// <summary>
/// Built by PraseVideoData; streamStartTime is a local date string.
/// </summary>
public class VideoData
{
    //影片ID
    public int id;
    //房間號碼
    public string roomNumber;
    //影片圖片
    public string imageUrl;
    //影片標題
    public string title;
    //影片網址
    public string url;
    //影片人數
    public int viewsCount;
    //視訊主播
    public string streamHostUserName;
    //影片開播時間
    public string streamStartTime;
    //是否直播
    public bool isLive;
}
#endregion

#region TickerData
/// <summary>
/// Returned by PraseVideoTickerDataResult, with the same defaults as NewsTickerData.
/// </summary>
public class VideoTickerData
{
    //排序
    public int order;
    //新聞編號
    public int newsId;
    //標題
    public string title;
    //修改日
    public string dateUpdate;
    //橫幅圖片連結
    public string bannerImageUrl;
    //新聞圖片連結
    public string newsImageUrl;
};
#endregion
