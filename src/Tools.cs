/*
 * Loads an image from a URL into a UI Image. A coroutine waits on the WWW request, then wraps the
 * whole downloaded texture in a sprite with a centered pivot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Tools
{
    /// <summary>
    /// Loads the image.
    /// </summary>
    /// <returns>The image.</returns>
    /// <param name="url">URL.</param>
    /// <param name="img">Image.</param>
    public static IEnumerator LoadImage(string url, Image img)
    {
        WWW www = new WWW(url);
        // The loop yields the request until it finishes. The caller must run this through
        // StartCoroutine.
        while (www.isDone == false)
        {
            yield return www;
        }

        Texture2D texture = www.texture;
        // The rect covers the full texture, and the pivot (0.5, 0.5) is its center.
        Sprite sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        img.sprite = sp;
    }
}
