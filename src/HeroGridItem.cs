/*
 * Shows one hero's win rate and portrait; clicking it opens the hero detail panel with the stored
 * data and the already loaded sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

using DG.Tweening;

public class HeroGridItem : MonoBehaviour
{
	public Text txtWinRate;
	public Image imgHero;
	public Button btnHero;

	private HerosData herosData;

    void Start()
    {
		btnHero.OnClickAsObservable()
			.Subscribe( _ => {
					Panel_Game.s_instance.teamMemberDetail.heroDetail.Setup(herosData , imgHero.sprite);
			})
			.AddTo( gameObject );

    }


	public void Setup(HerosData data)
	{
		herosData = data;

		txtWinRate.text = herosData.winRate.ToString() + "％";

		// The portrait stays hidden until loading finishes, then fades in over 0.3 seconds; the
		// cache id combines hero id and name.
		imgHero.color = Color.clear;
        string id = "hero_" + herosData.heroId + "_" + herosData.heroName;
        SpriteManager.Instance.LoadImage( GlobalInfo.GetServerUrl() + herosData.heroImageUrl, id, ImageResult);
	}

	public void ImageResult(Sprite result)
	{
		imgHero.sprite = result;
		imgHero.DOColor(Color.white , 0.3f);
	}
}
