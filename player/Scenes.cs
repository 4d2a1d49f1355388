// The scenes of the app built in code, as the scene files and prefabs would hold them: one helper (Add)
// makes the objects a component's serialized fields point at, the builders set what the inspector would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using cn.sharesdk.unity3d;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

namespace Player
{
    public static class Scenes
    {
        /// <summary>
        /// Written into AppManager's AppToken field by BuildRoot.
        /// </summary>
        public const string AppToken = "evvirix-app-token";
        /// <summary>
        /// The x position Page gives pages that slide in with a CutAnimation.
        /// </summary>
        public const float OffScreenX = 1080f;

        /// <summary>Sets the device (data folder, WeChat identity "OPENID:NAME", picked image), builds the
        /// persistent root, registers the scene builders, loads SceneLogin and runs frames until idle.</summary>
        public static void Boot(string serverUrl, string dataDir, string wechat = null, string pickImage = null)
        {
            // The folder is created (a no-op if it exists) before it becomes persistentDataPath.
            Directory.CreateDirectory(dataDir);
            Application.persistentDataPath = dataDir;
            if (!string.IsNullOrEmpty(wechat))
            {
                // The identity is split at its first colon, and without a colon the whole string
                // is both id and name: "id7:player" gives id "id7" and name "player", while "id7"
                // gives "id7" for both.
                int colon = wechat.IndexOf(':');
                ShareSDK.SignedInOpenId = colon < 0 ? wechat : wechat.Substring(0, colon);
                ShareSDK.SignedInName = colon < 0 ? wechat : wechat.Substring(colon + 1);
            }
            // An empty path counts as no picked image.
            MediaLibrary.PickedImagePath = string.IsNullOrEmpty(pickImage) ? null : pickImage;
            // The root comes first because scene builders read MainSetting.s_instance
            // (SceneVideo._Menu in Inspector). Every builder is registered before the first
            // LoadScene.
            BuildRoot(serverUrl);
            SceneManager.Register("SceneLogin", Login);
            SceneManager.Register("SceneGame", Game);
            SceneManager.Register("SceneNews", News);
            SceneManager.Register("SceneVideo", Video);
            SceneManager.Register("SceneMember", Member);
            SceneManager.LoadScene("SceneLogin");
            Engine.RunUntilIdle();
        }

        static void BuildRoot(string serverUrl)
        {
            // The root stays inactive while every component is added and filled, and is activated
            // only at the end, once the whole tree is wired.
            var root = new GameObject("Main");
            root.SetActive(false);
            var app = (AppManager)Add(root, typeof(AppManager));
            // Set writes by reflection, so these fields need not be public; it throws if a name is
            // missing.
            Set(app, "ServerUrl", serverUrl);
            Set(app, "AppToken", AppToken);
            // Four colors each, filled before Add could default them to two.
            app.FontColor = new[] { Color.white, Color.gray, Color.black, new Color(1f, 0.6f, 0f) };
            app.ButtonColor = new[] { new Color(0.2f, 0.2f, 0.2f), Color.gray, Color.black, new Color(1f, 0.6f, 0f) };
            Add(root, typeof(DataCenter));
            var main = (MainSetting)Add(root, typeof(MainSetting));
            Page(main._Loading);
            Page(main._Menu);
            Tabs(main._Menu.BtnSwitch, "game:赛事", "video:视频", "news:资讯", "member:我的");
            var leagues = main.leaguesSelectPanel;
            // The close button is wired before Page deactivates the panel.
            On(Button(leagues, "btnClose"), leagues.OnClose);
            Page(leagues);
            Add(root, typeof(evviRixAPI));
            // DialogWindow sits on its own child object, not on the root.
            Add(Child(root, "DialogWindow"), typeof(DialogWindow));
            Add(root, typeof(MobileTopEscape));
            Add(root, typeof(JPushInit));
            Add(root, typeof(SpriteManager));
            root.SetActive(true);
        }

        static void Login()
        {
            var login = Scene<Panel_Login>();
            On(Button(login, "btnWeChat"), login.loginShare.DoAuthorize);
            Open(login);
        }

