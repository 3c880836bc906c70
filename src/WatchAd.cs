/*
 * Checks every 0.25 s, starting 0.5 s after Start, and shows the first child only while a rewarded
 * video is available. ShowVideo checks again right after starting the ad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WatchAd : MonoBehaviour {

    void Start() {
        InvokeRepeating("CheckAd", .5f, .25f);
    }

    void CheckAd() {
        transform.GetChild(0).gameObject.SetActive(false);
        if (AdService.IsVideoAvailable()) {
            transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    public void ShowVideo() {
        AdService.ShowVideoAd(null);
        transform.GetChild(0).gameObject.SetActive(false);
        if (AdService.IsVideoAvailable()) {
            transform.GetChild(0).gameObject.SetActive(true);
        }

    }
}
