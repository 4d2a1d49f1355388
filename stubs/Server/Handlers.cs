// Every endpoint of the server stand-in. Request keys and reply shapes follow shared/server-api.md
// (read off the app's own request code and parsers); the state lives in State.cs.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Server;

/// <summary>Ends a request with an error code (the app's own: -1, -2, -3, -5, -37 ... -99).</summary>
public sealed class ApiError : Exception { public readonly int Code; public ApiError(int code) : base("returnValue " + code) { Code = code; } }

/// <summary>The request's fields: numbers may come as strings (query strings, `direction`), flags are
/// "true"/"false" strings or JSON booleans (`top5only`).</summary>
public sealed class Req
{
    readonly JsonObject f;
    public Req(JsonObject o) => f = o;

    public JsonNode Node(string k) => f[k];
    public bool Has(string k) => Node(k) != null;

    public string Str(string k) => Node(k) switch
    {
        JsonValue v when v.GetValueKind() == JsonValueKind.String => v.GetValue<string>(),
        JsonValue v => v.ToJsonString(),
        _ => null,
    };

    public double Num(string k, double def = 0)
    {
        var n = Node(k);
        if (n is not JsonValue v) return def;
        return v.GetValueKind() switch
        {
            JsonValueKind.Number => v.GetValue<double>(),
            JsonValueKind.String => double.TryParse(v.GetValue<string>(), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : def,
            _ => def,
        };
    }

    public int Int(string k, int def = 0) => (int)Num(k, def);

    public bool Flag(string k, bool def = false) => Has(k) ? Str(k) == "true" : def;
}

public sealed class Api
{
    readonly State S;
    readonly string baseUrl;
    readonly Dictionary<string, Func<Req, User, JsonObject>> routes;

    public Api(State state, string baseUrl)
    {
        S = state;
        this.baseUrl = baseUrl;
        routes = new()
        {
            ["users/user_register"] = Register, ["users/user_login"] = Login, ["users/user_get"] = GetUser,
            ["users/user_update"] = UpdateUser, ["users/get_ranklist"] = RankList,
            ["users/reward_list"] = RewardList, ["users/reward_receive"] = RewardReceive, ["users/get_products"] = Products,
            ["users/order_product"] = OrderProduct,
            ["news/get_list"] = NewsList, ["news/get_details"] = NewsDetails, ["news/get_ticker"] = NewsTicker,
            ["news/get_messages"] = (r, u) => Ok(MsgList(NewsOwner(r))),
            ["news/save_message"] = (r, u) => SaveMsg(r, u, m => m.NewsId = Found(S.FindNews(r.Int("newsId"))).Id),
            ["news/add_like"] = (r, u) => Like(r, u, true), ["news/remove_like"] = (r, u) => Like(r, u, false),
            ["news/add_share"] = Share, ["news/add_subscription"] = NewsSubscription,
            ["lol/get_leagues"] = Leagues, ["lol/get_teams"] = Teams,
            ["lol/get_players"] = Players, ["lol/get_player_heroes"] = PlayerHeroes,
            ["lol/get_all_matches"] = AllMatches, ["lol/get_team_matches"] = TeamMatches,
            ["lol/get_upcoming_matches"] = UpcomingMatches, ["lol/get_team_stats"] = TeamStats,
            ["lol/add_match_subscription"] = MatchSubscription,
            ["lol/get_messages"] = (r, u) => Ok(MsgList(MatchOwner(r))),
            ["lol/save_message"] = (r, u) => SaveMsg(r, u, m => m.FennoliaId = Found(S.FindMatch(r.Str("matchFennoliaId"))).FennoliaId),
            ["lol/get_livestreams"] = Videos, ["lol/watching_video"] = WatchVideo,
            ["lol/get_livestream_messages"] = (r, u) => Ok(MsgList(VideoOwner(r))),
            ["lol/save_livestream_message"] = (r, u) => SaveMsg(r, u, m => m.VideoId = Found(S.FindVideo(r.Int("liveStreamLinkId"))).Id),
            ["bets/get_bet_items"] = BetItems, ["bets/get_bet_choices"] = BetChoices, ["bets/get_coin_choices"] = CoinChoices,
            ["bets/set_game_bet"] = SetBet, ["bets/get_bets_list"] = BetList, ["bets/get_bet_statistics"] = BetStatistics,
        };
    }

    /// <summary>Answers one request: route is "group/name". A non-empty unknown sessionToken is -2 everywhere.</summary>
    public JsonObject Handle(string route, JsonObject fields)
    {
        if (!routes.TryGetValue(route, out var h)) return Fail(-99);
        var r = new Req(fields);
        try
        {
            User user = null;
            var tok = r.Str("sessionToken");
            if (!string.IsNullOrEmpty(tok) && !S.Sessions.TryGetValue(tok, out user)) return Fail(-2);
            return h(r, user);
        }
        catch (ApiError e) { return Fail(e.Code); }
        catch (Exception e) { Console.Error.WriteLine($"{route}: {e}"); return Fail(-10); }
    }

    // ---------------- helpers ----------------
    static JsonObject Fail(int code) => new() { ["returnValue"] = code };
    static JsonObject Ok(JsonNode data = null) => new() { ["returnValue"] = 1, ["data"] = data ?? new JsonObject() };
    static JsonObject Ok(JsonNode data, int totalPages, int count, int page)
    {
        var o = Ok(data);
        o["totalPages"] = totalPages; o["count"] = count; o["page"] = page;
        return o;
    }
    static User Need(User u) => u ?? throw new ApiError(-2);
    static int Must(int v) => v != 0 ? v : throw new ApiError(-5);
    static string Must(string v) => !string.IsNullOrEmpty(v) ? v : throw new ApiError(-5);
    static T Found<T>(T v) where T : class => v ?? throw new ApiError(-99);
    static string Iso(DateTimeOffset d) => d.UtcDateTime.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
    /// <summary>(abs) image fields: a path on this server becomes Url + path.</summary>
    string Abs(string p) => string.IsNullOrEmpty(p) ? "" : p.StartsWith('/') ? baseUrl + p : p;
    static double R1(double v) => Math.Round(v, 1);
    static JsonArray Arr(IEnumerable<JsonNode> items) => new(items.ToArray());

