/*
 * Pushes the inspector-set app token and server URL into GlobalInfo during Awake, then in Start
 * reads the saved push device token from PlayerPrefs and stores it on GlobalInfo.
 */
using UnityEngine;

public class AppManager : MonoBehaviour
{
    [SerializeField]
    string AppToken;

    [SerializeField]
    string ServerUrl;

    [SerializeField]
    string JPushToken;

    public BuildType _buildtype;

    // 皮肤色值
    public Color[] FontColor;
    public Color[] ButtonColor;


    void Awake()
    {
        GlobalInfo.SetAppToken(AppToken);
        GlobalInfo.SetServerUrl(ServerUrl);
    }

    void Start()
    {
        Debug.Log("Get JPushToken");
        JPushToken = PlayerPrefs.GetString("PushServiceDeviceToken");
        GlobalInfo.vPushToken = JPushToken;
    }
}
