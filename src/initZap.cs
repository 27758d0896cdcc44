using UnityEngine;
using Heyzap;
public class initZap : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
        // Replace YOUR_PUBLISHER_ID with the publisher ID given to you by Heyzap
        HeyzapAds.Start("YOUR_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
        // Prefetches a video so HZVideoAd.IsAvailable can be true by the time the result screen
        // offers one.
        HZVideoAd.Fetch();
    }
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
