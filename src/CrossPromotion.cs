/*
 * Runs a house-ad system: one promotion list is downloaded as JSON, cached in memory and on disk,
 * then filtered and sorted. That list fills a more-games panel and also picks a full-screen
 * interstitial, shown as a still image or a streamed video. Awake caches the canvas parts of the
 * first instance, and the static Show and Close entry points use that instance, so it must exist
 * before they are called. Store initialization can trigger an interstitial and Start prefetches
 * the more-games creatives. PlayerPrefs keep the rotation position and a first-run flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Soomla.Store;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class CrossPromotion : MonoBehaviour
{
	/// <summary>
	/// One more-games slot; moreGamesList starts with the inspector-set entries, which
	/// DownloadMoreGames overwrites by index as server data arrives.
	/// </summary>
	[Serializable]
	public class MoreGames
	{
		public Texture2D creativeTexutes;

		public string bundleId;

		public string iOSLink;

		public string androidLink;
	}

	/// <summary>
	/// Set only by the first instance to wake; ShowMoreGames and CloseInterstitialAd use it
	/// directly, so they need it set.
	/// </summary>
	public static CrossPromotion Instance;

	public string bundleId;

	public string urlScheme;

	private GameObject interstitialCanvas;

	private GameObject moreGamesCanvas;

	[SerializeField]
	private List<MoreGames> moreGamesList = new List<MoreGames>();

	private Image bgInterstitialImage;

	private RawImage downloadInterstitialImage;

	private Image closeInterstitialButton;

	/// <summary>
	/// PlayerPrefs key for the index into the sorted interstitial list where the next search
	/// starts.
	/// </summary>
	private const string INTERSTITIAL_ORDER = "IntOrder";

	private const string INTERSTITIAL_COUNT = "CpIntCount";

	/// <summary>
	/// Static so the static query methods can report them; each is set when showing starts and
	/// cleared only after its close animation ends.
	/// </summary>
	private static bool isShowingMoreGames;

	private static bool isShowingInterstitial;

	public RawImage[] creativeImages;

	private Vector3 zoomInScale = new Vector3(1f, 1f, 1f);

	/// <summary>
	/// Used as a target local position, so the more-games panel slides to the origin.
	/// </summary>
	private Vector3 zoomOutScale = Vector3.zero;

	private VideoPlayer videoPlayer;

	private VideoSource videoSource;

	/// <summary>
	/// Response cache: empty means nothing has been fetched yet, so GetJSONFromServer downloads;
	/// after one success, later requests reuse this text.
	/// </summary>
	private string jsonString = string.Empty;

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			interstitialCanvas = base.transform.Find("InterstitialCanvas").gameObject;
			moreGamesCanvas = base.transform.Find("MoreGamesCanvas").gameObject;
			bgInterstitialImage = interstitialCanvas.transform.Find("BG").gameObject.GetComponent<Image>();
			downloadInterstitialImage = interstitialCanvas.transform.Find("DownloadImage").gameObject.GetComponent<RawImage>();
			closeInterstitialButton = interstitialCanvas.transform.Find("Close").gameObject.GetComponent<Image>();
			// Starts hidden and fully transparent so the first Fade(1) animates up from zero.
			ResetInterstitialCanvas();
		}
		// Runs for every instance, not only the one kept in Instance; OnDestroy removes it.
		StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
	}

	private void OnDestroy()
	{
		StoreEvents.OnSoomlaStoreInitialized -= OnSoomlaStoreInitialized;
	}

	private void OnSoomlaStoreInitialized()
	{
		// IsFirstTimeHouseAd returns false on its first call, so the first store initialization
		// shows no interstitial; later ones do unless the remove-ads item is owned.
		if (!IStore.IsPurchased(".removead") && IsFirstTimeHouseAd())
		{
			ShowInterstitial();
		}
	}

	private void Start()
	{
		FetchMoreGames();
	}

	private bool IsFirstTimeHouseAd()
	{
		if (PlayerPrefs.GetInt("IsFirstTimeHouseAd") == 0)
		{
			PlayerPrefs.SetInt("IsFirstTimeHouseAd", 1);
			return false;
		}
		return true;
	}

	public static void ShowInterstitial()
	{
		if (Instance != null)
		{
			Instance.FetchAndShowInterstitial();
		}
	}

	/// <summary>
	/// Adds a new looping VideoPlayer for the URL and waits one frame at a time for it to prepare;
	/// an error destroys the player and shows nothing. Once ready, the video texture goes to the
	/// download image, a hit is reported with this app's and the promoted game's ids, and the
	/// canvas fades in.
	/// </summary>
	private IEnumerator StreamVideo(string videoLink, string buildId)
	{
		videoPlayer = base.gameObject.AddComponent<VideoPlayer>();
		videoPlayer.playOnAwake = false;
		videoPlayer.source = VideoSource.Url;
		videoPlayer.url = videoLink;
		videoPlayer.isLooping = true;
		bool failed = false;
		// The error arrives through an event, so this captured flag is how the wait loop notices
		// it.
		videoPlayer.errorReceived += (source, message) => failed = true;
		videoPlayer.Prepare();
		while (!videoPlayer.isPrepared)
		{
			if (failed)
			{
				Destroy(videoPlayer);
				yield break;
			}
			yield return null;
		}
		downloadInterstitialImage.texture = videoPlayer.texture;
		videoPlayer.Play();
		new WWW("http://cross.promoserver.example/hits/house/" + bundleId + "/" + buildId);
		StartCoroutine(ShowingInterstitialAd());
	}

	private bool IsToShowInterstitialAd()
	{
		int count = PlayerPrefs.GetInt(INTERSTITIAL_COUNT);
		count++;
		if (count > 2)
		{
			count = 0;
			PlayerPrefs.SetInt(INTERSTITIAL_COUNT, count);
			return true;
		}
		PlayerPrefs.SetInt(INTERSTITIAL_COUNT, count);
		return false;
	}

	public static void ShowMoreGames()
	{
		Instance.ShowingMoreGames();
	}

	public static void CloseMoreGames()
	{
		if (isShowingMoreGames)
		{
			Instance.StartCoroutine(Instance.ClosingMoreGames());
		}
	}

	public void CloseMoreGamesCanvas()
	{
		CloseMoreGames();
	}

	/// <summary>
	/// Searches the list sorted by interstitialOrder from the saved position for the first game not
	/// installed, starts its video or image, and saves the position after it. Example: 3 entries,
	/// saved 1, entry 1 installed, entry 2 not: entry 2 is shown and 3 is saved; next time 3 ≥ 3
	/// wraps to 0. If nothing qualifies, the saved start plus one is stored.
	/// </summary>
	private void FetchAndShowInterstitial()
	{
		StartCoroutine(GetJSONFromServer(delegate(JSONNode node)
		{
			if (node != null)
			{
				List<JSONNode> list = PerformInsertionSort(node, "interstitialOrder");
				int count = list.Count;
				int order = GetCurrentOrder(INTERSTITIAL_ORDER);
				if (order >= count)
				{
					order = 0;
				}
				for (int i = order; i < count; i++)
				{
					string gameBuildId = list[i]["buildId"];
					string gameUrlScheme = list[i]["urlScheme"];
					string imageLink = list[i]["interstitialImageLink"];
					string videoLink = list[i]["videoImageLink"];
					string isToPlayVideo = list[i]["isToPlayVideoAd"];
					if (!IsAlreadyInstalled(gameBuildId, gameUrlScheme))
					{
						downloadInterstitialImage.gameObject.GetComponent<GameInfo>().appUrl = GetUrl(list[i]);
						downloadInterstitialImage.gameObject.GetComponent<GameInfo>().bundleId = gameBuildId;
						// Video is chosen only with a non-empty link and the flag exactly "true";
						// otherwise the still image is downloaded.
						if (videoLink != string.Empty && videoLink != null && isToPlayVideo.Equals("true"))
						{
							StartCoroutine(StreamVideo(videoLink, gameBuildId));
						}
						else
						{
							StartCoroutine(DownloadAndShowInterstitial(imageLink, gameBuildId));
						}
						order = i;
						break;
					}
				}
				order++;
				SetCurrentOrder(INTERSTITIAL_ORDER, order);
			}
		}));
	}

	/// <summary>
	/// A failed image download shows nothing and reports no hit.
	/// </summary>
	private IEnumerator DownloadAndShowInterstitial(string imageUrl, string buildId)
	{
		WWW image = new WWW(imageUrl);
		image.threadPriority = ThreadPriority.Low;
		yield return image;
		if (image.error == null)
		{
			new WWW("http://cross.promoserver.example/hits/house/" + bundleId + "/" + buildId);
			downloadInterstitialImage.texture = image.texture;
			StartCoroutine(ShowingInterstitialAd());
		}
	}

	private IEnumerator ShowingInterstitialAd()
	{
		isShowingInterstitial = true;
		interstitialCanvas.SetActive(value: true);
		StartCoroutine(Fade(1f));
		yield return null;
	}

	private void FetchMoreGames()
	{
		StartCoroutine(GetJSONFromServer(delegate(JSONNode node)
		{
			if (node != null)
			{
				StartCoroutine(DownloadMoreGames(PerformInsertionSort(node, "featuredOrder")));
			}
		}));
	}

	/// <summary>
	/// Fills slots 0 to min(slots, entries) − 1 in sorted order, one download at a time; slot 0
	/// gets the featured image and the rest get thumbnails. A failed download leaves that slot's
	/// inspector value in place.
	/// </summary>
	private IEnumerator DownloadMoreGames(List<JSONNode> shortedOrderList)
	{
		int count = Mathf.Min(moreGamesList.Count, shortedOrderList.Count);
		for (int i = 0; i < count; i++)
		{
			WWW image = new WWW(shortedOrderList[i][(i != 0) ? "thumbnailImageLink" : "featuredImageLink"]);
			image.threadPriority = ThreadPriority.Low;
			yield return image;
			if (image.error != null)
			{
				continue;
			}
			MoreGames moreGames = new MoreGames();
			moreGames.creativeTexutes = image.texture;
			moreGames.iOSLink = shortedOrderList[i]["iosUrl"];
			moreGames.androidLink = shortedOrderList[i]["androidUrl"];
			moreGames.bundleId = shortedOrderList[i]["buildId"];
			moreGamesList[i] = moreGames;
		}
	}

	/// <summary>
	/// Copies every slot into the matching creative image, so creativeImages needs at least as many
	/// elements as moreGamesList. The panel base then starts 500 units below and slides to the
	/// origin over 0.2 s; a call while the panel is open does nothing.
	/// </summary>
	private void ShowingMoreGames()
	{
		if (!isShowingMoreGames)
		{
			isShowingMoreGames = true;
			int count = moreGamesList.Count;
			for (int i = 0; i < count; i++)
			{
				GameInfo gameInfo = creativeImages[i].GetComponent<GameInfo>();
				gameInfo.isInMoreGames = true;
				gameInfo.iosUrl = moreGamesList[i].iOSLink;
				gameInfo.androidUrl = moreGamesList[i].androidLink;
				gameInfo.bundleId = moreGamesList[i].bundleId;
				creativeImages[i].texture = moreGamesList[i].creativeTexutes;
			}
			moreGamesCanvas.SetActive(value: true);
			GameObject baseObject = moreGamesCanvas.transform.Find("Base").gameObject;
			baseObject.transform.localPosition = new Vector3(0f, -500f, 0f);
			StartCoroutine(MoveTo(baseObject, zoomOutScale, 0.2f));
		}
	}

	/// <summary>
	/// Keeps entries whose order field parses above zero and whose buildId does not contain this
	/// app's id. It then sorts them ascending by that field with adjacent swaps, so orders 3, 1, 2
	/// become 1, 2, 3. A non-integer order value makes int.Parse throw.
	/// </summary>
	private List<JSONNode> PerformInsertionSort(JSONNode node, string order)
	{
		List<JSONNode> list = new List<JSONNode>();
		int count = node.Count;
		for (int i = 0; i < count; i++)
		{
			if (int.Parse(node[i][order]) > 0 && !node[i]["buildId"].ToString().Contains(bundleId))
			{
				list.Add(node[i]);
			}
		}
		for (int j = 0; j < list.Count - 1; j++)
		{
			for (int index = j + 1; index > 0; index--)
			{
				if (int.Parse(list[index - 1][order]) > int.Parse(list[index][order]))
				{
					JSONNode temp = list[index - 1];
					list[index - 1] = list[index];
					list[index] = temp;
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Calls back with null on a network error and otherwise with the parsed response. On the first
	/// successful download the text is compared with the copy on disk: a differing non-empty copy
	/// is replaced and the interstitial rotation restarts at 0. If reading the copy throws, as when
	/// none was saved yet, the new text is written.
	/// </summary>
	private IEnumerator GetJSONFromServer(Action<JSONNode> callback)
	{
		if (jsonString == string.Empty)
		{
			WWW www = new WWW("http://cross.promoserver.example/api");
			www.threadPriority = ThreadPriority.Low;
			yield return www;
			if (www.error == null)
			{
				jsonString = www.text;
				try
				{
					string savedJson = GetJSONStringFromResources();
					if (savedJson != string.Empty && savedJson != null && string.Compare(jsonString, savedJson) != 0)
					{
						SetCurrentOrder(INTERSTITIAL_ORDER, 0);
						Save("promotion.json", jsonString);
					}
				}
				catch
				{
					Save("promotion.json", jsonString);
				}
				callback(JSON.Parse(jsonString));
			}
			else
			{
				callback(null);
			}
		}
		else
		{
			callback(JSON.Parse(jsonString));
		}
		yield return null;
	}

	private int GetCurrentOrder(string key)
	{
		return PlayerPrefs.GetInt(key);
	}

	private void SetCurrentOrder(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	private int GetNextInterstitialOrder(int length)
	{
		int order = PlayerPrefs.GetInt(INTERSTITIAL_ORDER);
		return (order != 0 && order < length) ? (order + 1) : 1;
	}

	private bool IsReleased(JSONNode node, int i)
	{
		return node[i.ToString()]["androidLink"] != null;
	}

	/// <summary>
	/// Counts an app as installed when the Android package manager returns a launch intent for
	/// buildId; a call that throws counts as not installed.
	/// </summary>
	public static bool IsAlreadyInstalled(string buildId, string urlScheme)
	{
		AndroidJavaObject packageManager = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject launchIntent = null;
		try
		{
			launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", new object[1] { buildId });
		}
		catch (Exception)
		{
		}
		if (launchIntent == null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// With the game paused (timeScale 0) the canvas is hidden at once without fading, so the image
	/// alphas keep their shown values; otherwise it fades out first.
	/// </summary>
	public static void CloseInterstitialAd()
	{
		if (Time.timeScale.IsEqual(0f))
		{
			if (Instance.videoPlayer != null)
			{
				Instance.videoPlayer.Stop();
			}
			isShowingInterstitial = false;
			Instance.interstitialCanvas.SetActive(value: false);
		}
		else
		{
			Instance.StartCoroutine(Instance.Closing());
		}
	}

	public void HideInterstitialAd()
	{
		Instance.StartCoroutine(Instance.Closing());
	}

	private void ResetInterstitialCanvas()
	{
		interstitialCanvas.SetActive(value: false);
		Color bgColor = bgInterstitialImage.color;
		Color downloadImageColor = downloadInterstitialImage.color;
		Color closeButtonColor = closeInterstitialButton.color;
		bgColor.a = 0f;
		downloadImageColor.a = 0f;
		closeButtonColor.a = 0f;
		bgInterstitialImage.color = bgColor;
		downloadInterstitialImage.color = downloadImageColor;
		closeInterstitialButton.color = closeButtonColor;
	}

	/// <summary>
	/// Slides the base back to 500 below, then clears the flag and hides the canvas, so
	/// ShowMoreGames stays blocked until the slide finishes.
	/// </summary>
	private IEnumerator ClosingMoreGames()
	{
		GameObject baseObject = moreGamesCanvas.transform.Find("Base").gameObject;
		yield return StartCoroutine(MoveTo(baseObject, new Vector3(0f, -500f, 0f), 0.2f));
		isShowingMoreGames = false;
		moreGamesCanvas.SetActive(value: false);
	}

	private IEnumerator Closing()
	{
		yield return StartCoroutine(Fade(0f));
		if (videoPlayer != null)
		{
			videoPlayer.Stop();
		}
		isShowingInterstitial = false;
		interstitialCanvas.SetActive(value: false);
	}

	/// <summary>
	/// Lerps all three colors from their current values over 0.3 s of unscaled time, so it also
	/// runs while paused. Showing takes the background to 0.7 and the image and button to 1; hiding
	/// takes all three to 0. On the last frame t can pass 1, which Color.Lerp clamps.
	/// </summary>
	private IEnumerator Fade(float alpha)
	{
		float t = 0f;
		Color bgStartColor = bgInterstitialImage.color;
		Color bgTargetColor = bgStartColor;
		Color downloadImageStartColor = downloadInterstitialImage.color;
		Color downloadImageTargetColor = downloadImageStartColor;
		Color closeButtonStartColor = closeInterstitialButton.color;
		Color closeButtonTargetColor = closeButtonStartColor;
		bgTargetColor.a = ((alpha != 0f) ? 0.7f : 0f);
		downloadImageTargetColor.a = alpha;
		closeButtonTargetColor.a = alpha;
		while (t < 1f)
		{
			t += Time.unscaledDeltaTime / 0.3f;
			bgInterstitialImage.color = Color.Lerp(bgStartColor, bgTargetColor, t);
			downloadInterstitialImage.color = Color.Lerp(downloadImageStartColor, downloadImageTargetColor, t);
			closeInterstitialButton.color = Color.Lerp(closeButtonStartColor, closeButtonTargetColor, t);
			yield return null;
		}
	}

	/// <summary>
	/// Same timing as Fade: t grows by unscaled frame time divided by duration, so a 0.2 s move
	/// takes about 12 frames at 60 fps.
	/// </summary>
	private IEnumerator MoveTo(GameObject gameObject, Vector3 position, float duration)
	{
		Vector3 startPosition = gameObject.transform.localPosition;
		float t = 0f;
		while (t < 1f)
		{
			t += Time.unscaledDeltaTime / duration;
			gameObject.transform.localPosition = Vector3.Lerp(startPosition, position, t);
			yield return null;
		}
	}

	public static bool IsShowingInterstitialAd()
	{
		return isShowingInterstitial;
	}

	public static bool IsShowingMoreGames()
	{
		return isShowingMoreGames;
	}

	/// <summary>
	/// Writes into a _MoreGames folder under persistentDataPath, creating it first;
	/// GetJSONStringFromResources reads the same promotion.json.
	/// </summary>
	private void Save(string fileName, string contents)
	{
		if (!Directory.Exists(GetPath() + "_MoreGames"))
		{
			Directory.CreateDirectory(GetPath() + "_MoreGames");
		}
		File.WriteAllText(GetPath() + "_MoreGames/" + fileName, contents);
	}

	public static string GetJSONStringFromResources()
	{
		return File.ReadAllText(GetPath() + "_MoreGames/promotion.json");
	}

	private static string GetPath()
	{
		return Application.persistentDataPath + "/";
	}

	private string GetUrl(JSONNode node)
	{
		return node["androidUrl"];
	}

	public void OpenCyravanStorePage()
	{
		Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
	}
}
