/*
 * Forwards three public calls to the assigned ad script: interstitial, show banner, hide banner.
 */
using UnityEngine;
public class Adload : MonoBehaviour
{
    /// <summary>
    /// Must be set before any method here is called.
    /// </summary>
    public GoogleMobileAdsDemoScript ad;

    public void mouse()
    {
        ad.ShowInterstitial();
    }

    public void request()
    {
        ad.showbanner();
    }
    public void hide()
    {
        ad.hidebanner();
    }
}
