/*
 * Singleton modal dialog reused by every caller. Each Open method first calls Init, which resets
 * the text, hides the optional buttons and shows the panel, and then fills in its own text and
 * buttons. The background, close and No buttons only hide the dialog. The back-to-login button
 * clears the user and switches to the login page. CheckWindow and SubmitWindow keep one extra
 * click subscription for their callback, and the next Init disposes it.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// 黑色浮板動畫結束時就是此視窗出現
/// </summary>
public class DialogWindow : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so callers reach whichever instance woke last.
    /// </summary>
    public static DialogWindow Instance;
    public Button btnBg;
    public Button btnClose;
    public Button btnBackLogin;
    public Button btnYes;
    public Button btnNo;
    public Button btnSubmit;
    public Text txtMemo;

    /// <summary>
    /// Holds the Yes or Submit callback subscription; disposing it in Init keeps a callback from an
    /// earlier dialog from firing on a later one.
    /// </summary>
    IDisposable actionSubscription;

    /// <summary>
    /// Parameterless callback that CheckWindow and SubmitWindow run before the dialog hides.
    /// </summary>
    public delegate void DialogAction();

    // Use this for initialization

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        btnBg.OnClickAsObservable().Subscribe(_ =>
        {
            gameObject.SetActive(false);
        }).AddTo(btnBg.gameObject);

        btnClose.OnClickAsObservable().Subscribe(_ =>
        {
            gameObject.SetActive(false);
        }).AddTo(btnClose.gameObject);

        btnNo.OnClickAsObservable().Subscribe(_ =>
        {
            gameObject.SetActive(false);
        }).AddTo(btnNo.gameObject);

        btnBackLogin.OnClickAsObservable().Subscribe(_ =>
        {
            DataCenter.s_instance.UserClear();
            MainSetting.s_instance.SwitchPage((int)Page.login);
            gameObject.SetActive(false);
        }).AddTo(btnBackLogin.gameObject);

        //最後做隱藏 下放SetUp 拿出來的話 文案會出不來 因為久的讓子物件也關閉了
        gameObject.SetActive(false);
    }

    public void Init()
    {
        if (actionSubscription != null)
        {
            actionSubscription.Dispose();
            actionSubscription = null;
        }
        txtMemo.text = string.Empty;
        // All optional buttons are hidden so each Open method turns on only the ones it needs; the
        // close and background buttons are left as they are.
        btnBackLogin.gameObject.SetActive(false);
        btnYes.gameObject.SetActive(false);
        btnNo.gameObject.SetActive(false);
        btnSubmit.gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 尚未開放視窗
    /// </summary>
    public void OpenDialog(string _str = "")
    {
        Init();
        // A null or empty text falls back to the default message.
        if (!string.IsNullOrEmpty(_str))
        {
            txtMemo.text = _str;
        }
        else
        {
            txtMemo.text = "功能尚未开启";
        }
    }

    /// <summary>
    /// 登入視窗
    /// </summary>
    public void OpenLogin()
    {
        Init();
        txtMemo.text = "请登录后操作";
        btnBackLogin.gameObject.SetActive(true);
    }

    /// <summary>
    /// 詢問視窗
    /// </summary>
    public void CheckWindow(string _str, DialogAction callback)
    {
        Init();
        txtMemo.text = _str;
        btnYes.gameObject.SetActive(true);
        btnNo.gameObject.SetActive(true);
        actionSubscription = btnYes.OnClickAsObservable().Subscribe(_ =>
        {
            callback.Invoke();
            gameObject.SetActive(false);
        }).AddTo(btnYes.gameObject);
    }

    /// <summary>
    /// 資訊提交視窗
    /// </summary>
    public void SubmitWindow(string _str, DialogAction callback)
    {
        Init();
        txtMemo.text = _str;
        btnSubmit.gameObject.SetActive(true);
        actionSubscription = btnSubmit.OnClickAsObservable().Subscribe(_ =>
        {
            callback.Invoke();
            gameObject.SetActive(false);
        }).AddTo(btnYes.gameObject);
    }
}
