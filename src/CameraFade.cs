using System.Collections;
using UnityEngine;

/// <summary>
/// A screen cover (the menu's "fadeIn" object) whose Renderer colour goes from clear to fadeColor over fadeTime
/// seconds when CallFade is called, fading the view out.
/// </summary>
public class CameraFade : MonoBehaviour
{
    public Color fadeColor = Color.black;
    public float fadeTime = 1f;

    public void CallFade()
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(Fade());
    }

    IEnumerator Fade()
    {
        Renderer cover = GetComponent<Renderer>();
        if (cover == null)
        {
            yield break;
        }
        Color clear = new Color(fadeColor.r, fadeColor.g, fadeColor.b, 0f);
        cover.enabled = true;
        for (float t = 0; t < fadeTime; t += Time.deltaTime)
        {
            cover.material.color = Color.Lerp(clear, fadeColor, t / fadeTime);
            yield return null;
        }
        cover.material.color = fadeColor;
    }
}
