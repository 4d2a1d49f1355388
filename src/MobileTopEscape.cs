using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tracks the stack of open top pages so the back key closes the newest one.
/// </summary>
public class MobileTopEscape : MonoBehaviour
{
    public static MobileTopEscape s_instance;

    public List<CutAnimation> nowTopPage = new List<CutAnimation>();
    private bool waitAni = false;
    private void Awake()
    {
        s_instance = this;
    }
    private void Update()
    {
        // The key is ignored while loading, during the 0.5 s wait, and when the stack is empty.
        if (Input.GetKeyDown(KeyCode.Escape) && !MainSetting.s_instance._Loading.gameObject.activeSelf && !waitAni && nowTopPage.Count > 0)
        {
            int _nowCut = nowTopPage.Count - 1;
            // OnAnimation(0, ...) takes the page off the list (CancelTopPage).
            nowTopPage[_nowCut].OnAnimation(0, nowTopPage[_nowCut].GetComponent<RectTransform>());
            StartCoroutine(WaitForAnimation());
        }
    }

    private IEnumerator WaitForAnimation()
    {
        waitAni = true;
        // Further back presses are blocked for 0.5 s.
        yield return new WaitForSeconds(0.5f);
        if (nowTopPage.Count <= 0)
        {
            MainSetting.s_instance.SetMenu(true);
        }
        waitAni = false;
    }

    /// <summary>
    /// A page already open (slid in again when it reloads, as the wallet and rewards do) is not
    /// listed twice, so one back key closes it.
    /// </summary>
    public void SetNowTopPage(CutAnimation _cut)
    {
        if (!nowTopPage.Contains(_cut))
            nowTopPage.Add(_cut);
    }

    /// <summary>
    /// Removes the newest page, so the list must not be empty.
    /// </summary>
    public void CancelTopPage()
    {
        nowTopPage.RemoveAt(nowTopPage.Count - 1);
    }
}
