using UnityEngine;
using Heyzap;



/// <summary>
/// Shows an ad as soon as it starts: a video if one is available, otherwise an interstitial.
/// </summary>
public class showZap : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
        // Check the documentation at
        // http://developers.heyzap.com/docs/unity_sdk
        // for more information on these methods.
        if (HZVideoAd.IsAvailable())
        {
            HZVideoAd.Show();
        }
        else
        {
            HZInterstitialAd.Show();
        }
    }
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
