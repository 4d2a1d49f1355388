using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One tab in a ButtonSwitch group. Index picks its sprites and decides selection.
/// </summary>
public class ButtonSelectTab : MonoBehaviour
{
    /// <summary>
    /// 组件下标，未被修改
    /// </summary>
    public int Index;
    /// <summary>
    /// 是否被选中
    /// </summary>
    public bool Selected;
    /// <summary>
    /// 底色（包含底色属性）
    /// </summary>
    public Image _Bg;
    /// <summary>
    /// 文字（包含文字属性）
    /// </summary>
    public Text _Text;
}
