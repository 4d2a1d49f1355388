/*
 * Plain data classes with no methods. Each holds one row about a team, a player, a player's record
 * with a single hero, or a league. The Chinese comments name what each number measures.
 */
using System.Collections.Generic;

#region TeamData
public class TeamData
{
    //隊伍id
    public int id;
    //隊伍代碼
    public string code;
    //隊伍名稱
    public string name;
    //LOGO路徑
    public string logoUrl;
    //聯盟
    public int leagueId;
    /// <summary>
    /// Names and URLs sit beside the ids they describe, so one TeamData carries both the key and
    /// the text or image for its league and country.
    /// </summary>
    public string leagueName;
    //國家
    public int countryId;
    public string countryName;
    public string countryFlagUrl;
    //全球排名
    public int globalRanking;
    //賽區排名
    public int regionRanking;
    //近期勝場
    public int lastWins;
    //近期敗場
    public int lastLoss;
    //勝率
    public float winLoss;
    //一血率
    public float firstBlood;
    //一塔率
    public float firstTurrent;
    //一龍率
    public float firstDragon;
    //一巴龍率
    public float firstBaron;
    //一先鋒率
    public float firstHerald;
    //20分鐘塔差
    public float towerDiff;
    //20分鐘龍差
    public float dragonDiff;
    //25分鐘金錢差
    public float goldDiff;
}
#endregion

#region PlayerData
public class PlayerData
{
    public int id;
    public string playerName;
    public string playerImageUrl;
    //位置
    public int roleId;
    public string roleName;
    public string roleNameEn;
    public int leagueId;
    public string leagueName;
    public int countryId;
    public string countryName;
    public string countryFlagUrl;
    /// <summary>
    /// teamId comes with the team's name and logo URL, in the same way as leagueId and countryId
    /// above it.
    /// </summary>
    public int teamId;
    public string teamName;
    public string teamLogoUrl;
    public int globalRanking;
    public int regionRanking;
    public float winLoss;
    //平均參團率
    public float avgKillParticipation;
    //15分鐘補刀
    public float cs15Min;
    public float carry;
}
#endregion

#region HerosData
public class HerosData
{
    /// <summary>
    /// Each row pairs one player with one hero, so playerId and playerName repeat across all the
    /// hero rows of the same player.
    /// </summary>
    public int playerId;
    public string playerName;
    public int heroId;
    public string heroName;
    public string heroImageUrl;
    //使用次數
    public int usageCount;
    //勝率
    public float winRate;
    public float kda;
    public int kill;
    public int death;
    public int assist;
    public float cs15Min;
    public float carry;
    public float troll;
    public float feed;
}
#endregion

#region LeaguesData
public class LeaguesData
{
    public int id;
    //聯盟代碼
    public string code;
    public string name;
    public string flagUrl;
    public string logoUrl;
    public bool isTop5;
}
#endregion
