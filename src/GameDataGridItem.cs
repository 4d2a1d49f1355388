/*
 * Holds the title text, rate text and background image of one grid row.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameDataGridItem : MonoBehaviour
{
	public Text txtTitle;
	public Text txtRate;
	public Image imgBg;
}
