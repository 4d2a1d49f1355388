using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads images from URLs into sprites and keeps them by key, so rows that show the same logo
/// load it once.
/// </summary>
public class SpriteManager : MonoBehaviour
{
    public static SpriteManager Instance;

    public delegate void LoadImageCallback(Sprite result);

    private Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// A sprite already kept under key is handed back at once; otherwise the image is loaded. The
    /// callback gets null when the load fails.
    /// </summary>
    public void LoadImage(string url, string key, LoadImageCallback Callback)
    {
        Sprite _sprite;
        if (sprites.TryGetValue(key, out _sprite))
        {
            Callback(_sprite);
            return;
        }
        StartCoroutine(ToLoadImage(url, key, Callback));
    }

    IEnumerator ToLoadImage(string url, string key, LoadImageCallback Callback)
    {
        WWW wwwImage = new WWW(url);
        yield return wwwImage;

        Texture2D _texture = string.IsNullOrEmpty(wwwImage.error) ? wwwImage.texture : null;
        if (_texture == null)
        {
            Callback(null);
            yield break;
        }

        Sprite _Sprite = Sprite.Create(_texture, new Rect(0f, 0f, _texture.width, _texture.height), new Vector2(0.5f, 0.5f));
        sprites[key] = _Sprite;
        Callback(_Sprite);
    }
}
