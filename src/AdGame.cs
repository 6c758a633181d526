/*
 * Initializes Unity Ads with appKey when the platform supports ads. After that it shows one ad on
 * the first frame where Show is set and an ad is ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdGame : MonoBehaviour
{
    public bool Show;
    public string appKey = string.Empty;

    void Start()
    {
        if(Advertisement.isSupported)
        {
            Advertisement.Initialize(appKey, false);
        }
        else
        {
            Debug.Log("Not Ad");
        }
    }
    void Update ()
    {
	    if(Advertisement.IsReady() && Show)
        {
            Advertisement.Show();
            // Clearing Show makes each request play a single ad.
            Show = false;
        }
	}
}
