using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows its Text with a given text and fades its alpha as FaderController does.
/// </summary>
public class TextFader : FaderController {

    public void Fade(string text, float from, float to, float steps)
    {
        gameObject.SetActive(true);
        GetComponent<Text>().text = text;
        Fade(from, to, steps);
    }

    protected override void SetAlpha(float a)
    {
        Text t = GetComponent<Text>();
        t.color = new Color(t.color.r, t.color.g, t.color.b, a);
    }
}
