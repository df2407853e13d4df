// Stand-in for the house ads (the maker's other games): prints that the house ad is shown.
using UnityEngine;

public class SelfAdSystem : MonoBehaviour {

    public void ShowAd()
    {
        Debug.Log("House ad shown");
    }
}
