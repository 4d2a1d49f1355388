using System.Collections.Generic;

/// <summary>
/// Filters for evviRixAPI.GameGetAllMatches. Ids of 0 and null strings are left out of the
/// request.
/// </summary>
public class AllMatchesRequestData
{
    public int teamId;
    public string teamCode;
    public int opTeamId;
    public string opTeamCode;
    public string dateFrom;
    public string dateTo;
    public bool onlyUpcoming;
    public bool onlyFinished;
    public bool onlySubscribed;
    public bool matchResults;
    public bool orderDateDescending = true;
    public List<string> teamLeagueCodes;
    //勝負方向 1我方 0對方
    public string direction = "1";
    public bool teamIdExact;
}

/// <summary>
/// Filters for evviRixAPI.GameGetTeam; 0 and empty values are left out of the request.
/// </summary>
public class TeamRequestData
{
    public int leagueId;
    public string leagueCode;
    public bool leagueTop5only;
    public int countryId;
    public int teamId;
    public string teamCode;
    public string teamNameSearch;
    public int globalRankingFrom;
    public int globalRankingTo;
    public int regionRankFrom;
    public int regionRankTo;
}

/// <summary>
/// Filters for evviRixAPI.GameGetPlayer; 0 and empty values are left out of the request.
/// </summary>
public class PlayerRequestData
{
    public int roleId;
    public string roleNameEn;
    public int leagueId;
    public string leagueCode;
    public bool leagueTop5only;
    public int countryId;
    public int teamId;
    public int playerId;
    public string playerNameSearch;
    public int globalRankingFrom;
    public int globalRankingTo;
    public int regionRankFrom;
    public int regionRankTo;
}

/// <summary>
/// Filters and paging for evviRixAPI.NewsGetNewsList.
/// </summary>
public class NewsRequestData
{
    public string category;
    public string region;
    public int maxItems;
    public string tags;
    public bool includeContent;
    public bool includeNewsInTickerList;
    public bool Paging;
    public int Page;
}

/// <summary>
/// What evviRixAPI.Regist sends for a new account.
/// </summary>
public class RegistRequestData
{
    public int loginType;
    public string account;
    public string userToken;
    public string nickName;
    public string country;
    public string province;
    public string city;
    public string language;
}
