// The server stand-in's in-memory state: plain model classes loaded from the seed JSON (clean names,
// matched case-insensitively), plus the lookups and rules the handlers share. Everything is public
// so tests can read it (e.g. State.UserByToken("wx-openid-alice").Coins).
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Server;

public sealed class User
{
    public int Id, LoginType = 1, Gender, Coins, Exp, Level = 1, Lvlexp, Lvlexpn;
    public string Account = "", UserToken = "", SessionToken, Name = "", Nickname = "", ImageUrl = "", Phone = "",
        RankText = "", Country = "", Province = "", City = "", Language = "", PushToken = "";
    public HashSet<int> SubscribedNews = new(), LikedNews = new();
    public HashSet<string> SubscribedMatches = new();
    /// <summary>Per-user reward progress by reward id; made from the reward's seed values on first use.</summary>
    [JsonIgnore] public Dictionary<int, RewardProgress> Rewards = new();
}

public sealed class RewardProgress { public int AmountReached, AssignmentState; }
public sealed class Rank { public int RankNr, Level; public string RankText = ""; }
public sealed class Country { public int Id; public string Name = "", FlagUrl = ""; }
public sealed class Role { public int Id; public string Name = "", NameEn = ""; }
public sealed class League { public int Id, Code; public string Name = "", FlagUrl = "", LogoUrl = ""; public bool IsTop5; }

public sealed class Team
{
    public int Id, League, Country, GlobalRanking, RegionRanking, LastWins, LastLoss;
    public string Code = "", Name = "", LogoUrl = "", Description = "";
    public double WinLoss, Fb, Ft, Fd, Fbaron, Fh, TowerDiffAt20, DragonAt20, GoldDiffAt25;
}

public sealed class Hero { public int Id; public string Name = "", ImageUrl = ""; }

public sealed class HeroStat
{
    public int Hero, UsageCount, Kill, Death, Assist;
    public double WinRate, Kda, Cs15Min, Carry, Troll, Feed;
}

/// <summary>winLoss, cs15Min, carry, country and the rankings may be left out of the seed: they are then derived.</summary>
public sealed class Player
{
    public int Id, Role, Team, Country, GlobalRanking, RegionRanking;
    public string Name = "", ImageUrl = "";
    public double WinLoss, AvgKillParticipation, Cs15Min, Carry;
    /// <summary>Seed form: each entry an object, or an array in the order of State.HeroStatColumns.</summary>
    public List<JsonNode> Heroes = new();
    [JsonIgnore] public List<HeroStat> HeroStats = new();
}

/// <summary>Per-game numbers of a finished match: fb..fh hold the id of the team that got it first;
/// the diffs and towersAt20 are from the home team's side.</summary>
public sealed class MatchStats
{
    public int Fb, Ft, Fd, Fbaron, Fh, TowersAt20;
    public double TowerDiffAt20, DragonDiffAt20, GoldDiffAt25;
}

public sealed class Match
{
    /// <summary>Status: 0 upcoming, 1 finished, 2 cancelled. MatchResult "A:B" and PredictAvsB are from the home side;
    /// GameRound and Winner default to what MatchResult says.</summary>
    public int Id, League, Home, Away, Status, BestOf = 3, GameRound, Winner;
    public string FennoliaId = "", PredictAvsB = "", MatchResult = "";
    public DateTimeOffset StartDate;
    public bool CanBet = true;
    public MatchStats Stats;
}

public sealed class BetChoice
{
    /// <summary>Team or Player (ids) fill Title and Url (the logo/head file name) when those are absent.</summary>
    public int Team, Player, Value, ChoiceType;
    public string Title, Url;
    public double Rate;
}

public sealed class BetRound
{
    /// <summary>Id is the betItemDefId that bets refer to; Result is the winning choice (1-based), 0 = not drawn.</summary>
    public int Round = 1, Id, Result;
    public bool CanBet = true;
}

public sealed class BetItem
{
    public int Id, GameRoundBetType = 1, BetTypeNr = 1, ChoiceType = 1;
    public string FennoliaId = "", Title = "", Description = "", TeamLogoBaseUrl, PlayerHeadBaseUrl;
    public bool Special;
    public List<int> Ladder;
    public List<BetChoice> Choices = new();
    public List<BetRound> Rounds = new();
}

public sealed class Bet { public int Id, User, BetItemDefId, Choice, Coins; public DateTimeOffset BetTime; }

public sealed class Reward
{
    public int Id, MissionType, AmountGoal, AmountReached, Coin, Exp, AssignmentState;
    public string Name = "", Description = "", LimitStartTime = "", LimitEndTime = "";
}

public sealed class Product { public int Id, Coins, Status; public string Name = "", Description = "", ImageUrl = ""; }

public sealed class News
{
    public int Id, Likes, Shares;
    public string Title = "", Content = "", ImageUrl = "", Category = "", Region = "";
    public DateTimeOffset NewsDate;
    public List<string> Tags = new();
}

public sealed class Ticker { public int Order, NewsId; public string Title, DateUpdate, BannerImageUrl = "", NewsImageUrl = ""; }

