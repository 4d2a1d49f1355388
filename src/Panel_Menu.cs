using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// Bottom menu: tab Index 0 to 3 opens the game, video, news and member pages.
/// </summary>
public class Panel_Menu : MonoBehaviour
{
    public ButtonSwitch BtnSwitch;

    private void Start()
    {
        foreach (ButtonSelectTab _tab in BtnSwitch.TabList)
        {
            _tab.GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                MainSetting.s_instance.SwitchPage(_tab.Index);
            }).AddTo(gameObject);
        }
    }

    /// <summary>
    /// Shows the menu with the tab of the page now open marked.
    /// </summary>
    public void Init(int index)
    {
        gameObject.SetActive(true);
        BtnSwitch.SwitchTab(index);
    }
}
