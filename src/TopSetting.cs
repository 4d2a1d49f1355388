using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Title bar of a sub page, with an optional back button that the page wires itself.
/// </summary>
public class TopSetting : MonoBehaviour
{
    public Text txtTitle;
    public Button btnBack;

    public void TopSet(string title, bool showBack)
    {
        txtTitle.text = title;
        btnBack.gameObject.SetActive(showBack);
    }
}
