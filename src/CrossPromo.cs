/*
 * Hides its canvas group, downloads a two-part promotion text, then downloads the thumbnail named
 * in it. Only a successful image download makes the panel visible again, and a click opens the
 * link.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CrossPromo : MonoBehaviour
{
    string promoText, thumbURL, link;

    string URL1 = "http://promo.example/games/promo1.txt";

    WWW w;

    void Awake()
    {
        StartCoroutine(GetPromotion());
    }


    IEnumerator GetPromotion()
    {
        // Stays invisible while loading, and on any download error, since only setThumb sets the
        // alpha back.
        GetComponent<CanvasGroup>().alpha = 0;

        Debug.Log("Starting Promotion");

        w = new WWW(URL1);

        yield return w;

        if (string.IsNullOrEmpty(w.error))
        {
            // Splits at the first newline only: the first line is the image URL and everything
            // after it is the link.
            string[] lines = w.text.Split(new char[] { '\n' }, 2);
            thumbURL = lines[0]; link = lines[1];
            StartCoroutine(setThumb());
        }
        else
        {
            Debug.Log("ERROR: " + w.error);
        }
    }


    IEnumerator setThumb()
    {
        WWW www = new WWW(thumbURL);

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
            yield break;
        // Looks the image up by object name in the scene.
        GameObject.Find("PromoImage").GetComponent<RawImage>().texture = www.texture;
        GetComponent<CanvasGroup>().alpha = 1;
    }

    public void goPromoGame()
    {
        Application.OpenURL(link);
    }
}
