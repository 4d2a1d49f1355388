/*
 * Fills one match row from TeamMatchData. The row's TeamItemType decides which buttons show and
 * whether the row shows a predicted score, a final score or win/loss colours. It also decides
 * which logos are loaded. Setup stores the data and type, and the click handlers read them later,
 * so Setup must run first. Logos start transparent, and the three image callbacks that
 * SpriteManager.LoadImage invokes fade them in.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;

public class TeamMatchGridItem : MonoBehaviour
{
    public Text txtTopDateTime;
    public Text txtSideDateTime;
    public Text txtSlashNumL;
    public Text txtSlashNumR;
    public Text txtGameState;

    public Image imgGameLogo;
    public Image imgTeamLogoL;
    public Image imgTeamLogoR;

    public GameObject imgTopDateBg;

    public Button btnGameDetail;
    public Button btnGamble;
    public Text txtGambleTxt;
    public GameObject imgGambleBg;

    public Button btnFollow;
    public Button btnDisFollow;

    public Button btnClickTeamL;
    public Button btnClickTeamR;

    public Text txtOpTeamName;
    public Text txtWinLoss;
    public Image imgWinLoss;

    /// <summary>
    /// Row data that Setup keeps for the click handlers. It is null until Setup runs.
    /// </summary>
    TeamMatchData ItemData;
    public TeamItemType type;

    /// <summary>
    /// data2 is optional. When it is given, its start date decides whether this row's date header
    /// is hidden.
    /// </summary>
    public void Setup(TeamMatchData data, TeamItemType _type, TeamMatchData data2=null)
    {
        ItemData = data;
        type = _type;

        UnableButton();
        if (type == TeamItemType.SingleDetail)
        {
            // Only the detail row wires the team-logo clicks. Each click opens the team detail
            // panel with that side's team id and the sprites currently shown. The subscriptions
            // end when the button objects are destroyed.
            btnClickTeamL.OnClickAsObservable()
               .Subscribe(_ =>
               {
                   Panel_Game.s_instance.teamDetail.Init(ItemData.teamId, imgTeamLogoL.sprite, imgGameLogo.sprite);
               })
               .AddTo(btnClickTeamL.gameObject);

            btnClickTeamR.OnClickAsObservable()
                .Subscribe(_ =>
               {
                   Panel_Game.s_instance.teamDetail.Init(ItemData.opTeamId, imgTeamLogoR.sprite, imgGameLogo.sprite);
               })
               .AddTo(btnClickTeamR.gameObject);

            btnFollow.gameObject.SetActive(false);
            btnDisFollow.gameObject.SetActive(false);

        }
        else
        {
            // Exactly one of the follow and unfollow buttons is shown, chosen by onSubscription.
            if (btnFollow != null)
                btnFollow.gameObject.SetActive(!ItemData.onSubscription);

            if (btnDisFollow != null)
                btnDisFollow.gameObject.SetActive(ItemData.onSubscription);
        }

        // Status 1 (finished) or no betting hides the gamble button. The type-specific block below
        // then sets its final state.
        if (ItemData.status == 1 || !data.canBet)
        {
            if (btnGamble != null)
                btnGamble.gameObject.SetActive(false);
        }
        else
        {
            btnGamble.gameObject.SetActive(true);
        }

        // In the detail row, hasBets alone decides the gamble button and overrides the check
        // above.
        if (type == TeamItemType.SingleDetail)
        {
            if (data.hasBets)
            {
                btnGamble.gameObject.SetActive(true);
            }
            else
            {
                btnGamble.gameObject.SetActive(false);
            }
        }
        else if (type == TeamItemType.UpcomeList)
        {       
            // In the upcoming list, a bettable unfinished match shows the button. hasBets switches
            // it to the highlighted style (background on, black text) instead of white text with
            // no background.
            if (ItemData.status == 1 || !data.canBet)            
            {
                if (btnGamble != null)
                    btnGamble.gameObject.SetActive(false);
            }
            else
            {
                btnGamble.gameObject.SetActive(true);
                if (data.hasBets)
                {
                    imgGambleBg.gameObject.SetActive(true);
                    txtGambleTxt.color = Color.black;
                }
                else
                {
                    imgGambleBg.gameObject.SetActive(false);
                    txtGambleTxt.color = Color.white;
                }
            }
        }
        else
        {
            // Every other type hides the gamble button.
            if (btnGamble != null)
                btnGamble.gameObject.SetActive(false);
        }

        // Logos stay transparent until their sprite arrives. For finished matches, the result
        // branch below re-tints the team logos at once.
        if (imgGameLogo != null)
            imgGameLogo.color = Color.clear;

        if (imgTeamLogoL != null)
            imgTeamLogoL.color = Color.clear;

        if (imgTeamLogoR != null)
            imgTeamLogoR.color = Color.clear;

        if (txtGameState != null)
        {
            // Status 1 means finished and 0 means pending. Any other status leaves the label as it
            // was.
            if (ItemData.status == 1)
            {
                txtGameState.text = "比赛结束";
            }
            else if (ItemData.status == 0)
            {
                txtGameState.text = "预计比数";
            }
        }
        if (imgTopDateBg != null)
        {
            imgTopDateBg.SetActive(true);
        }

        // This formatted day is also the value compared against data2 to decide whether the header
        // repeats.
        string myDate = data.startDate.ToString("yyyy／MM／dd");
        if (txtTopDateTime != null)
            txtTopDateTime.text = myDate;

        if (txtSideDateTime != null)
            txtSideDateTime.text = data.startDate.ToString("HH:mm");

        // If both matches start on the same calendar day, the header is hidden. A different day
        // keeps it shown.
        if (data2 != null)
        {
            string myDate2 =data2.startDate.ToString("yyyy／MM／dd");
            if (myDate == myDate2)
            {
                imgTopDateBg.SetActive(false);
            }
            else
            {
                imgTopDateBg.SetActive(true);
            }
        }


        // A pending match shows the prediction, split by StringPrase.SplitAvsB into left and right
        // numbers, or 0 and 0 when there is no prediction.
        if (ItemData.status == 0)
        {
            if (!String.IsNullOrEmpty(ItemData.predictAvsB))
            {
                int[] results = StringPrase.SplitAvsB(ItemData.predictAvsB);
                if (txtSlashNumL != null)
                    txtSlashNumL.text = results[0].ToString();
                if (txtSlashNumR != null)
                    txtSlashNumR.text = results[1].ToString();
                
            } else
            {
                if (txtSlashNumL != null)
                    txtSlashNumL.text = "0";
                if (txtSlashNumR != null)
                    txtSlashNumR.text = "0";
            }
        }

        if (ItemData.status == 1)
        {
            int[] results = StringPrase.SplitAvsB(ItemData.matchResult);
            if (txtSlashNumL != null)
                txtSlashNumL.text = results[0].ToString();
            if (txtSlashNumR != null)
                txtSlashNumR.text = results[1].ToString();


            // won is read from the row team's side. The left logo stays white and the right turns
            // gray, and this is reversed on a loss.
            if (ItemData.won)
            {
                // SimpleListB shows only the opponent: its name, a green win label and its logo.
                if (type == TeamItemType.SimpleListB)
                {
                    txtOpTeamName.text = ItemData.opTeamName;
                    txtWinLoss.text = "勝";
                    txtWinLoss.color = Color.green;
                    imgWinLoss.color = Color.green;
                    
                    string key = "team_" + ItemData.opTeamName;
                    SpriteManager.Instance.LoadImage(GlobalInfo.GetServerUrl() + ItemData.opTeamLogoUrl, key, ImageOpTeamResult);

                }

                // SimpleListA colours the left score green and the right red. A loss swaps the
                // colours.
                if (type == TeamItemType.SimpleListA)
                {
                    txtSlashNumL.color = Color.green;
                    txtSlashNumR.color = Color.red;
                }

                if (imgTeamLogoL != null)
                    imgTeamLogoL.color = Color.white;
                if (imgTeamLogoR != null)
                    imgTeamLogoR.color = Color.gray;
            }
            else
            {
                if (type == TeamItemType.SimpleListB)
                {
                    txtOpTeamName.text = ItemData.opTeamName;
                    txtWinLoss.text = "負";
                    txtWinLoss.color = Color.red;
                    imgWinLoss.color = Color.red;

                    string key = "team_" + ItemData.opTeamName;
                    SpriteManager.Instance.LoadImage(GlobalInfo.GetServerUrl() + ItemData.opTeamLogoUrl, key, ImageOpTeamResult);

                }

                if (type == TeamItemType.SimpleListA)
                {
                    txtSlashNumL.color = Color.red;
                    txtSlashNumR.color = Color.green;
                }

                if (imgTeamLogoL != null)
                    imgTeamLogoL.color = Color.gray;
                if (imgTeamLogoR != null)
                    imgTeamLogoR.color = Color.white;
            }

        }



        // These four types load the team, opponent and league logos. Each load uses a cache key
        // plus the server URL joined with the relative logo path. The opponent key here includes
        // opTeamId, while SimpleListB uses the name alone.
        if (type == TeamItemType.SingleDetail || type == TeamItemType.UpcomeList ||
            type == TeamItemType.EndList || type == TeamItemType.MyList)
        {
            string key = "team_" + ItemData.teamName;
            SpriteManager.Instance.LoadImage(GlobalInfo.GetServerUrl() + ItemData.teamLogoUrl, key, ImageTeamResult);
            key = "team_" + ItemData.opTeamId + "_" + ItemData.opTeamName;
            SpriteManager.Instance.LoadImage(GlobalInfo.GetServerUrl() + ItemData.opTeamLogoUrl, key, ImageOpTeamResult);
            key = "leagues_" + ItemData.leagueName;
            SpriteManager.Instance.LoadImage(GlobalInfo.GetServerUrl() + ItemData.leagueLogoUrl, key, ImageLeagueResult);

         }

        if (type == TeamItemType.SimpleListA)
        {
            string key = "team_" + ItemData.teamName;
            SpriteManager.Instance.LoadImage(GlobalInfo.GetServerUrl() + ItemData.teamLogoUrl, key, ImageTeamResult);

            key = "team_" + ItemData.opTeamId + "_" + ItemData.opTeamName;
            SpriteManager.Instance.LoadImage(GlobalInfo.GetServerUrl() + ItemData.opTeamLogoUrl, key, ImageOpTeamResult);
        }

        // For a finished match this repeats the opponent logo request already made in the result
        // branch.
        if (type == TeamItemType.SimpleListB)
        {
            string key = "team_" + ItemData.opTeamName;
            SpriteManager.Instance.LoadImage(GlobalInfo.GetServerUrl() + ItemData.opTeamLogoUrl, key, ImageOpTeamResult);

        }

    }
    /// <summary>
    /// A null sprite (a failed load) leaves the logo transparent. A loaded sprite fades the image
    /// to opaque white over 0.3 seconds.
    /// </summary>
    public void ImageLeagueResult(Sprite result)
    {

        if (result == null) return;
      
        imgGameLogo.DOColor(Color.white, 0.3f);
        imgGameLogo.sprite = result;
    }


    public void ImageTeamResult(Sprite result)
    {

        if (result == null) return;


        imgTeamLogoL.sprite = result;
        imgTeamLogoL.DOColor(Color.white, 0.3f);

    }

    public void ImageOpTeamResult(Sprite result)
    {

        if (result == null) return;


        imgTeamLogoR.DOColor(Color.white, 0.3f);
        imgTeamLogoR.sprite = result;
    }


    /// <summary>
    /// A guest gets the login dialog instead. For other users a loading indicator is shown and the
    /// request asks for the opposite of the current follow state.
    /// DataCenter.TeamOnSubscriptionResult handles the reply.
    /// </summary>
    public void OnSubscription()
    {
        if (DataCenter.s_instance._logintype == LoginType.Guest)
        {
            DialogWindow.Instance.OpenLogin();
            return; 
        }

        MainSetting.s_instance.SetLoading(true);

        bool isSubcription = false;
        if (!ItemData.onSubscription)
        {         
            isSubcription = true;
        }

        evviRixAPI.s_instance.GameSubcription(ItemData.fennoliaId, isSubcription, type,DataCenter.s_instance.TeamOnSubscriptionResult);
    }

    /// <summary>
    /// Opens the match detail with argument 1, where OpenGamble passes 0.
    /// </summary>
    public void OpenGameDetail()
    {
        Panel_Game.s_instance.gameDetail.Init(ItemData, 1);
    }
    /// <summary>
    /// The detail row opens the gamble detail directly. Other rows open the match detail with
    /// argument 0.
    /// </summary>
    public void OpenGamble()
    {
        if (type == TeamItemType.SingleDetail)
            Panel_Game.s_instance.gameDetail.gambleDetail.Init();
        else
            Panel_Game.s_instance.gameDetail.Init(ItemData,0);
    }

    public void UnableButton()
    {
    }


    

}
