/*
 * Holds font and button skin color arrays set in the inspector.
 */
using UnityEngine;

public class ColorManager : MonoBehaviour
{
    // 皮肤色值
    public Color[] FontColor;
    public Color[] ButtonColor;
}