public sealed class Video
{
    public int Id, ViewsCount;
    public string RoomNumber = "", Title = "", ImageUrl = "", Url = "", StreamHostUserName = "";
    public DateTimeOffset StreamStartTime;
    public bool IsLive, Banner;
}

/// <summary>A comment on a news item (NewsId), a match (FennoliaId) or a video (VideoId); ParentId 0 = top level.</summary>
public sealed class Msg
{
    public int Id, NewsId, VideoId, ParentId, User;
    public string FennoliaId, Message = "";
    public DateTimeOffset Date;
}

public sealed class NewUserDefaults { public int Coins = 1000, Level = 1; }

public sealed class State
{
    /// <summary>The server's clock: every age filter, "upcoming" test and new timestamp uses it.</summary>
    public DateTimeOffset Now = new(2026, 12, 1, 12, 0, 0, TimeSpan.Zero);
    /// <summary>Exp needed to pass level L is ExpPerLevel * L (a user's lvlexpn).</summary>
    public int ExpPerLevel = 100;
    public NewUserDefaults NewUser = new();
    public List<int> BetLadder = new() { 100, 200, 500, 1000 };
    public string TeamLogoBaseUrl = "/img/teams/", PlayerHeadBaseUrl = "/img/players/";
    public List<string> HeroStatColumns = new() { "hero", "usageCount", "winRate", "kda", "kill", "death", "assist", "cs15Min", "carry", "troll", "feed" };
    public List<User> Users = new();
    public List<Rank> Ranks = new();
    public List<Country> Countries = new();
    public List<Role> Roles = new();
    public List<League> Leagues = new();
    public List<Team> Teams = new();
    public List<Hero> Heroes = new();
    public List<Player> Players = new();
    public List<Match> Matches = new();
    public List<BetItem> BetItems = new();
    public List<Bet> Bets = new();
    public List<Reward> Rewards = new();
    public List<Product> Products = new();
    /// <summary>The id of the last order placed.</summary>
    public int LastOrderId;
    public List<News> News = new();
    public List<Ticker> Ticker = new();
    public List<Video> Videos = new();
    public List<Msg> Messages = new();
    /// <summary>Session token -> user: seed users' sessionToken plus every login.</summary>
    [JsonIgnore] public Dictionary<string, User> Sessions = new();

    static readonly JsonSerializerOptions Options = new()
    {
        PropertyNameCaseInsensitive = true, IncludeFields = true, AllowTrailingCommas = true,
        ReadCommentHandling = JsonCommentHandling.Skip, NumberHandling = JsonNumberHandling.AllowReadingFromString,
    };

    public static State Load(string seedJson)
    {
        var s = JsonSerializer.Deserialize<State>(seedJson, Options) ?? new State();
        s.Init();
        return s;
    }

    void Init()
    {
        foreach (var u in Users)
        {
            if (!string.IsNullOrEmpty(u.SessionToken)) Sessions[u.SessionToken] = u;
            if (u.Lvlexpn == 0) u.Lvlexpn = ExpPerLevel * u.Level;
            if (string.IsNullOrEmpty(u.RankText)) u.RankText = RankTextFor(u.Level) ?? "";
        }
        foreach (var m in Matches)
            if (m.Status == 1 && m.MatchResult?.Split(':') is [var a, var b] && int.TryParse(a, out var x) && int.TryParse(b, out var y))
            {
                if (m.GameRound == 0) m.GameRound = x + y;
                if (m.Winner == 0) m.Winner = x > y ? m.Home : m.Away;
            }
        foreach (var p in Players)
        {
            // Stats absent from the seed come from the hero rows (usage-weighted) and the team.
            p.HeroStats = p.Heroes.Select(ParseHeroStat).ToList();
            double uses = p.HeroStats.Sum(h => h.UsageCount);
            double Avg(Func<HeroStat, double> v) => uses == 0 ? 0 : Math.Round(p.HeroStats.Sum(h => h.UsageCount * v(h)) / uses, 1);
            if (p.WinLoss == 0) p.WinLoss = Avg(h => h.WinRate);
            if (p.Cs15Min == 0) p.Cs15Min = Avg(h => h.Cs15Min);
            if (p.Carry == 0) p.Carry = Avg(h => h.Carry);
            if (p.Country == 0) p.Country = FindTeam(p.Team)?.Country ?? 0;
        }
        // Missing rankings: by winLoss, over all players and within the team's league.
        int LeagueOf(Player p) => FindTeam(p.Team)?.League ?? 0;
        foreach (var p in Players)
        {
            bool Above(Player o) => o.WinLoss > p.WinLoss || (o.WinLoss == p.WinLoss && o.Id < p.Id);
            if (p.GlobalRanking == 0) p.GlobalRanking = 1 + Players.Count(Above);
            if (p.RegionRanking == 0) p.RegionRanking = 1 + Players.Count(o => LeagueOf(o) == LeagueOf(p) && Above(o));
        }
        foreach (var item in BetItems)
        {
            if (item.Rounds.Count == 0) item.Rounds.Add(new BetRound { Id = item.Id });
            if (item.Id == 0) item.Id = item.Rounds[0].Id;
            foreach (var c in item.Choices)
            {
                var t = c.Team > 0 ? FindTeam(c.Team) : null;
                var p = c.Player > 0 ? FindPlayer(c.Player) : null;
                c.Title ??= t?.Name ?? p?.Name ?? "";
                c.Url ??= t != null ? Path.GetFileName(t.LogoUrl) : p != null ? Path.GetFileName(p.ImageUrl) : "";
            }
        }
    }

