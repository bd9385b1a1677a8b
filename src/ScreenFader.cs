using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Fades the screen to black before a scene change, and shows the interstitial ad.
/// </summary>
public class ScreenFader : MonoBehaviour
{
    public Image fadeImage;
    // Alpha per second.
    public float fadeSpeed = 2;
    public bool FadingInDone;

    public void StartFadeIn()
    {
        StartCoroutine(FadeIn());
    }

    IEnumerator FadeIn()
    {
        // Counts unscaled time, because the fade can start from the paused options menu.
        while (fadeImage.color.a < 1)
        {
            fadeImage.color = new Color(0, 0, 0, Mathf.Clamp(fadeImage.color.a + fadeSpeed * Time.unscaledDeltaTime, 0, 1));
            yield return null;
        }

        FadingInDone = true;
    }

    public void ShowAdvertisement()
    {
        AdNetwork.ShowInterstitial();
    }
}
