/*
 * Holds a promoted game's links and build id. Open reports the click, first closing the
 * interstitial when outside the more-games panel, then opens appUrl, or androidUrl when appUrl is
 * empty.
 */
using UnityEngine;

public class GameInfo : MonoBehaviour
{
	public string appUrl;

	public string iosUrl;

	public string androidUrl;

	public bool isInMoreGames;

	public string bundleId;

	public void Open()
	{
		if (isInMoreGames)
		{
			new WWW("http://cross.promoserver.example/hits/click//" + CrossPromotion.Instance.bundleId + "/" + bundleId);
		}
		else
		{
			CrossPromotion.CloseInterstitialAd();
			new WWW("http://cross.promoserver.example/hits/houseclick//" + CrossPromotion.Instance.bundleId + "/" + bundleId);
		}
		if (appUrl == string.Empty)
		{
			Application.OpenURL(androidUrl);
		}
		else
		{
			Application.OpenURL(appUrl);
		}
	}
}