        static void Game()
        {
            var game = Scene<Panel_Game>();
            Tabs(game.BtnSwitch, "watch:赛程", "result:赛果", "rank:排名");
            // Each of the three game lists gets its own item type on its filler.
            game.gameWatch._Filler.teamItemType = TeamItemType.UpcomeList;
            game.gameResult._Filler.teamItemType = TeamItemType.EndList;
            game.myGame._Filler.teamItemType = TeamItemType.MyList;
            // Each paged list gets a LoadTrigger with its own load type, the setup the scroll
            // command drives.
            Trigger(game.gameWatch.listScrollRect, LoadSceneType.GAMES_UPCOME);
            Trigger(game.gameResult.listScrollRect, LoadSceneType.GAMES_END);
            Trigger(game.myGame.listScrollRect, LoadSceneType.GAMES_MY);
            var detail = game.gameDetail;
            Tabs(detail.BtnSwitch, "bet:竞猜", "record:战绩", "comment:评论");
            On(detail.nowGridItem.btnGamble, detail.nowGridItem.OpenGamble);
            // scrollContent is moved under the record page, keeping its local layout.
            detail.scrollContent.transform.SetParent(detail.gameDetailRecord.transform, false);
            Trigger(detail.gambleDetail.listScrollRect, LoadSceneType.BET_DETAIL);
            // Five and eight siblings with the same name, addressed in paths as betRound[0] to
            // betRound[4] and item[0] to item[7].
            detail.gambleMore.betRound = Many<Gamble_Check>(detail.gambleMore, "betRound", 5);
            game.gameData.GameDataGridItemList = Many<GameDataGridItem>(game.gameData, "item", 8).ToList();
            game.teamMemberDetail.teamMemberItem.playerItemType = PlayerItemType.Single;
            WinLoss(game.myGame.memberBasic);
            // myGame is left active, unlike every other page below.
            Page(game.myGame, active: true);
            Page(game.gameWatch, game.gameResult, game.gameRank, detail, game.teamDetail, game.teamMemberDetail, game.gameData,
                detail.gameDetailRecord, detail.gameDetailComment, detail.gameDetailGamble, detail.gambleAddBet,
                detail.gambleMore, detail.gambleSet, detail.gambleDetail);
            Open(game);
        }

        static void News()
        {
            var news = Scene<Panel_NewsList>();
            Tabs(news.BtnSwitch, "all:全部", "subscribed:关注");
            Trigger(news.listScrollRect, LoadSceneType.NEWS);
            Page(news.newsDetail);
            Open(news);
        }

        static void Video()
        {
            var scene = Scene<SceneVideo>();
            // The GetDot child gets VideoTickerGetDot and TickerDotTrigger on the same object,
            // since TickerDotTrigger looks up VideoTickerGetDot with GetComponent.
            Add(Child(scene._Video.videoTicker.gameObject, "GetDot"), typeof(VideoTickerGetDot)).gameObject.AddComponent<TickerDotTrigger>();
            Page(scene._Video, scene._Video.panelWebView, scene._Video.panelWebView.videoComment);
            Open(scene);
        }

        static void Member()
        {
            var member = Scene<Panel_Member>();
            Tabs(member.memberMyBet.BtnSwitch, "open:未结算", "closed:已结算");
            Trigger(member.memberMyBet.listScrollRect, LoadSceneType.MY_BET);
            On(Button(member.memberData, "btnPhoto"), member.memberData.OnSelectPhotoButtonClicked);
            WinLoss(member.memberBasic, "txtWinLoss");
            WinLoss(member.memberMyBet.memberBasic, "txtWin", "txtLoss", "txtTotalBet");
            WinLoss(member.memberLevel.memberBasic);
            WinLoss(member.memberReward.memberBasic);
            WinLoss(member.memberWallet.memberBasic);
            Page(member.memberReward, member.memberLevel, member.memberWallet, member.memberRule, member.memberData,
                member.memberNameEdit, member.memberMyBet);
            Open(member);
        }

        // ---- what the inspector holds for a field wherever its class occurs ("Class.field") ----

        static readonly Func<object> None = () => null;
        /// <summary>
        /// Shared factories that still make a new prefab on every call.
        /// </summary>
        static readonly Func<object> CheckItem = () => Prefab<Gamble_Check>();
        static readonly Func<object> MessageItem = () => Prefab<NewsMsgItem>();

