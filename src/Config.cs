/// <summary>
/// Numbered enumerations shared across the app: API request kinds, build targets, scene-loading
/// modes, login kinds, pages, list item layouts, and web view edge and toolbar positions. Every
/// member has an explicit integer, so a stored or transmitted value keeps its meaning even if
/// members are added or reordered.
/// </summary>
public enum APIType:int{
	USER_LOGIN=0,
	USER_REGIST=1,
    USER_GET=2,
    USER_UPDATE=3,
    REFRESH_TOKEN=4,
    USER_LEVEL=5,
    NEWS_TIKER = 6,
    NEWS_LIST = 7,
    NEWS_DETAIL=8,
    NEWS_MESSAGE_GET = 9,
    NEWS_MESSAGE_SAVE = 10,
    NEWS_TAG_ADD = 11,
    NEWS_TAG_REMOVE = 12,
    NEWS_SUBSCRIPTION = 13,
    NEWS_LIKE_ADD = 14,
    NEWS_LIKE_REMOVE = 15,
    NEWS_SHARE_ADD = 16,
    GAME_GET_COUNTRIES= 17,
    GAME_GET_LEAGUES = 18,
    GAME_GET_TEAM_MATCH = 19,
    GAME_GET_TEAM = 20,
    GAME_GET_TEAM_STATS=21,
    GAME_GET_PLAYER=22,
    GAME_GET_PLAYER_STATS=23,
    GAME_GET_PLAYER_HEROS=24,
    GAME_GET_UPCOME_MATCH =25,
    GAME_GET_ALL_MATCH =26,
    GAME_SUBSCRIPTION = 27,
    GAME_MESSAGE_GET = 28,
    GAME_MESSAGE_SAVE = 29,
    REWARD_GET_LIST = 30,
    REWARD_RECEIVE = 31,
    PRODUCT_GET_LIST = 32,
    PRODUCT_ORDER = 33,
    PRODUCT_GET_ORDER_LIST = 34,
    VIDEO_LIST=35,
    VIDEO_MESSAGE_GET = 36,
    VIDEO_MESSAGE_SAVE = 37,
    VIDEO_WATCHING = 38,
    BET_GET_ITEM=39,
    BET_GET_CHOICE = 40,
    BET_SET_NORMAL = 41,
    BET_GET_STATIC = 42,
    BET_GET_LIST = 43,
    BET_GET_COINS = 44
}



/// <summary>
/// Pairs of platform and release channel: values 0 to 2 are Android and 3 to 5 are iOS.
/// </summary>
public enum BuildType:int{
    Android_Alpha =0,
    Android_Beta = 1,
    Android_Stable=2,
    IOS_Alpha=3,
    IOS_Beta=4,
    IOS_Stabe=5
}


public enum LoadSceneType:int{
    GAMES_UPCOME=0,
    GAMES_END=1,
    GAMES_MY=2,
    NEWS=3,
    MY_BET=4,
    BET_DETAIL=5
}
public enum LoadType:int{
    LOAD_NEXT = 0,
    LOAD_NEW = 1
}

public enum LoginType:int{
    Guest=0,
    Member=1
}

/// <summary>
/// The five scenes that MainSetting.SwitchPage moves between.
/// </summary>
public enum Page:int{
    game=0,
    video=1,
    news=2,
    member=3,
    login=4
}

public enum PlayerItemType:int{
    Normal=0,
    Single=1
}
/// <summary>
/// None is 0, so a field of this type left at its default means no edge.
/// </summary>
public enum UniWebViewTransitionEdge:int{
    None=0,Top = 1,Left = 2,Bottom = 3,Right = 4
}
/// <summary>
/// Top is 0, so an unset field of this type defaults to Top.
/// </summary>
public enum UniWebViewToolbarPosition:int{
    Top =0,Bottom=1
}
public enum TeamItemType:int{
    UpcomeList=0,
    EndList=1,
    MyList=2,
    SingleDetail=3,
    SimpleListA=4,
    SimpleListB=5
}
