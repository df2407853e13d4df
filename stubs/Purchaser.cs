// Stand-in for the store (in-app purchases): it knows no purchase, so it always answers unpaid.
using UnityEngine;

public class Purchaser : MonoBehaviour {

    void Start()
    {
        GetComponent<GameController>().InitAd(false);
    }

    public void BuyNoAds()
    {
        Debug.Log("Store: purchase failed, unpaid");
    }

    public void RestorePurchases()
    {
        Debug.Log("Store: nothing to restore");
        GetComponent<GameController>().InitAd(false);
    }
}