    /// <summary>A page of rows. Without paging: every row, or the first maxItems when it is sent.</summary>
    static (List<T> rows, int totalPages, int page) Paged<T>(IEnumerable<T> all, bool paging, int page, int maxItems, int defaultSize)
    {
        var list = all.ToList();
        int size = maxItems > 0 ? maxItems : defaultSize;
        int total = (list.Count + size - 1) / size;
        if (!paging) return (maxItems > 0 ? list.Take(size).ToList() : list, total, 1);
        page = Math.Max(1, page);
        return (list.Skip((page - 1) * size).Take(size).ToList(), total, page);
    }

    static DateTimeOffset? Date(Req r, string k, bool end)
    {
        var s = r.Str(k);
        if (string.IsNullOrEmpty(s)) return null;
        if (!DateTimeOffset.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var d)) throw new ApiError(-99);
        return end && s.Trim().Length <= 10 ? d.AddDays(1) : d; // a bare date as dateTo covers that whole day
    }

    // ---------------- users ----------------
    JsonObject UserJson(User u) => new()
    {
        ["account"] = u.Account, ["userId"] = u.Id, ["userToken"] = u.UserToken, ["loginType"] = u.LoginType,
        ["name"] = u.Name, ["nickname"] = u.Nickname, ["imageUrl"] = Abs(u.ImageUrl), ["phone"] = u.Phone,
        ["gender"] = u.Gender, ["exp"] = u.Exp, ["coin"] = u.Coins, ["level"] = u.Level, ["lvlexp"] = u.Lvlexp,
        ["lvlexpn"] = u.Lvlexpn, ["rankText"] = u.RankText, ["country"] = u.Country, ["province"] = u.Province,
        ["city"] = u.City, ["language"] = u.Language,
    };

    JsonObject Register(Req r, User _)
    {
        var token = Must(r.Str("userToken"));
        var account = r.Str("account") ?? "";
        if (S.UserByToken(token) != null || (account != "" && S.Users.Any(x => x.Account == account))) throw new ApiError(-3);
        var nick = r.Str("nickName") ?? "";
        int level = Math.Max(1, S.NewUser.Level);
        var u = new User
        {
            Id = S.Users.Select(x => x.Id).DefaultIfEmpty(0).Max() + 1, LoginType = r.Int("loginType", 1), Account = account,
            UserToken = token, Name = nick, Nickname = nick, Country = r.Str("country") ?? "", Province = r.Str("province") ?? "",
            City = r.Str("city") ?? "", Language = r.Str("language") ?? "", PushToken = r.Str("pushToken") ?? "",
            Coins = S.NewUser.Coins, Level = level,
            Exp = S.ExpPerLevel * level * (level - 1) / 2, Lvlexpn = S.ExpPerLevel * level, RankText = S.RankTextFor(level) ?? "",
        };
        S.Users.Add(u);
        return Ok(UserJson(u));
    }

    JsonObject Login(Req r, User _)
    {
        var u = S.UserByToken(Must(r.Str("userToken"))) ?? throw new ApiError(-1);
        if (r.Int("loginType") != u.LoginType) throw new ApiError(-12);
        u.SessionToken = Guid.NewGuid().ToString("N");
        S.Sessions[u.SessionToken] = u;
        u.PushToken = r.Str("pushToken") ?? "";
        return Ok(new JsonObject { ["sessionToken"] = u.SessionToken, ["userToken"] = u.UserToken, ["userId"] = u.Id });
    }

    JsonObject GetUser(Req r, User _) => Ok(UserJson(S.UserByToken(Must(r.Str("userToken"))) ?? throw new ApiError(-1)));

    /// <summary>Absent, empty or unchanged fields are no change; nothing changed answers 0.</summary>
    JsonObject UpdateUser(Req r, User _)
    {
        var u = S.UserByToken(Must(r.Str("userToken"))) ?? throw new ApiError(-1);
        var phone = r.Str("phone");
        if (!string.IsNullOrEmpty(phone) && phone != u.Phone && S.Users.Any(x => x != u && x.Phone == phone)) throw new ApiError(-11);
        int changes = 0;
        void Set(string key, Func<string> get, Action<string> set)
        {
            var v = r.Str(key);
            if (!string.IsNullOrEmpty(v) && v != get() && Abs(get()) != v) { set(v); changes++; }
        }
        Set("account", () => u.Account, v => u.Account = v);
        Set("name", () => u.Name, v => u.Name = v);
        Set("nickname", () => u.Nickname, v => u.Nickname = v);
        Set("phone", () => u.Phone, v => u.Phone = v);
        Set("imageUrl", () => u.ImageUrl, v => u.ImageUrl = v.StartsWith(baseUrl + "/") ? v[baseUrl.Length..] : v);
        if (r.Has("gender") && r.Int("gender") != u.Gender) { u.Gender = r.Int("gender"); changes++; }
        var o = Ok(UserJson(u));
        o["returnValue"] = changes > 0 ? 1 : 0;
        return o;
    }

    JsonObject RankList(Req r, User u)
    {
        Need(u);
        return Ok(Arr(S.Ranks.OrderBy(k => k.RankNr).Select(k => (JsonNode)new JsonObject
        {
            ["rankNr"] = k.RankNr, ["rankText"] = k.RankText, ["level"] = k.Level, ["unlocked"] = u.Level >= k.Level,
        })));
    }

    JsonObject RewardJson(Reward w, RewardProgress p) => new()
    {
        ["Id"] = w.Id, ["missionType"] = w.MissionType, ["name"] = w.Name, ["description"] = w.Description,
        ["limitStartTime"] = w.LimitStartTime, ["limitEndTime"] = w.LimitEndTime, ["amountGoal"] = w.AmountGoal,
        ["amountReached"] = p.AmountReached, ["coin"] = w.Coin, ["exp"] = w.Exp,
        ["state"] = p.AmountReached >= w.AmountGoal ? 1 : 0, ["assignmentState"] = p.AssignmentState,
    };

    /// <summary>assignmentState: 0 not enabled, 1 not reached, 2 claimable, 3 claimed.</summary>
    JsonObject RewardList(Req r, User u)
    {
        Need(u);
        var rows = S.Rewards.Select(w => (w, p: S.Progress(u, w)))
            .Where(x => !r.Flag("onlyAvailable") || x.p.AssignmentState is 1 or 2)
            .Where(x => !r.Flag("onlyNotAssigned") || x.p.AssignmentState == 0)
            .Where(x => !r.Flag("onlyAssigned") || x.p.AssignmentState >= 1)
            .Where(x => !r.Flag("onlyAchieved") || x.p.AssignmentState >= 2)
            .Select(x => (JsonNode)RewardJson(x.w, x.p)).ToList();
        var o = Ok(Arr(rows));
        o["count"] = rows.Count;
        return o;
    }

