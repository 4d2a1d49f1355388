/*
 * Fills one ranking row from TeamData and fetches the team logo, fading it in once it is loaded.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RankGridItem : MonoBehaviour
{
	public Text txtRank;

	public Text txtName;

	public Text txtWin;

	public Text txtLoss;

	public Text txtPeace;

	public Image imgTeam;

	public void Setup(TeamData data)
	{
		txtRank.text = data.globalRanking.ToString();
		txtName.text = data.name;
		txtWin.text = data.lastWins.ToString();
		txtLoss.text = data.lastLoss.ToString();
		txtPeace.text = "0";
		// The logo is transparent until ImageResult fades it to white over 0.3 seconds. Without a
		// logoUrl it stays transparent.
		imgTeam.color = Color.clear;
		if (!string.IsNullOrEmpty(data.logoUrl))
		{
			string tex_id = "team_" + data.id + "_" + data.name;
			SpriteManager.Instance.LoadImage(GlobalInfo.GetServerUrl() + data.logoUrl, tex_id, ImageResult);
		}
	}

	public void ImageResult(Sprite result)
	{
		imgTeam.sprite = result;
		imgTeam.DOColor(Color.white, 0.3f);
	}
}
