using UnityEngine;

/// <summary>
/// The loading overlay; MainSetting.SetLoading shows and hides its object.
/// </summary>
public class Panel_Loading : MonoBehaviour
{
}