    JsonObject RewardReceive(Req r, User u)
    {
        Need(u);
        var w = Found(S.Rewards.FirstOrDefault(x => x.Id == Must(r.Int("rewardId"))));
        var p = S.Progress(u, w);
        if (p.AssignmentState != 2) throw new ApiError(-99);
        p.AssignmentState = 3;
        u.Coins += w.Coin;
        S.AddExp(u, w.Exp);
        return Ok(new JsonObject { ["reward"] = RewardJson(w, p), ["user"] = UserJson(u) });
    }

    /// <summary>status: 0 hidden (never listed), 1 not redeemable, 2 redeemable (and, for a user, affordable).</summary>
    int ProductStatus(Product p, User u) => p.Status == 2 && (u == null || u.Coins >= p.Coins) ? 2 : p.Status == 0 ? 0 : 1;

    JsonObject Products(Req r, User u)
    {
        var all = S.Products.Where(p => p.Status != 0 && (!r.Flag("onlyAvailable") || ProductStatus(p, u) == 2));
        var (rows, total, page) = Paged(all, r.Flag("paging"), r.Int("page", 1), r.Int("maxItems"), 20);
        return Ok(Arr(rows.Select(p => (JsonNode)new JsonObject
        {
            ["id"] = p.Id, ["name"] = p.Name, ["description"] = p.Description, ["imageUrl"] = Abs(p.ImageUrl),
            ["coins"] = p.Coins, ["status"] = ProductStatus(p, u),
        })), total, rows.Count, page);
    }

    JsonObject OrderProduct(Req r, User u)
    {
        Need(u);
        var p = S.Products.FirstOrDefault(x => x.Id == Must(r.Int("productId")));
        if (p == null || p.Status != 2) throw new ApiError(-99);
        if (p.Coins > u.Coins) throw new ApiError(-37);
        u.Coins -= p.Coins;
        return Ok(new JsonObject { ["orderId"] = ++S.LastOrderId, ["productId"] = p.Id, ["coins"] = p.Coins, ["coin"] = u.Coins });
    }

    // ---------------- news ----------------
    JsonObject NewsJson(News n, User u, bool includeContent = true) => new()
    {
        ["id"] = n.Id, ["title"] = n.Title, ["content"] = includeContent ? n.Content : "", ["imageUrl"] = Abs(n.ImageUrl),
        ["category"] = n.Category, ["region"] = n.Region, ["categoryName"] = n.Category, ["regionName"] = n.Region,
        ["likesCount"] = n.Likes, ["messagesCount"] = S.Messages.Count(m => m.NewsId == n.Id), ["sharesCount"] = n.Shares,
        ["newsDate"] = Iso(n.NewsDate), ["onSubscription"] = u?.SubscribedNews.Contains(n.Id) ?? false,
        ["userLike"] = u?.LikedNews.Contains(n.Id) ?? false, ["tags"] = Arr(n.Tags.Select(t => (JsonNode)t)),
    };

