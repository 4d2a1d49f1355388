using UnityEngine;

/// <summary>
/// Scene switch effect held by MainSetting; nothing drives it yet.
/// </summary>
public class OpenNewScene : MonoBehaviour
{
}
