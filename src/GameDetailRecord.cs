/*
 * Holds the title and memo texts for two teams.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameDetailRecord : MonoBehaviour
{
	public Text TeamTitle;
	public Text TeamMemo;
	public Text TeamTitle2;
	public Text TeamMemo2;
}
