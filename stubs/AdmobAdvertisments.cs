// Stand-in for the ad network plug-in: shows no ad, prints that one would be shown while ads are on.
using UnityEngine;

public class AdmobAdvertisments : MonoBehaviour {

    bool adsOn;

    public void Init(bool on)
    {
        adsOn = on;
        Debug.Log("Ads: " + (on ? "on" : "off"));
    }

    public void Show(float delay)
    {
        if (adsOn)
        {
            Debug.Log("Ads: ad shown");
        }
    }
}