    JsonObject NewsList(Req r, User u)
    {
        IEnumerable<News> q = S.News;
        if (r.Flag("OnlySubscribed")) { Need(u); q = q.Where(n => u.SubscribedNews.Contains(n.Id)); }
        var cat = r.Str("categoey");
        if (!string.IsNullOrEmpty(cat)) q = q.Where(n => Eq(n.Category, cat));
        var region = r.Str("region");
        if (!string.IsNullOrEmpty(region)) q = q.Where(n => Eq(n.Region, region));
        var tags = (r.Str("tags") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (tags.Length > 0) q = q.Where(n => n.Tags.Any(t => tags.Any(x => Eq(x, t))));
        if (!r.Flag("includeNewsInTickerList", true)) q = q.Where(n => S.Ticker.All(t => t.NewsId != n.Id));
        q = q.OrderByDescending(n => n.NewsDate).ThenByDescending(n => n.Id);
        var (rows, total, page) = Paged(q, r.Flag("Paging"), r.Int("Page", 1), r.Int("maxItems"), 10);
        bool content = r.Flag("includeContent", true);
        return Ok(Arr(rows.Select(n => (JsonNode)NewsJson(n, u, content))), total, rows.Count, page);
    }

    static bool Eq(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

    JsonObject NewsDetails(Req r, User u)
    {
        var n = Found(S.FindNews(Must(r.Int("newsId"))));
        return Ok(NewsJson(n, u));
    }

    JsonObject NewsTicker(Req r, User u) => Ok(Arr(S.Ticker.OrderBy(t => t.Order).Select(t =>
    {
        var n = S.FindNews(t.NewsId);
        return (JsonNode)new JsonObject
        {
            ["order"] = t.Order, ["newsId"] = t.NewsId, ["title"] = t.Title ?? n?.Title ?? "",
            ["dateUpdate"] = t.DateUpdate ?? (n != null ? Iso(n.NewsDate) : Iso(S.Now)),
            ["bannerImageUrl"] = Abs(t.BannerImageUrl), ["newsImageUrl"] = Abs(string.IsNullOrEmpty(t.NewsImageUrl) ? n?.ImageUrl : t.NewsImageUrl),
        };
    })));

    JsonObject Like(Req r, User u, bool add)
    {
        Need(u);
        if (r.Int("type") != 1) throw new ApiError(-99);
        var n = Found(S.FindNews(Must(r.Int("newsId"))));
        if (add && u.LikedNews.Add(n.Id)) n.Likes++;
        if (!add && u.LikedNews.Remove(n.Id)) n.Likes = Math.Max(0, n.Likes - 1);
        return Ok(new JsonObject { ["newsId"] = n.Id, ["likesCount"] = n.Likes, ["userLike"] = add });
    }

    JsonObject Share(Req r, User u)
    {
        Need(u);
        if (r.Int("type") != 1) throw new ApiError(-99);
        var n = Found(S.FindNews(Must(r.Int("newsId"))));
        n.Shares++;
        return Ok(new JsonObject { ["newsId"] = n.Id, ["sharesCount"] = n.Shares });
    }

    JsonObject NewsSubscription(Req r, User u) => Subscribe(r, Need(u).SubscribedNews, Found(S.FindNews(Must(r.Int("id")))).Id);

    /// <summary>The news and match subscription toggles: `subscription` is the new state of id in the user's set.</summary>
    static JsonObject Subscribe<T>(Req r, HashSet<T> set, T id)
    {
        bool on = r.Flag("subscription");
        if (on) set.Add(id); else set.Remove(id);
        return Ok(new JsonObject { ["id"] = JsonValue.Create(id), ["subscription"] = on });
    }

    // ---------------- messages (news, matches, videos) ----------------
    Func<Msg, bool> NewsOwner(Req r) { var n = Found(S.FindNews(Must(r.Int("newsId")))); return m => m.NewsId == n.Id; }
    Func<Msg, bool> MatchOwner(Req r) { var x = Found(S.FindMatch(Must(r.Str("matchFennoliaId")))); return m => m.FennoliaId == x.FennoliaId; }
    Func<Msg, bool> VideoOwner(Req r) { var v = Found(S.FindVideo(Must(r.Int("liveStreamLinkId")))); return m => m.VideoId == v.Id; }

    /// <summary>MSG shape: parentId is "" for a top-level message, else the parent's id.</summary>
    JsonNode MsgJson(Msg m)
    {
        var a = S.UserById(m.User);
        return new JsonObject
        {
            ["id"] = m.Id, ["parentId"] = m.ParentId > 0 ? (JsonNode)m.ParentId : "", ["userId"] = m.User, ["userName"] = a?.Name ?? "",
            ["userNickname"] = a?.Nickname ?? "", ["userImageUrl"] = Abs(a?.ImageUrl), ["message"] = m.Message, ["messageDate"] = Iso(m.Date),
        };
    }

    /// <summary>Every message of the owner, replies too, flat and newest first.</summary>
    JsonArray MsgList(Func<Msg, bool> owner) =>
        Arr(S.Messages.Where(owner).OrderByDescending(m => m.Date).ThenByDescending(m => m.Id).Select(MsgJson));

    /// <summary>MSGSAVE: message.message is the text of a new top-level message.</summary>
    JsonObject SaveMsg(Req r, User u, Action<Msg> setOwner)
    {
        Need(u);
        var text = new Req((JsonObject)r.Node("message")).Str("message");
        if (string.IsNullOrWhiteSpace(text)) throw new ApiError(-5);
        var msg = new Msg { Id = S.Messages.Select(m => m.Id).DefaultIfEmpty(0).Max() + 1, User = u.Id, Message = text, Date = S.Now };
        setOwner(msg);
        S.Messages.Add(msg);
        return Ok(MsgJson(msg));
    }

    // ---------------- leagues, teams, players ----------------
    JsonObject Leagues(Req r, User u) => Ok(Arr(S.Leagues.Where(l => !r.Flag("top5only") || l.IsTop5).Select(l => (JsonNode)new JsonObject
    {
        ["id"] = l.Id, ["code"] = l.Code.ToString(CultureInfo.InvariantCulture), ["name"] = l.Name, ["flagUrl"] = l.FlagUrl, ["logoUrl"] = l.LogoUrl, ["isTop5"] = l.IsTop5,
    })));

    static bool InRange(int v, int from, int to) => (from <= 0 || v >= from) && (to <= 0 || v <= to) && (from <= 0 && to <= 0 || v > 0);

    bool LeagueFilter(Req r, int leagueCode)
    {
        var l = S.FindLeague(leagueCode);
        return (r.Int("leagueId") == 0 || l?.Id == r.Int("leagueId"))
            && (string.IsNullOrEmpty(r.Str("leagueCode")) || r.Str("leagueCode") == leagueCode.ToString(CultureInfo.InvariantCulture))
            && (!r.Flag("leagueTop5only") || l?.IsTop5 == true);
    }

    JsonObject TeamJson(Team t)
    {
        var l = S.FindLeague(t.League);
        var c = S.FindCountry(t.Country);
        return new JsonObject
        {
            ["id"] = t.Id, ["code"] = t.Code, ["name"] = t.Name, ["logoUrl"] = t.LogoUrl, ["leagueId"] = l?.Id ?? 0,
            ["leagueCode"] = t.League, ["leagueName"] = l?.Name ?? "", ["countryId"] = t.Country, ["countryName"] = c?.Name ?? "",
            ["countryFlagUrl"] = c?.FlagUrl ?? "", ["globalRanking"] = t.GlobalRanking, ["regionRanking"] = t.RegionRanking,
            ["lastWins"] = t.LastWins, ["lastLoss"] = t.LastLoss, ["winLoss"] = t.WinLoss, ["fb"] = t.Fb, ["ft"] = t.Ft,
            ["fd"] = t.Fd, ["fbaron"] = t.Fbaron, ["fh"] = t.Fh, ["towerDiffAt20"] = t.TowerDiffAt20,
            ["dragonAt20"] = t.DragonAt20, ["goldDiffAt25"] = t.GoldDiffAt25, ["description"] = t.Description,
        };
    }

    JsonObject Teams(Req r, User u)
    {
        var search = r.Str("teamNameSearch");
        var q = S.Teams.Where(t => LeagueFilter(r, t.League)
            && (r.Int("countryId") == 0 || t.Country == r.Int("countryId"))
            && (r.Int("teamId") == 0 || t.Id == r.Int("teamId"))
            && (string.IsNullOrEmpty(r.Str("teamCode")) || Eq(t.Code, r.Str("teamCode")))
            && (string.IsNullOrEmpty(search) || t.Name.Contains(search, StringComparison.OrdinalIgnoreCase) || t.Code.Contains(search, StringComparison.OrdinalIgnoreCase))
            && InRange(t.GlobalRanking, r.Int("globalRankingFrom"), r.Int("globalRankingTo"))
            && InRange(t.RegionRanking, r.Int("regionRankFrom"), r.Int("regionRankTo")));
        return Ok(Arr(q.OrderBy(t => t.GlobalRanking > 0 ? t.GlobalRanking : int.MaxValue).ThenBy(t => t.Id).Select(t => (JsonNode)TeamJson(t))));
    }

    JsonObject Players(Req r, User u)
    {
        var search = r.Str("playerNameSearch");
        var q = S.Players.Where(p =>
        {
            var t = S.FindTeam(p.Team);
            var role = S.Roles.FirstOrDefault(x => x.Id == p.Role);
            return (t == null ? !r.Has("leagueId") && !r.Has("leagueCode") && !r.Flag("leagueTop5only") : LeagueFilter(r, t.League))
                && (r.Int("roleId") == 0 || p.Role == r.Int("roleId"))
                && (string.IsNullOrEmpty(r.Str("roleNameEn")) || Eq(role?.NameEn, r.Str("roleNameEn")))
                && (r.Int("countryId") == 0 || p.Country == r.Int("countryId"))
                && (r.Int("teamId") == 0 || p.Team == r.Int("teamId"))
                && (r.Int("playerId") == 0 || p.Id == r.Int("playerId"))
                && (string.IsNullOrEmpty(search) || p.Name.Contains(search, StringComparison.OrdinalIgnoreCase))
                && InRange(p.GlobalRanking, r.Int("globalRankingFrom"), r.Int("globalRankingTo"))
                && InRange(p.RegionRanking, r.Int("regionRankFrom"), r.Int("regionRankTo"));
        });
        return Ok(Arr(q.OrderBy(p => p.Team).ThenBy(p => p.Role).ThenBy(p => p.Id).Select(p =>
        {
            var t = S.FindTeam(p.Team);
            var l = t != null ? S.FindLeague(t.League) : null;
            var c = S.FindCountry(p.Country);
            var role = S.Roles.FirstOrDefault(x => x.Id == p.Role);
            return (JsonNode)new JsonObject
            {
                ["id"] = p.Id, ["playerName"] = p.Name, ["playerImageUrl"] = p.ImageUrl, ["roleId"] = p.Role,
                ["roleName"] = role?.Name ?? "", ["roleNameEn"] = role?.NameEn ?? "", ["leagueId"] = l?.Id ?? 0,
                ["leagueName"] = l?.Name ?? "", ["countryId"] = p.Country, ["countryName"] = c?.Name ?? "",
                ["countryFlagUrl"] = c?.FlagUrl ?? "", ["teamId"] = p.Team, ["teamName"] = t?.Name ?? "",
                ["teamLogoUrl"] = t?.LogoUrl ?? "", ["globalRanking"] = p.GlobalRanking, ["regionRanking"] = p.RegionRanking,
                ["winLoss"] = p.WinLoss, ["avgKillParticipation"] = p.AvgKillParticipation, ["cs15Min"] = p.Cs15Min, ["carry"] = p.Carry,
            };
        })));
    }

    /// <summary>queryType 1 (or absent): the player's heroes, most used first.</summary>
    JsonObject PlayerHeroes(Req r, User u)
    {
        if (r.Int("queryType", 1) != 1) throw new ApiError(-99);
        var name = r.Str("playerName");
        if (r.Int("playerId") == 0 && string.IsNullOrEmpty(name)) throw new ApiError(-5);
        var p = Found(S.Players.FirstOrDefault(x => r.Int("playerId") != 0 ? x.Id == r.Int("playerId") : Eq(x.Name, name)));
        return Ok(Arr(p.HeroStats.OrderByDescending(h => h.UsageCount).ThenBy(h => h.Hero).Select(h =>
        {
            var hero = S.Heroes.FirstOrDefault(x => x.Id == h.Hero);
            return (JsonNode)new JsonObject
            {
                ["playerId"] = p.Id, ["playerName"] = p.Name, ["heroId"] = h.Hero, ["heroName"] = hero?.Name ?? "",
                ["heroImageUrl"] = hero?.ImageUrl ?? "", ["usageCount"] = h.UsageCount, ["winRate"] = h.WinRate, ["kda"] = h.Kda,
                ["kill"] = h.Kill, ["death"] = h.Death, ["assist"] = h.Assist, ["cs15Min"] = h.Cs15Min, ["carry"] = h.Carry,
                ["troll"] = h.Troll, ["feed"] = h.Feed,
            };
        })));
    }

    // ---------------- matches ----------------
    static string Flip(string ab) => ab?.Split(':') is [var a, var b] ? b + ":" + a : ab ?? "";

    /// <summary>MATCH row seen from `side` (a team of the match; else the home team). `won` is from the
    /// teamId side when direction is 1, else from the opponent's side (the app inverts it then).</summary>
    JsonObject MatchJson(Match m, int side, int direction, User u)
    {
        bool flip = side == m.Away && side != m.Home;
        int t = flip ? m.Away : m.Home, o = flip ? m.Home : m.Away, sign = flip ? -1 : 1;
        var tt = S.FindTeam(t); var ot = S.FindTeam(o); var l = S.FindLeague(m.League); var st = m.Stats;
        bool teamWon = m.Status == 1 && m.Winner == t;
        return new JsonObject
        {
            ["id"] = m.Id, ["fennoliaId"] = m.FennoliaId, ["status"] = m.Status,
            ["onSubscription"] = u?.SubscribedMatches.Contains(m.FennoliaId) ?? false, ["direction"] = direction,
            ["startDate"] = Iso(m.StartDate), ["teamId"] = t, ["teamCode"] = tt?.Code ?? "", ["teamName"] = tt?.Name ?? "",
            ["teamLogoUrl"] = tt?.LogoUrl ?? "", ["opponentTeamId"] = o, ["opponentTeamCode"] = ot?.Code ?? "",
            ["opponentTeamName"] = ot?.Name ?? "", ["opponentTeamLogoUrl"] = ot?.LogoUrl ?? "", ["leagueId"] = l?.Id ?? 0,
            ["leagueCode"] = m.League.ToString(CultureInfo.InvariantCulture), ["leagueName"] = l?.Name ?? "",
            ["leagueLogoUrl"] = l?.LogoUrl ?? "", ["matchType"] = "BO" + m.BestOf, ["bestOf"] = m.BestOf,
            ["predictAvsB"] = flip ? Flip(m.PredictAvsB) : m.PredictAvsB ?? "",
            ["matchResult"] = m.Status == 1 ? (flip ? Flip(m.MatchResult) : m.MatchResult ?? "") : "",
            ["gameRound"] = m.GameRound, ["won"] = m.Status == 1 && (direction == 1 ? teamWon : !teamWon),
            ["fb"] = st?.Fb == t, ["ft"] = st?.Ft == t, ["fd"] = st?.Fd == t, ["fbaron"] = st?.Fbaron == t, ["fh"] = st?.Fh == t,
            ["towerDiffAt20"] = sign * (st?.TowerDiffAt20 ?? 0),
            ["tower20"] = st == null ? 0 : flip ? st.TowersAt20 - st.TowerDiffAt20 : st.TowersAt20,
            ["dragonsAt20"] = sign * (st?.DragonDiffAt20 ?? 0), ["goldDiffAt25"] = sign * (st?.GoldDiffAt25 ?? 0),
            ["canBet"] = S.MatchCanBet(m), ["hasBets"] = u != null && HasBets(u, m),
        };
    }

    bool HasBets(User u, Match m) => S.Bets.Any(b => b.User == u.Id && S.FindRound(b.BetItemDefId).item?.FennoliaId == m.FennoliaId);

    /// <summary>A team filter by id, or by code (an unknown code matches nothing: -1).</summary>
    int TeamArg(Req r, string idKey, string codeKey)
    {
        int id = r.Int(idKey);
        var code = r.Str(codeKey);
        if (id > 0 || string.IsNullOrEmpty(code)) return Math.Max(0, id);
        return S.FindTeamByCode(code)?.Id ?? -1;
    }

    IEnumerable<Match> DateFilter(Req r, IEnumerable<Match> q)
    {
        var from = Date(r, "dateFrom", false); var to = Date(r, "dateTo", true);
        return q.Where(m => (from == null || m.StartDate >= from) && (to == null || m.StartDate < to || m.StartDate == to));
    }

    /// <summary>Match rows; an empty list is [{}] (the app tests data[0].startDate).</summary>
    JsonObject MatchRows(List<Match> rows, Func<Match, int> side, int direction, User u, int total, int page, bool withTotals = true)
    {
        var data = rows.Count == 0 ? new JsonArray(new JsonObject()) : Arr(rows.Select(m => (JsonNode)MatchJson(m, side(m), direction, u)));
        return withTotals ? Ok(data, total, rows.Count, page) : Ok(data);
    }

    JsonObject AllMatches(Req r, User u)
    {
        int team = TeamArg(r, "teamId", "teamCode"), opp = TeamArg(r, "opponentTeamId", "opponentTeamCode");
        IEnumerable<Match> q = S.Matches;
        if (team != 0) q = q.Where(m => m.Home == team || m.Away == team);
        if (opp != 0) q = q.Where(m => m.Home == opp || m.Away == opp);
        if (r.Flag("onlyUpcoming")) q = q.Where(m => m.Status == 0);
        if (r.Flag("onlyFinished")) q = q.Where(m => m.Status == 1);
        if (r.Flag("onlySubscribed")) { Need(u); q = q.Where(m => u.SubscribedMatches.Contains(m.FennoliaId)); }
        var leagues = (r.Node("teamLeagueCodes") as JsonArray)?.Select(x => int.Parse((string)x, CultureInfo.InvariantCulture)).ToList();
        if (leagues?.Count > 0) q = q.Where(m => leagues.Contains(m.League));
        q = DateFilter(r, q);
        q = r.Flag("orderDateDescending", true)
            ? q.OrderByDescending(m => m.StartDate).ThenByDescending(m => m.Id)
            : q.OrderBy(m => m.StartDate).ThenBy(m => m.Id);
        var (rows, total, page) = Paged(q, r.Flag("Paging"), r.Int("Page", 1), r.Int("maxItems"), 20);
        int dir = r.Int("direction", 1);
        return MatchRows(rows, m => team > 0 ? team : opp > 0 ? (m.Home == opp ? m.Away : m.Home) : m.Home, dir, u, total, page);
    }

    /// <summary>A page of matches seen from the team's side (else the home side), totals only when paged.</summary>
    JsonObject TeamSideRows(Req r, IEnumerable<Match> q, int team, User u)
    {
        bool paging = r.Flag("Paging");
        var (rows, total, page) = Paged(q, paging, r.Int("Page", 1), r.Int("maxItems"), 20);
        return MatchRows(rows, m => team > 0 ? team : m.Home, 1, u, total, page, paging);
    }

    /// <summary>A team's matches (any status), newest first; teamId 0 = every team, matchId > 0 = that match.</summary>
    JsonObject TeamMatches(Req r, User u)
    {
        int team = TeamArg(r, "teamId", "teamCode"), matchId = r.Int("matchId");
        var q = DateFilter(r, S.Matches.Where(m => (team == 0 || m.Home == team || m.Away == team) && (matchId <= 0 || m.Id == matchId)))
            .OrderByDescending(m => m.StartDate).ThenByDescending(m => m.Id);
        return TeamSideRows(r, q, team, u);
    }

    /// <summary>Matches still to come (status 0, after the clock), soonest first; matchType "BO3"/"3" filters on best-of.</summary>
    JsonObject UpcomingMatches(Req r, User u)
    {
        int team = TeamArg(r, "teamId", "teamCode");
        var type = (r.Str("matchType") ?? "").Trim().ToUpperInvariant().Replace("BO", "");
        var q = DateFilter(r, S.Matches.Where(m => m.Status == 0 && m.StartDate > S.Now && (team == 0 || m.Home == team || m.Away == team)
                && (type == "" || type == m.BestOf.ToString(CultureInfo.InvariantCulture))))
            .OrderBy(m => m.StartDate).ThenBy(m => m.Id);
        return TeamSideRows(r, q, team, u);
    }

    /// <summary>The team's rates over its last `range` finished matches (0 = all), from the match results and stats.</summary>
    JsonObject TeamStats(Req r, User u)
    {
        int id = TeamArg(r, "teamId", "teamCode");
        if (id == 0) throw new ApiError(-5);
        var t = Found(S.FindTeam(id));
        var q = S.Matches.Where(m => m.Status == 1 && (m.Home == id || m.Away == id)).OrderByDescending(m => m.StartDate).ToList();
        int range = r.Int("range");
        if (range > 0) q = q.Take(range).ToList();
        var withStats = q.Where(m => m.Stats != null).ToList();
        double Rate(Func<MatchStats, int> who) => withStats.Count == 0 ? 0 : R1(100.0 * withStats.Count(m => who(m.Stats) == id) / withStats.Count);
        double Avg(Func<MatchStats, double> v) => withStats.Count == 0 ? 0 : R1(withStats.Average(m => (m.Home == id ? 1 : -1) * v(m.Stats)));
        int gamesWon = 0, gamesLost = 0;
        foreach (var m in q)
            if ((m.Home == id ? m.MatchResult : Flip(m.MatchResult))?.Split(':') is [var a, var b] && int.TryParse(a, out var x) && int.TryParse(b, out var y))
            { gamesWon += x; gamesLost += y; }
        int wins = q.Count(m => m.Winner == id);
        return Ok(new JsonObject
        {
            ["teamId"] = t.Id, ["teamCode"] = t.Code, ["teamName"] = t.Name, ["range"] = range, ["matches"] = q.Count,
            ["wins"] = wins, ["losses"] = q.Count - wins, ["winRate"] = q.Count == 0 ? 0 : R1(100.0 * wins / q.Count),
            ["gamesWon"] = gamesWon, ["gamesLost"] = gamesLost, ["fb"] = Rate(s => s.Fb), ["ft"] = Rate(s => s.Ft),
            ["fd"] = Rate(s => s.Fd), ["fbaron"] = Rate(s => s.Fbaron), ["fh"] = Rate(s => s.Fh),
            ["towerDiffAt20"] = Avg(s => s.TowerDiffAt20), ["dragonAt20"] = Avg(s => s.DragonDiffAt20), ["goldDiffAt25"] = Avg(s => s.GoldDiffAt25),
        });
    }

    JsonObject MatchSubscription(Req r, User u) => Subscribe(r, Need(u).SubscribedMatches, Found(S.FindMatch(Must(r.Str("id")))).FennoliaId);

    // ---------------- videos ----------------
    JsonObject Videos(Req r, User u)
    {
        int days = r.Int("maxAgeDays");
        var q = S.Videos.Where(v => (!r.Flag("onlyLive") || v.IsLive) && (!r.Flag("onlyBanners") || v.Banner)
                && (days <= 0 || v.StreamStartTime >= S.Now.AddDays(-days)))
            .OrderByDescending(v => v.StreamStartTime).ThenByDescending(v => v.Id);
        var (rows, total, page) = Paged(q, r.Flag("paging"), r.Int("page", 1), r.Int("maxItem"), 10);
        return Ok(Arr(rows.Select(v => (JsonNode)new JsonObject
        {
            ["id"] = v.Id, ["roomNumber"] = v.RoomNumber, ["title"] = v.Title, ["imageUrl"] = Abs(v.ImageUrl), ["url"] = v.Url,
            ["viewsCount"] = v.ViewsCount, ["streamHostUserName"] = v.StreamHostUserName,
            ["streamStartTime"] = Iso(v.StreamStartTime), ["isLive"] = v.IsLive, ["banner"] = v.Banner,
        })), total, rows.Count, page);
    }

    /// <summary>Counts a view; guests (no token) count too.</summary>
    JsonObject WatchVideo(Req r, User u)
    {
        var v = Found(S.FindVideo(Must(r.Int("liveStreamLinkId"))));
        v.ViewsCount++;
        return Ok(new JsonObject { ["id"] = v.Id, ["viewsCount"] = v.ViewsCount, ["url"] = v.Url });
    }

    // ---------------- bets ----------------
    (BetItem item, BetRound round) RoundArg(Req r)
    {
        var x = S.FindRound(Must(r.Int("betItemDefId")));
        return x.item == null ? throw new ApiError(-99) : x;
    }

    JsonArray CanWin(BetItem item, int coins) =>
        Arr(item.Choices.Select(c => (JsonNode)(int)Math.Floor(coins * c.Rate + 1e-9)));

    JsonArray CoinRows(BetItem item, IEnumerable<int> amounts) =>
        Arr(amounts.Select(c => (JsonNode)new JsonObject { ["coins"] = c, ["canWin"] = CanWin(item, c) }));

    bool UserCanBet(User u, BetItem item, BetRound rd) => S.RoundOpen(item, rd) && S.AllowedCoins(u, item, rd).Count > 0;

    JsonObject BetItems(Req r, User u)
    {
        var m = Found(S.FindMatch(Must(r.Str("fennoliaId"))));
        int type = r.Int("gameRoundBetType");
        var items = S.BetItems.Where(i => i.FennoliaId == m.FennoliaId && (type == 0 || i.GameRoundBetType == type)
            && (!r.Flag("onlySpecialItems") || i.Special) && (!r.Flag("onlyGameItems") || !i.Special)).ToList();
        var rows = Arr(items.Select(i => (JsonNode)new JsonObject
        {
            ["id"] = i.Id, ["fennoliaId"] = i.FennoliaId, ["special"] = i.Special, ["gameRoundBetType"] = i.GameRoundBetType,
            ["betTypeNr"] = i.BetTypeNr, ["title"] = i.Title, ["description"] = i.Description, ["choiceType"] = i.ChoiceType,
            ["choicesCount"] = i.Choices.Count,
            ["rounds"] = Arr(i.Rounds.Select(rd => (JsonNode)new JsonObject
            {
                ["round"] = rd.Round, ["id"] = rd.Id, ["canBet"] = UserCanBet(u, i, rd), ["coinsSet"] = S.Staked(u, rd.Id),
                ["choiceSet"] = u == null ? 0 : S.Bets.Where(b => b.User == u.Id && b.BetItemDefId == rd.Id).OrderByDescending(b => b.Coins).Select(b => b.Choice).FirstOrDefault(),
            })),
        }));
        return Ok(new JsonObject { ["fennoliaId"] = m.FennoliaId, ["betItemsCount"] = items.Count, ["betItems"] = rows });
    }

    /// <summary>The round's choices and, with includeCoinItems, the ladder amounts the user may still add.</summary>
    JsonObject BetChoices(Req r, User u)
    {
        var (item, rd) = RoundArg(r);
        var allowed = S.AllowedCoins(u, item, rd);
        return Ok(new JsonObject
        {
            ["betItemDefId"] = rd.Id, ["canBet"] = S.RoundOpen(item, rd) && allowed.Count > 0, ["coinsSet"] = S.Staked(u, rd.Id),
            ["choiceSet"] = u == null ? 0 : S.Bets.Where(b => b.User == u.Id && b.BetItemDefId == rd.Id).Select(b => b.Choice).FirstOrDefault(),
            ["choicesCount"] = item.Choices.Count, ["teamLogoBaseUrl"] = item.TeamLogoBaseUrl ?? S.TeamLogoBaseUrl,
            ["playerHeadBaseUrl"] = item.PlayerHeadBaseUrl ?? S.PlayerHeadBaseUrl,
            ["choices"] = Arr(item.Choices.Select((c, i) => (JsonNode)new JsonObject
            {
                ["title"] = c.Title, ["choiceType"] = c.ChoiceType != 0 ? c.ChoiceType : item.ChoiceType,
                ["value"] = c.Value != 0 ? c.Value : i + 1, ["rate"] = c.Rate, ["url"] = c.Url,
            })),
            ["coinChoices"] = r.Flag("includeCoinItems", true) ? CoinRows(item, allowed) : new JsonArray(),
        });
    }

    /// <summary>For raising a bet: the ladder amounts still allowed; count 0 when the stake is at the maximum.</summary>
    JsonObject CoinChoices(Req r, User u)
    {
        Need(u);
        var (item, rd) = RoundArg(r);
        if (!S.RoundOpen(item, rd)) throw new ApiError(-43);
        var allowed = S.AllowedCoins(u, item, rd);
        var o = Ok(CoinRows(item, allowed));
        o["count"] = allowed.Count;
        return o;
    }

    JsonObject SetBet(Req r, User u)
    {
        Need(u);
        var (item, rd) = RoundArg(r);
        int choice = Must(r.Int("betChoice")), coins = Must(r.Int("coins"));
        if (choice < 1 || choice > item.Choices.Count || coins < 0) throw new ApiError(-99);
        var m = S.FindMatch(item.FennoliaId);
        if (m == null || m.Status == 2) throw new ApiError(-38);
        if (m.Status == 1 || rd.Result > 0) throw new ApiError(-39);
        if (m.StartDate <= S.Now) throw new ApiError(-42);
        if (!rd.CanBet) throw new ApiError(-43);
        if (coins > u.Coins) throw new ApiError(-37);
        if (S.Staked(u, rd.Id) + coins > S.LadderMax(item)) throw new ApiError(-41);
        u.Coins -= coins;
        var bet = S.Bets.FirstOrDefault(b => b.User == u.Id && b.BetItemDefId == rd.Id && b.Choice == choice);
        if (bet == null)
            S.Bets.Add(bet = new Bet { Id = S.Bets.Select(b => b.Id).DefaultIfEmpty(0).Max() + 1, User = u.Id, BetItemDefId = rd.Id, Choice = choice });
        bet.Coins += coins;
        bet.BetTime = S.Now;
        var o = Ok(BetRow(bet, u));
        o["coin"] = u.Coins;
        return o;
    }

    /// <summary>One BetListData row (ChoiceText capital C, resultChoice a string, choiceImage "" for non-team choices).</summary>
    JsonObject BetRow(Bet b, User u)
    {
        var (item, rd) = S.FindRound(b.BetItemDefId);
        var m = S.FindMatch(item.FennoliaId);
        var c = item.Choices.ElementAtOrDefault(b.Choice - 1) ?? new BetChoice { Title = "", Url = "" };
        int status = S.BetStatus(item, rd), canWin = (int)Math.Floor(b.Coins * c.Rate + 1e-9);
        bool won = rd.Result > 0 && status != 5 && rd.Result == b.Choice;
        var logoBase = item.TeamLogoBaseUrl ?? S.TeamLogoBaseUrl;
        return new JsonObject
        {
            ["id"] = b.Id, ["special"] = item.Special, ["fennoliaId"] = item.FennoliaId, ["specialBetItemId"] = item.Special ? item.Id.ToString(CultureInfo.InvariantCulture) : "",
            ["betTypeNr"] = item.BetTypeNr, ["round"] = rd.Round, ["betItemDefId"] = rd.Id,
            ["eventTime"] = Iso(m?.StartDate ?? S.Now),
            ["betItemTitle"] = $"{S.FindTeam(m?.Home ?? 0)?.Name} VS {S.FindTeam(m?.Away ?? 0)?.Name} {item.Title}".Trim(),
            ["betTime"] = Iso(b.BetTime), ["choice"] = b.Choice, ["ChoiceText"] = c.Title, ["betRate"] = c.Rate, ["coins"] = b.Coins,
            ["coinsCanBet"] = Math.Max(0, S.LadderMax(item) - S.Staked(u, rd.Id)), ["coinsCanWin"] = canWin, ["status"] = status,
            ["canBet"] = UserCanBet(u, item, rd), ["won"] = won, ["coinsWon"] = won ? canWin : 0,
            ["resultChoice"] = rd.Result > 0 ? rd.Result.ToString(CultureInfo.InvariantCulture) : "",
            ["resultChoiceText"] = rd.Result > 0 ? item.Choices.ElementAtOrDefault(rd.Result - 1)?.Title ?? "" : "",
            ["choiceImage"] = !string.IsNullOrEmpty(logoBase) && !string.IsNullOrEmpty(c.Url) ? logoBase + c.Url : "",
        };
    }

    /// <summary>Open bets: undrawn (status 1-2); closed: drawn or cancelled (3-5). maxAge in days against betTime.</summary>
    JsonObject BetList(Req r, User u)
    {
        Need(u);
        var fid = r.Str("fennoliaId"); var special = r.Str("specialBetItemId");
        int maxAge = r.Int("maxAge");
        var q = S.Bets.Where(b => b.User == u.Id && S.FindRound(b.BetItemDefId).item != null).Select(b => (b, x: S.FindRound(b.BetItemDefId)))
            .Where(t => string.IsNullOrEmpty(fid) || t.x.item.FennoliaId == fid)
            .Where(t => string.IsNullOrEmpty(special) || t.x.item.Special && (t.x.item.Id.ToString(CultureInfo.InvariantCulture) == special || t.x.round.Id.ToString(CultureInfo.InvariantCulture) == special))
            .Where(t => !r.Flag("onlyOpenBets") || S.BetStatus(t.x.item, t.x.round) <= 2)
            .Where(t => !r.Flag("onlyClosedBets") || S.BetStatus(t.x.item, t.x.round) >= 3)
            .Where(t => maxAge <= 0 || t.b.BetTime >= S.Now.AddDays(-maxAge))
            .Select(t => t.b).OrderByDescending(b => b.BetTime).ThenByDescending(b => b.Id);
        var (rows, total, page) = Paged(q, r.Flag("paging", true), r.Int("page", 1), r.Int("maxItems"), 20);
        return Ok(Arr(rows.Select(b => (JsonNode)BetRow(b, u))), total, rows.Count, page);
    }

    JsonObject BetStatistics(Req r, User u)
    {
        Need(u);
        int won = 0, lost = 0;
        foreach (var b in S.Bets.Where(b => b.User == u.Id))
        {
            var (item, rd) = S.FindRound(b.BetItemDefId);
            if (item == null) continue;
            int status = S.BetStatus(item, rd);
            if (status <= 2 || status == 5) continue;
            if (rd.Result == b.Choice) won++;
            else lost++;
        }
        return Ok(new JsonObject { ["betsWon"] = won, ["betsLost"] = lost });
    }
}
