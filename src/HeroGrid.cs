/*
 * Rebuilds the hero grid. Setup destroys the rows it built before and instantiates one
 * HeroGridItem per hero under scrollContent, and each item fills itself from its data.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroGrid : MonoBehaviour
{
	public GameObject GridItemPrefab;
	public GameObject scrollContent;
	public List<HeroGridItem> HeroGridItemList = new List<HeroGridItem>();

	public void Setup(List<HerosData> dataList)
	{
		// An empty dataList leaves the grid empty after clearing.
		if (HeroGridItemList.Count > 0) 
		{
			foreach (HeroGridItem temp in HeroGridItemList) 
			{
				Destroy (temp.gameObject);
			}
			HeroGridItemList.Clear();
			HeroGridItemList = new List<HeroGridItem>();
		}

		foreach (HerosData data in dataList) {
			GameObject temp = Instantiate (GridItemPrefab);
			temp.transform.SetParent (scrollContent.transform, false);
			HeroGridItem script = temp.GetComponent<HeroGridItem> ();
			script.Setup (data);
			HeroGridItemList.Add (script);
		}
	}
}
