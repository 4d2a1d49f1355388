/*
 * Styles a group of tabs. Init picks background and text colors by TabType, mostly from the skin
 * arrays in DataCenter's AppConfig. SwitchTab then marks one tab selected and restyles every tab
 * in the list. When TabNormal has entries, backgrounds use sprites indexed by each tab's Index
 * instead of colors.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ButtonSwitch : MonoBehaviour
{
    public enum SwitchType
    {
		TAB_MENU = 0,
        TAB_BUTTON,
		TAB_TOP,
    }
    // tab组
    public List<ButtonSelectTab> TabList;
    // tab默认状态
    public List<Sprite> TabNormal;
    // tab选中时状态
    public List<Sprite> TabSelect;

    public Color
        Bg_Normal,    // tab默认BG颜色
        Bg_Selected,    // tab选中时BG颜色
        Text_Normal,    // tab默认Text颜色
        Text_Selected;    // tab选中时Text颜色

    public SwitchType TabType = SwitchType.TAB_MENU;

    /// <summary>
    /// Colors are chosen once here, so a TabType changed later needs another Init call before
    /// SwitchTab.
    /// </summary>
    void Awake()
    {
        Init();
    }

    public void Init()
    {
        switch (TabType)
        {
			case SwitchType.TAB_MENU:
			Bg_Normal = DataCenter.s_instance.AppConfig.ButtonColor[0];
			Bg_Selected = DataCenter.s_instance.AppConfig.ButtonColor[3];
			Text_Normal = DataCenter.s_instance.AppConfig.FontColor[0];
			Text_Selected = DataCenter.s_instance.AppConfig.FontColor[3];
				break;
            // Only the text colors are set here; both background colors keep their inspector
            // values.
            case SwitchType.TAB_BUTTON:
                Text_Normal = Color.white;
                Text_Selected = Color.white;
                break;
			case SwitchType.TAB_TOP:
            	// A fully transparent background, so unselected top tabs show no backing.
            	Bg_Normal= new Color(0,0, 0, 0);
				Bg_Selected = DataCenter.s_instance.AppConfig.ButtonColor[3];
				Text_Normal = DataCenter.s_instance.AppConfig.FontColor[0];
				Text_Selected = DataCenter.s_instance.AppConfig.FontColor[3];
            	break;
        }
    }

    /// <summary>
    /// Destroys the game objects of existing tabs before replacing the list, so tabs can be rebuilt
    /// from scratch.
    /// </summary>
    public void InitTabsList()
    {
        if (TabList != null)
        {
            foreach (ButtonSelectTab b in TabList)
            {
                Destroy(b.gameObject);
            }

            TabList.Clear();
        }
        TabList = new List<ButtonSelectTab>();
    }

    public void SwitchTab(int ind)
    {
        foreach (ButtonSelectTab b in TabList)
        {
            if (b.Index == ind)
            {
                b.Selected = true;
                // Sprite mode depends on TabNormal alone, so TabSelect must also hold at least
                // Index+1 sprites; for example, a tab with Index 2 needs three.
                if (TabNormal.Count > 0)
                {
                    b._Bg.sprite = TabSelect[b.Index];
                }
                else
                    b._Bg.color = Bg_Selected;

                b._Text.color = Text_Selected;
            }
            else
            {
                b.Selected = false;
                if (TabNormal.Count > 0)
                {
                    b._Bg.sprite = TabNormal[b.Index];
                }
                else
                    b._Bg.color = Bg_Normal;

                b._Text.color = Text_Normal;
            }
        }
    }
}
