// Stand-in for the interstitial ad service, which is not rebuilt here: it only prints that an ad shows.
using UnityEngine;

public class GBNHZshow
{
    public static readonly GBNHZshow Instance = new GBNHZshow();

    public void Show()
    {
        Debug.Log("ad: interstitial");
    }
}