        /// <summary>
        /// Keyed by the declaring class name, a dot and the field name, so one entry covers that
        /// field in every object of the class. Each factory runs once per field, so no two fields
        /// share a prefab. None stores null, which also keeps Add from building a child for that
        /// field. SceneVideo._Menu reuses the menu under the persistent root.
        /// </summary>
        static readonly Dictionary<string, Func<object>> Inspector = new Dictionary<string, Func<object>>
        {
            ["LeaguesSelectPanel.GridItemPrefab"] = () => Prefab<LeaguesGridItem>(),
            ["TeamMatchContentFiller.listItemPrefab"] = MatchRow,
            ["Panel_GameDetail.GridItemPrefab"] = MatchRow,
            ["TeamVSRecord.GridItemPrefab"] = MatchRow,
            ["GameRank.GridItemPrefab"] = () => Prefab<RankGridItem>(),
            ["TeamMember.GridItemPrefab"] = () => Prefab<TeamMemberGridItem>(),
            ["HeroGrid.GridItemPrefab"] = () => Prefab<HeroGridItem>(),
            ["GameDetailGamble.betItemPrefab"] = () => Prefab<GambleGameItem>(),
            ["Gamble_Set.betTeamItem"] = CheckItem,
            ["Gamble_Set.betCoinsItem"] = CheckItem,
            ["Gamble_Set.betStepItem"] = () => Prefab<RectTransform>("BetStep"),
            ["Gamble_Set.betStep2"] = None,
            ["Gamble_More.betChoiceItem"] = CheckItem,
            ["Gamble_AddBet.betCoinsItem"] = CheckItem,
            ["BetListFiller.listItemPrefab"] = () => Prefab<MyBetGridItem>(),
            ["GameMsgItemFiller.MessageItem"] = MessageItem,
            ["NewsMsgItemFiller.MessageItem"] = MessageItem,
            ["NewsMsgItemFiller.MessageItemSub"] = MessageItem,
            ["NewsMsgItemFiller.DetailNewsItem"] = () => Prefab<NewsDetailItem>(),
            ["NewsItemFiller.listItemPrefab"] = () => Prefab<NewsItem>(),
            ["NewsItemFiller.lastItemPrefab"] = () => Prefab<RectTransform>("NewsLastItem"),
            ["OrderFiller.OrderItem"] = () => Prefab<OrderGridItem>(),
            ["MemberReward.itemPrefab"] = () => Prefab<RewardGridItem>(),
            ["MemberLevel.itemPrefab"] = () => Prefab<LevelGridItem>(),
            ["Panel_Video.GridItemPrefab"] = () => Prefab<VideoGridItem>(),
            ["VideoTicker._TickerItem"] = () => Prefab<VideoTickerItem>(),
            ["VideoTicker._DotItem"] = () => Prefab<Image>("Dot"),
            ["VideoTicker._VideoItem"] = None,
            ["SceneVideo._objLoading"] = () => Prefab<Panel_Loading>(),
            ["SceneVideo._Loading"] = None,
            ["SceneVideo._Menu"] = () => MainSetting.s_instance._Menu,
        };

        /// <summary>
        /// A row prefab with its four buttons wired to the row's own handlers, used by three list
        /// fields.
        /// </summary>
        static GameObject MatchRow()
        {
            var row = (TeamMatchGridItem)Add(GameObject.CreatePrefab("TeamMatchGridItem"), typeof(TeamMatchGridItem));
            On(row.btnFollow, row.OnSubscription);
            On(row.btnDisFollow, row.OnSubscription);
            On(row.btnGameDetail, row.OpenGameDetail);
            On(row.btnGamble, row.OpenGamble);
            return row.gameObject;
        }

        // ---- the helper ----

