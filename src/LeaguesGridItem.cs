/*
 * A toggle button for one league: each click flips onSelected and switches the background sprite,
 * background colour and name colour between the normal and the selected set.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class LeaguesGridItem : MonoBehaviour
{
	public Button selectButton;
	public bool onSelected;
	public LeaguesData leaguesData;
	public Text itemName;
	/// <summary>
	/// Index 0 is the unselected colour and index 1 the selected colour; each is used for both the
	/// background and the name.
	/// </summary>
	public Color[] txtColors;

	public Sprite _Nromal;
	public Sprite _Select;
	public Image Bg;

	public void Setup(LeaguesData data)
	{
		leaguesData = data;

		selectButton.OnClickAsObservable()
			.Subscribe(_ => {
				if(!onSelected)
				{
					EnableSelect();
				}
				else
				{
					DisableSelect();
				}
			})
			.AddTo( gameObject );

		itemName.text = leaguesData.name;
	}

	public void EnableSelect()
	{
		onSelected = true;
		Bg.sprite = _Select;
		Bg.color = txtColors[1];
		itemName.color = txtColors[1];

	}

	public void DisableSelect()
	{
		onSelected = false;

		Bg.sprite = _Nromal;
		Bg.color = txtColors[0];
		itemName.color = txtColors[0];
	}
}