    HeroStat ParseHeroStat(JsonNode n)
    {
        var obj = n as JsonObject ?? new JsonObject(HeroStatColumns.Select((c, i) =>
            KeyValuePair.Create(c, (n as JsonArray)?.ElementAtOrDefault(i)?.DeepClone())));
        return obj.Deserialize<HeroStat>(Options);
    }

    // ---- lookups ----
    public User UserByToken(string userToken) => Users.FirstOrDefault(u => u.UserToken == userToken);
    public User UserById(int id) => Users.FirstOrDefault(u => u.Id == id);
    public Team FindTeam(int id) => Teams.FirstOrDefault(t => t.Id == id);
    public Team FindTeamByCode(string code) => Teams.FirstOrDefault(t => string.Equals(t.Code, code, StringComparison.OrdinalIgnoreCase));
    public Player FindPlayer(int id) => Players.FirstOrDefault(p => p.Id == id);
    public League FindLeague(int code) => Leagues.FirstOrDefault(l => l.Code == code);
    public Country FindCountry(int id) => Countries.FirstOrDefault(c => c.Id == id);
    public Match FindMatch(string fennoliaId) => Matches.FirstOrDefault(m => m.FennoliaId == fennoliaId);
    public News FindNews(int id) => News.FirstOrDefault(n => n.Id == id);
    public Video FindVideo(int id) => Videos.FirstOrDefault(v => v.Id == id);

    /// <summary>The bet round with this betItemDefId and the item that holds it (nulls when unknown).</summary>
    public (BetItem item, BetRound round) FindRound(int betItemDefId)
    {
        foreach (var i in BetItems)
            foreach (var r in i.Rounds)
                if (r.Id == betItemDefId) return (i, r);
        return (null, null);
    }

    // ---- shared rules ----
    public List<int> LadderOf(BetItem item) => item.Ladder is { Count: > 0 } ? item.Ladder : BetLadder;
    public int LadderMax(BetItem item) => LadderOf(item).DefaultIfEmpty(0).Max();

    /// <summary>Coins this user has on a round (all choices together): the limit applies per item round.</summary>
    public int Staked(User u, int betItemDefId) =>
        u == null ? 0 : Bets.Where(b => b.User == u.Id && b.BetItemDefId == betItemDefId).Sum(b => b.Coins);

    /// <summary>Ladder amounts the user may still add on the round (all of them for a guest).</summary>
    public List<int> AllowedCoins(User u, BetItem item, BetRound r)
    {
        int room = LadderMax(item) - Staked(u, r.Id);
        return LadderOf(item).Where(c => c <= room).ToList();
    }

    /// <summary>A round takes bets while its match is upcoming and not yet started, and the round is open and undrawn.</summary>
    public bool RoundOpen(BetItem item, BetRound r)
    {
        var m = FindMatch(item.FennoliaId);
        return m != null && m.Status == 0 && m.StartDate > Now && r.CanBet && r.Result == 0;
    }

    public bool MatchCanBet(Match m) =>
        m.CanBet && m.Status == 0 && m.StartDate > Now &&
        BetItems.Any(i => i.FennoliaId == m.FennoliaId && i.Rounds.Any(r => RoundOpen(i, r)));

    /// <summary>BetListData status: 1 not started/undrawn, 2 started/undrawn, 3 started/drawn, 4 ended/drawn, 5 cancelled.</summary>
    public int BetStatus(BetItem item, BetRound r)
    {
        var m = FindMatch(item.FennoliaId);
        if (m == null || m.Status == 2) return 5;
        if (r.Result > 0) return m.Status == 1 ? 4 : 3;
        return m.Status == 1 || m.StartDate <= Now ? 2 : 1;
    }

    public string RankTextFor(int level) =>
        Ranks.Where(r => r.Level <= level).OrderBy(r => r.Level).LastOrDefault()?.RankText;

    /// <summary>Adds exp: lvlexp grows and each time it reaches lvlexpn the user levels up.</summary>
    public void AddExp(User u, int exp)
    {
        u.Exp += exp;
        u.Lvlexp += exp;
        while (u.Lvlexpn > 0 && u.Lvlexp >= u.Lvlexpn)
        {
            u.Lvlexp -= u.Lvlexpn;
            u.Level++;
            u.Lvlexpn = ExpPerLevel * u.Level;
        }
        u.RankText = RankTextFor(u.Level) ?? u.RankText;
    }

    public RewardProgress Progress(User u, Reward r)
    {
        if (!u.Rewards.TryGetValue(r.Id, out var p))
            u.Rewards[r.Id] = p = new RewardProgress { AmountReached = r.AmountReached, AssignmentState = r.AssignmentState };
        return p;
    }
}