        static readonly Assembly UnityAssembly = typeof(GameObject).Assembly;
        /// <summary>
        /// Fields of these base types are skipped, since there is no single concrete type to add.
        /// </summary>
        static readonly Type[] Bases = { typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        /// <summary>Adds a component of type t to go and, for each serialized field still null, makes what a
        /// scene would hold there: the inspector's value, a child named after the field holding that
        /// component (or the enclosing object's one), empty lists and strings as Unity's serializer does.</summary>
        public static Component Add(GameObject go, Type t, int depth = 0)
        {
            // Every Selectable gets an Image on its object, unless one is already there.
            if (typeof(Selectable).IsAssignableFrom(t) && go.GetComponent<Image>() == null) go.AddComponent<Image>();
            // An existing component is reused, so Add can run twice on one object (as Tabs does)
            // without duplicating it.
            Component c = go.GetComponent(t) ?? go.AddComponent(t);
            // Fields of Unity's own component types are never filled.
            if (t.Assembly == UnityAssembly) return c;
            foreach (FieldInfo f in Cloner.SerializedFields(t))
            {
                object value = f.GetValue(c);
                // Set fields are kept. Unity objects are tested with their bool conversion, so a
                // destroyed object counts as unset and is filled again.
                if (value is UnityEngine.Object o ? (bool)o : value != null) continue;
                Type ft = f.FieldType;
                // Order of precedence: the Inspector entry, then "" for strings, two colors for
                // Color[], empty arrays and lists of serializable elements, new children for
                // GameObject and Transform fields, then components. Any other field type is left
                // alone.
                if (Inspector.TryGetValue(f.DeclaringType.Name + "." + f.Name, out Func<object> make)) value = make();
                else if (ft == typeof(string)) value = "";
                else if (ft == typeof(Color[])) value = new[] { Color.white, Color.gray };
                else if (ft.IsArray && Serializable(ft.GetElementType())) value = Array.CreateInstance(ft.GetElementType(), 0);
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Serializable(ft.GetGenericArguments()[0]))
                    value = Activator.CreateInstance(ft);
                else if (ft == typeof(GameObject)) value = Child(go, f.Name);
                else if (ft == typeof(Transform) || ft == typeof(RectTransform)) value = Child(go, f.Name).transform;
                else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && !Bases.Contains(ft) && depth < 12)
                {
                    // A CutAnimation goes on the same object, not a child.
                    if (ft == typeof(CutAnimation)) value = Add(go, ft, depth + 1);
                    else if (ft.Assembly != UnityAssembly && Enclosing(go, ft) is Component up) value = up;
                    else
                    {
                        // Images named imgHead or imgPic get an extra parent, giving a path such
                        // as imgHeadFrame/imgHead.
                        GameObject holder = ft == typeof(Image) && (f.Name == "imgHead" || f.Name == "imgPic") ? Child(go, f.Name + "Frame") : go;
                        value = Add(Child(holder, f.Name), ft, depth + 1);
                    }
                }
                else continue;
                f.SetValue(c, value);
            }
            // Extra setup per type, done after its fields exist.
            switch (c)
            {
                case Gamble_Check check: check.checkMark.name = "CheckMark"; break;
                case NewsDetailItem item: item.imgPic.gameObject.AddComponent<LayoutElement>(); break;
                case VideoGridItem item: item.objLabel.AddComponent<Text>().text = "直播"; break;
                case VideoTickerItem item: Child(item.gameObject, "collider").AddComponent<Collider2D>(); break;
                case MemberNameEdit edit: ((Text)Add(Child(edit.failMsg, "txtFail"), typeof(Text))).text = "昵称修改失败"; break;
            }
            // When the component holds a ListScrollRect with no filler, the first field value that
            // is an IContentFiller MonoBehaviour becomes its filler.
            ListScrollRect list = Cloner.SerializedFields(t).Select(f => f.GetValue(c)).OfType<ListScrollRect>().FirstOrDefault();
            if (list != null && list.filler == null)
                list.filler = Cloner.SerializedFields(t).Select(f => f.GetValue(c)).OfType<MonoBehaviour>().FirstOrDefault(v => v is IContentFiller);
            return c;
        }

        /// <summary>
        /// Decides which element types get an empty array or list.
        /// </summary>
        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(UnityEngine.Object).IsAssignableFrom(t)
            || (t.IsValueType && t.Assembly == UnityAssembly) || t.IsDefined(typeof(SerializableAttribute), false);

        /// <summary>
        /// The search starts at go itself and returns the first match going up.
        /// </summary>
        static Component Enclosing(GameObject go, Type t)
        {
            for (Transform p = go.transform; p != null; p = p.parent)
                if (p.GetComponent(t) is Component c) return c;
            return null;
        }

        static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            // worldPositionStays false leaves the child at its default local position.
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static T Scene<T>() where T : Component
        {
            // The scene root stays inactive until Open, after the builder has wired it.
            var root = new GameObject(typeof(T).Name);
            root.SetActive(false);
            return (T)Add(root, typeof(T));
        }

        static void Open(Component sceneRoot) => sceneRoot.gameObject.SetActive(true);

        /// <summary>
        /// The prefab is named after T unless a name is given.
        /// </summary>
        static GameObject Prefab<T>(string name = null) where T : Component =>
            Add(GameObject.CreatePrefab(name ?? typeof(T).Name), typeof(T)).gameObject;

