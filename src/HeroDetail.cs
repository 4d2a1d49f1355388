using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

/// <summary>
/// Stats card for one hero, opened from a hero grid cell.
/// </summary>
public class HeroDetail : MonoBehaviour
{
	public Text txtName;
	public Text txtKDA;
	public Text txtKill;
	public Text txtDeath;
	public Text txtAssist;
	public Text txtCS;
	public Text txtTroll;
	public Text txtGold;
	public Text txtWin;
	public Image imgHead;

	HerosData nowData;

	public void Setup(HerosData data , Sprite sp)
	{
		// Clear hides the image, so a stale portrait does not flash before the new one loads.
		Clear();
		nowData = data;
		txtName.text = data.heroName;
		txtKDA.text = data.kda.ToString();
		txtKill.text = data.kill.ToString();
		txtDeath.text = data.death.ToString();
		txtAssist.text = data.assist.ToString();
		txtCS.text = data.cs15Min.ToString();
		// Troll and gold slots are always left blank.
		txtTroll.text = string.Empty;
		txtGold.text = string.Empty;
		txtWin.text = data.winRate + "%";
		imgHead.sprite = sp;
		imgHead.color = Color.white;
		// Without a passed sprite, the image loads by URL with a cache id built from hero id and
		// name, then fades in unless another hero has been shown meanwhile.
		if(sp == null)
		{
			imgHead.color = Color.clear;
            string id = "hero_" + data.heroId + "_" + data.heroName;
            SpriteManager.Instance.LoadImage( GlobalInfo.GetServerUrl() + data.heroImageUrl, id, result => { if (nowData == data) ImageResult(result); });
		}
		else
		{
			imgHead.sprite = sp;
			imgHead.color = Color.white;
		}
	}

	public void ImageResult(Sprite result)
	{
		// A failed load leaves the portrait blank.
		if (result == null) return;
		imgHead.sprite = result;
		// The image fades in from clear over 0.3 seconds once the sprite arrives.
		imgHead.DOColor(Color.white , 0.3f);
	}

	public void Clear()
	{
		txtName.text = string.Empty;
		txtKDA.text = string.Empty;
		txtKill.text = string.Empty;
		txtKDA.text = string.Empty;
		txtDeath.text = string.Empty;
		txtAssist.text = string.Empty;
		txtCS.text = string.Empty;
		txtTroll.text = string.Empty;
		txtGold.text = string.Empty;
		txtWin.text = string.Empty;
		imgHead.color = Color.clear;
	}
}
