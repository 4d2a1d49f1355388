/*
 * Shows one player row: name, role and a photo loaded through SpriteManager. Single rows also show
 * the team logo, team name and country, and Normal rows open the player detail panel when clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;

public class TeamMemberGridItem : MonoBehaviour
{

    public Text txtName;
    public Text txtGood;
    public Text txtTeamName;

    public Text txtCountry;
    public Image imgPlayer;
    public Image imgTeam;

    public Button btnPlayerDetail;

    PlayerData playerData;
    /// <summary>
    /// Set before Setup runs. Single adds the team details and Normal adds the click handler. Any
    /// other value does only the common part.
    /// </summary>
    public PlayerItemType playerItemType;

    public void Setup(PlayerData data)
    {
        playerData = data;

        txtName.text = playerData.playerName;
        txtGood.text = playerData.roleName;

        imgPlayer.color = Color.clear;
        string key = "player_" + playerData.id+ "_"+playerData.playerName;
        SpriteManager.Instance.LoadImage(GlobalInfo.GetServerUrl() + playerData.playerImageUrl, key, ImageResult);


        if (playerItemType == PlayerItemType.Single)
        {
            imgTeam.color = Color.clear;
            key = "leagues_" + playerData.teamId + "_"+playerData.teamName;
            SpriteManager.Instance.LoadImage(GlobalInfo.GetServerUrl() + playerData.teamLogoUrl, key, ImageTeamResult);

            txtTeamName.text = playerData.teamName;
            txtCountry.text = playerData.countryName;
        }



        if (playerItemType == PlayerItemType.Normal)
        {
            // The subscription lasts as long as this row's GameObject, so each Setup call on the
            // same row adds another click handler.
            btnPlayerDetail.OnClickAsObservable()
            .Subscribe(_ =>
            {
                Panel_Game.s_instance.teamMemberDetail.Init(playerData);
                
            })
            .AddTo(gameObject);
        }

    }

    /// <summary>
    /// As in the match row, a failed load (a null sprite) leaves the image blank.
    /// </summary>
    public void ImageResult(Sprite result)
    {
        if (result == null) return;
        imgPlayer.sprite = result;
        imgPlayer.DOColor(Color.white, 0.3f);
    }

    public void ImageTeamResult(Sprite result)
    {
        if (result == null) return;
        imgTeam.sprite = result;
        imgTeam.DOColor(Color.white, 0.3f);

    }


}