        static T[] Many<T>(Component parent, string name, int count) where T : Component =>
            Enumerable.Range(0, count).Select(_ => (T)Add(Child(parent.gameObject, name), typeof(T))).ToArray();

        static Button Button(Component parent, string name) => (Button)Add(Child(parent.gameObject, name), typeof(Button));

        /// <summary>
        /// Listeners are persistent, like inspector-set onClick entries.
        /// </summary>
        static void On(Button button, UnityAction call) => button.onClick.AddPersistentListener(call);

        static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

        /// <summary>A page the code opens later: inactive (or active when its own Start hides it), and
        /// off screen where a CutAnimation slides it in.</summary>
        static void Page(Component page, bool active)
        {
            page.gameObject.SetActive(active);
            // Only pages with a CutAnimation are moved off screen; the rest keep their position.
            if (page.GetComponent<CutAnimation>() != null) page.transform.localPosition = new Vector3(OffScreenX, 0, 0);
        }

        static void Page(params Component[] pages)
        {
            foreach (Component page in pages) Page(page, false);
        }

        /// <summary>Tabs "objectName:label" with Index 0, 1, ... (each a Button with a _Bg Image and a _Text).</summary>
        static void Tabs(ButtonSwitch group, params string[] tabs)
        {
            // Index follows argument order. Each spec is "objectName:label", and only the part
            // after the first colon becomes the label.
            for (int i = 0; i < tabs.Length; i++)
            {
                string[] spec = tabs[i].Split(':');
                GameObject go = Child(group.gameObject, spec[0]);
                // The Button is added first, so the tab's object already holds one when
                // ButtonSelectTab is added.
                Add(go, typeof(Button));
                var tab = (ButtonSelectTab)Add(go, typeof(ButtonSelectTab));
                tab.Index = i;
                tab._Text.text = spec[1];
                group.TabList.Add(tab);
            }
        }

        static readonly string[] WinLossTexts = { "txtWinLoss", "txtWin", "txtLoss", "txtTotalBet" };

        /// <summary>A MemberBasic's bet record as its page holds it: one line, three numbers or none; the other texts go.</summary>
        static void WinLoss(MemberBasic basic, params string[] keep)
        {
            // Every text not kept is destroyed and its field set to null: with no keep all four
            // go, and "txtWinLoss" keeps only that one.
            foreach (string name in WinLossTexts.Except(keep))
            {
                FieldInfo f = typeof(MemberBasic).GetField(name);
                UnityEngine.Object.Destroy(((Text)f.GetValue(basic)).gameObject);
                f.SetValue(basic, null);
            }
        }

        /// <summary>A "LoadTrigger" at the bottom of a paged list; the list's content carries the collider.</summary>
        static void Trigger(ListScrollRect list, LoadSceneType type)
        {
            ((LoadTrigger)Add(Child(list.gameObject, "LoadTrigger"), typeof(LoadTrigger))).loadScene = type;
            // The collider sits on the list's content, where Commands.Scroll looks for it.
            list.content.gameObject.AddComponent<Collider2D>();
        }
    }

    /// <summary>The physics engine's part for the video ticker's dot trigger (on the VideoTickerGetDot's object):
    /// each fixed step, the ticker item whose place the carousel's position has reached enters the trigger
    /// (OnTriggerEnter2D with the item's collider), once per item reached.</summary>
    public class TickerDotTrigger : MonoBehaviour
    {
        /// <summary>
        /// The item last reported, so each item is sent once until another is reached.
        /// </summary>
        VideoTickerItem inside;

        void FixedUpdate()
        {
            var dot = GetComponent<VideoTickerGetDot>();
            VideoTickerItem[] items = dot.videoTicker._TickerContainer.GetComponentsInChildren<VideoTickerItem>();
            // An empty ticker reports nothing.
            if (items.Length == 0) return;
            // The position is rounded to an item index: with 5 items at 0.5, 0.5×4+0.5 = 2.5 gives
            // index 2, the third item.
            VideoTickerItem at = items[(int)(dot.videoTicker._tickerScrollRect.horizontalNormalizedPosition * (items.Length - 1) + 0.5f)];
            if (at == inside) return;
            inside = at;
            // The first Collider2D under the item, which is the "collider" child Add gives every
            // VideoTickerItem.
            Commands.Send(dot, "OnTriggerEnter2D", at.GetComponentsInChildren<Collider2D>()[0]);
        }
    }
}
