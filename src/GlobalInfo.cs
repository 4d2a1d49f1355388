/*
 * Holds app-wide static connection settings and builds server requests from them. Callers set the
 * token and base URL first. GetServerAPI then maps an APIType to a full endpoint URL, and the POST
 * and GET builders wrap that URL in a Unity WWW request. GetWWW turns a WWW into a UniRx
 * observable that emits the response text. Prase_WWW_Data sorts a finished response into success,
 * retry or a negative server code, and ErrorMessage gives text for those codes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;

public class GlobalInfo : MonoBehaviour {

	/// <summary>
	/// Set only through SetAppToken; Get_Server_API_for_Post adds it to the request body unless its
	/// token argument is false.
	/// </summary>
	public static string AppToken { get; private set; }
	/// <summary>
	/// Base for every endpoint. If it is never set, GetServerAPI returns just the path, because
	/// concatenating a null string yields the empty string.
	/// </summary>
	public static string ServerUrl { get; private set; }

	public static string vPushToken = string.Empty;
	public static string sessionToken = string.Empty;

	public static void SetAppToken ( string _token ){
		GlobalInfo.AppToken = _token;
	}

	public static void SetServerUrl ( string _url ){
		GlobalInfo.ServerUrl = _url;
	}

	public static string GetServerUrl (){
		return GlobalInfo.ServerUrl;
	}

	//--------------處理 API 的地方-------------
	public static string GetServerAPI( APIType api ){
		// Each case appends a fixed path to the current base URL, so calling SetServerUrl
		// redirects every endpoint at once.
		switch ( api ){
		case APIType.USER_LOGIN:
			return GetServerUrl() + "/api/evvirix/users/user_login";
		case APIType.USER_REGIST:
			return GetServerUrl() + "/api/evvirix/users/user_register";
		case APIType.USER_GET:
			return GetServerUrl() + "/api/evvirix/users/user_get";
		case APIType.USER_UPDATE:
			return GetServerUrl() + "/api/evvirix/users/user_update";
		case APIType.REFRESH_TOKEN:
			return GetServerUrl() + "/api/evvirix/users/refresh_token";
		case APIType.USER_LEVEL:
			return GetServerUrl() + "/api/evvirix/users/get_ranklist";
		case APIType.NEWS_TIKER:
			return GetServerUrl() + "/api/evvirix/news/get_ticker";
		case APIType.NEWS_LIST:
			return GetServerUrl() + "/api/evvirix/news/get_list";
		case APIType.NEWS_DETAIL:
			return GetServerUrl() + "/api/evvirix/news/get_details";
		case APIType.NEWS_MESSAGE_GET:
			return GetServerUrl() + "/api/evvirix/news/get_messages";
		case APIType.NEWS_MESSAGE_SAVE:
			return GetServerUrl() + "/api/evvirix/news/save_message";
		case APIType.NEWS_TAG_ADD:
			return GetServerUrl() + "/api/evvirix/news/add_tags";
		case APIType.NEWS_TAG_REMOVE:
			return GetServerUrl() + "/api/evvirix/news/remove_tags";
		case APIType.NEWS_SUBSCRIPTION:
			return GetServerUrl() + "/api/evvirix/news/add_subscription";
		case APIType.NEWS_LIKE_ADD:
			return GetServerUrl() + "/api/evvirix/news/add_like";
		case APIType.NEWS_LIKE_REMOVE:
			return GetServerUrl() + "/api/evvirix/news/remove_like";
		case APIType.NEWS_SHARE_ADD:
			return GetServerUrl() + "/api/evvirix/news/add_share";
		case APIType.GAME_GET_COUNTRIES:
			return GetServerUrl() + "/api/evvirix/lol/get_countries";
		case APIType.GAME_GET_LEAGUES:
			return GetServerUrl() + "/api/evvirix/lol/get_leagues";
		case APIType.GAME_GET_TEAM_MATCH:
			return GetServerUrl() + "/api/evvirix/lol/get_team_matches";
		case APIType.GAME_GET_TEAM:
			return GetServerUrl() + "/api/evvirix/lol/get_teams";
		case APIType.GAME_GET_TEAM_STATS:
			return GetServerUrl() + "/api/evvirix/lol/get_team_stats";
		case APIType.GAME_GET_PLAYER:
			return GetServerUrl() + "/api/evvirix/lol/get_players";
		case APIType.GAME_GET_PLAYER_STATS:
			return GetServerUrl() + "/api/evvirix/lol/get_player_stats";
		case APIType.GAME_GET_PLAYER_HEROS:
			return GetServerUrl() + "/api/evvirix/lol/get_player_heroes";
		case APIType.GAME_GET_UPCOME_MATCH:
			return GetServerUrl() + "/api/evvirix/lol/get_upcoming_matches";
		case APIType.GAME_GET_ALL_MATCH:
			return GetServerUrl() + "/api/evvirix/lol/get_all_matches";
		case APIType.GAME_SUBSCRIPTION:
			return GetServerUrl() + "/api/evvirix/lol/add_match_subscription";
		case APIType.GAME_MESSAGE_GET:
			return GetServerUrl() + "/api/evvirix/lol/get_messages";
		case APIType.GAME_MESSAGE_SAVE:
			return GetServerUrl() + "/api/evvirix/lol/save_message";
		case APIType.REWARD_GET_LIST:
			return GetServerUrl() + "/api/evvirix/users/reward_list";
		case APIType.REWARD_RECEIVE:
			return GetServerUrl() + "/api/evvirix/users/reward_receive";
		case APIType.PRODUCT_GET_LIST:
			return GetServerUrl() + "/api/evvirix/users/get_products";
		case APIType.PRODUCT_ORDER:
			return GetServerUrl() + "/api/evvirix/users/order_product";
		case APIType.PRODUCT_GET_ORDER_LIST:
			return GetServerUrl() + "/api/evvirix/users/get_orders";
		case APIType.VIDEO_LIST:
			return GetServerUrl() + "/api/evvirix/lol/get_livestreams";
		case APIType.VIDEO_MESSAGE_GET:
			return GetServerUrl() + "/api/evvirix/lol/get_livestream_messages";
		case APIType.VIDEO_MESSAGE_SAVE:
			return GetServerUrl() + "/api/evvirix/lol/save_livestream_message";
		case APIType.VIDEO_WATCHING:
			return GetServerUrl() + "/api/evvirix/lol/watching_video";
		case APIType.BET_GET_ITEM:
			return GetServerUrl() + "/api/evvirix/bets/get_bet_items";
		case APIType.BET_GET_CHOICE:
			return GetServerUrl() + "/api/evvirix/bets/get_bet_choices";
		case APIType.BET_SET_NORMAL:
			return GetServerUrl() + "/api/evvirix/bets/set_game_bet";
		case APIType.BET_GET_STATIC:
			return GetServerUrl() + "/api/evvirix/bets/get_bet_statistics";
		case APIType.BET_GET_LIST:
			return GetServerUrl() + "/api/evvirix/bets/get_bets_list";
		case APIType.BET_GET_COINS:
			return GetServerUrl() + "/api/evvirix/bets/get_coin_choices";
		// An APIType with no case here yields the bare base URL instead of failing.
		default:
			return GetServerUrl();
		}
	}

	public static IObservable<string> GetWWW(WWW www)
	{
		// The coroutine starts on subscription; FromCoroutine hands it the observer and a
		// cancellation token that is cancelled when the subscription is disposed.
		return Observable.FromCoroutine<string>((observer, cancellationToken) => GetWWWCore(www, observer, cancellationToken));
	}

	static IEnumerator GetWWWCore(WWW www, IObserver<string> observer, CancellationToken cancellationToken)
	{
		// Polls once per frame until the download finishes or the subscription is cancelled.
		while (!www.isDone && !cancellationToken.IsCancellationRequested) {
			yield return null;
		}
		// A cancelled subscription receives no further notifications, neither an error nor
		// completion.
		if (cancellationToken.IsCancellationRequested) yield break;

		// A non-null error sends OnError; otherwise the body text is emitted once and the sequence
		// completes.
		if (www.error != null) {
			observer.OnError(new Exception(www.error));
		} else {
			observer.OnNext(www.text);
			observer.OnCompleted();
		}
	}

	//---------Post 封包-------------
	public static WWW Get_Server_API_for_Post( APIType api, JSONObject json, bool token = true ){
		if ( token ) {
			// Adds the field to the caller's own JSONObject, so that object is changed after this
			// call.
			json.AddField ("appToken", AppToken);
		}

		WWWForm form = new WWWForm();  
		// The whole JSON is serialized into one form field named data, and passing form.data as
		// the body makes WWW send a POST.
		form.AddField("data", json.ToString());  
		return new WWW(GetServerAPI(api), form.data);
	}



	public static WWW Get_Server_API_for_Get( APIType api, Hashtable data ){
		if (data == null) {
			// A null table sends a GET to the bare endpoint with no query string.
			return new WWW(GetServerAPI(api));
		} else {
			//開始處理要附加在URL上面方便GET的參數
			string vDataURL = string.Empty;
			int _array_point = 0;
			// Builds key=value pairs joined by & after a leading ?; for example {a:1, b:2} gives
			// ?a=1&b=2, though Hashtable enumeration order is not fixed. An empty table leaves
			// vDataURL empty, so no ? is added.
			foreach ( DictionaryEntry item in data ){
				//沒傳任何就讓 vDataURL 一開始是 ?
				if ( _array_point == 0 ){
					vDataURL += "?";
				}

				//如果不是第一個了就讓 vDataURL 附加一個 &
				if ( _array_point != 0 ){
					vDataURL += "&";
				}
				//把key與value附加上去
				vDataURL += item.Key +"="+ item.Value;
				_array_point ++;
			}

			//把組合式的東西丟進去給URL
			return new WWW(GetServerAPI(api) + vDataURL );
		}
	}


	//---------回傳值規則---------
	// 1.= 1   表示有正確回傳Json結果，但程式自行判斷內容是否為“空”
	// 2.= 999 (各種連線錯誤)，直接進行重傳動作
	// 3.<= -1 直接回傳錯誤碼
	public static int Prase_WWW_Data( WWW _www , APIType _api ){


		//取到會報錯的URL表示連線時出錯
		if ( !String.IsNullOrEmpty( _www.error ) ) {
			// Transport errors are checked first, before the body is read.
			Debug.Log ( String.Empty + _api.ToString () + "_Fail！\n " + _www.error );
			return 999;
		}

		//當取到的值是null 表示出現問題 去執行預設的重試
		if ( String.IsNullOrEmpty ( _www.text ) ) {
			// An empty body is treated like a connection error, so the caller retries.
			Debug.Log ( String.Empty + _api.ToString () + "_Fail！\n " + "Data null" );
			return 999;
		}

		//開始把得到的結果表示成JSON，以方便之後操作
		JSONObject vOj = new JSONObject(_www.text);

		//用returnValue 判斷是否正確，當是負值表示有地方出問題了
		int returnValue = (int)vOj.GetField("returnValue").n;

		if ( returnValue < 0 ) {
			ErrorMessage ( returnValue );
			// Negative codes pass through unchanged so callers can tell them apart from 999; any
			// non-negative code, including 0, collapses to 1.
			return returnValue;
		}

		//依正確回傳結果
		return 1;
	}

	//錯誤訊息返值
	public static string ErrorMessage ( int _error ){
		// Maps server returnValue codes to English text. Codes not listed, such as -16 or 999,
		// return null, so callers must handle null.
		switch ( _error ){
		case 1:
			return "Success";
		case 0:
			return "DB Connection Error";
		case -1:
			return "User or WeChat token does not exist / is not registered";
		case -2:
			return "Invalid session token or session token expired";
		case -3:
			return "User or WeChat token already registered";
		case -4:
			return "Invalid password";
		case -5:
			return "Required parameter missing";
		case -6:
			return "WeChat access token expired";
		case -7:
			return "Invalid API access token";
		case -8:
			return "Username too short. Needs to be at least 4 characters";
		case -9:
			return "Password too short. Needs to be at least 6 characters";
		case -10:
			return "Internal server error";
		case -11:
			return "Phone number already used by another user";
		case -12:
			return "This login type is not supported or invalid!";
		case -13:
			return "The userToken is already used by another user account! userToken already registered";
		case -14:
			return "Invalid userToken";
		case -15:
			return "Level does not exist";
		case -99:
			return "Parameter Error";
		default:
			return null;
		}
	}
}
