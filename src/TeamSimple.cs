/*
 * Shows a team header with name, country and two logos. Setup assigns sprites that were loaded
 * elsewhere. LoadImage downloads an image by URL in a coroutine and passes the sprite to a
 * callback such as ImageResultLeagues or ImageResultTeam.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class TeamSimple : MonoBehaviour
{
    public delegate void LoadImageCallback(Sprite result);

    public Text txtTeamName;
    public Text txtTeamCountry;
    public Image imgLeaguesLogo;
    public Image imgTeamLogo;
    TeamData teamData;

    /// <summary>
    /// Sprites are assigned exactly as passed, with no loading or fading.
    /// </summary>
    public void Setup(TeamData data, Sprite imgTeam, Sprite imgLeague)
    {
        teamData = data;
        txtTeamName.text = teamData.name;
        txtTeamCountry.text = teamData.countryName;

        imgLeaguesLogo.sprite = imgLeague;
        imgTeamLogo.sprite = imgTeam;
       

    }

    public void ImageResultLeagues(Sprite result)
    {
        imgLeaguesLogo.sprite = result;
    }


    public void ImageResultTeam(Sprite result)
    {

        imgTeamLogo.sprite = result;

    }
    /// <summary>
    /// Runs as a coroutine on this component, so the object must be active for the download to
    /// start.
    /// </summary>
    public void LoadImage(string url, LoadImageCallback Callback)
    {
        StartCoroutine(ToLoadImage(url, Callback));
    }

    /// <summary>
    /// Empty URLs, failed downloads and failed textures end quietly and never call Callback.
    /// </summary>
    IEnumerator ToLoadImage(string url, LoadImageCallback Callback)
    {
        if (String.IsNullOrEmpty(url)) yield break;

        WWW wwwImage = new WWW(url);
        yield return wwwImage;

        if (!String.IsNullOrEmpty(wwwImage.error)) yield break;

        Texture2D _texture = wwwImage.texture;

        if (_texture == null) yield break;

        // The sprite covers the whole texture, with its pivot at the centre.
        Sprite _Sprite = Sprite.Create(_texture, new Rect(0f, 0f, _texture.width, _texture.height), new Vector2(0.5f, 0.5f));

        Callback(_Sprite);
    }



}
