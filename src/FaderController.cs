using UnityEngine;

/// <summary>
/// Moves the alpha of its object's SpriteRenderer from one value to another over a number of fixed steps.
/// </summary>
public class FaderController : MonoBehaviour {

    float alpha;
    float target;
    float step;

    public void Fade(float from, float to, float steps)
    {
        alpha = from;
        target = to;
        step = (to - from) / steps;
        SetAlpha(alpha);
    }

    void FixedUpdate()
    {
        if (alpha != target)
        {
            alpha += step;
            // The last step lands exactly on the target.
            if ((step > 0 && alpha > target) || (step < 0 && alpha < target))
            {
                alpha = target;
            }
            SetAlpha(alpha);
        }
    }

    protected virtual void SetAlpha(float a)
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, a);
    }
}
