/*
 * Drives the character shop screen. Start clears the static item lists and measures the spacing
 * between the holder's first two children. On the next frame, it walks every child to record list
 * order and to show the owned or locked look from IStore. It also scrolls the holder to the saved
 * current character and hands that slot to RectSnap. Tab bars switch views by colour and tweened
 * height. UnLockThisChar must follow SetSelectedPlayer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
public class PurchasePage : MonoBehaviour
{
    public static PurchasePage Instance;
    /// <summary>
    /// These static lists outlive the page, so Start clears them; otherwise returning to the shop
    /// would add every item again. Only hammers is filled here.
    /// </summary>
    public static List<GameObject> hammers = new List<GameObject>();
    public static List<GameObject> platforms = new List<GameObject>();
    public static List<GameObject> ballList = new List<GameObject>();
    public int totalItem = 13;
    public Sprite selectedItemSprite;
    public Sprite deselectedItemSprite;
    public Text UIStarBalance;
    public Text UIStarShadow;
    /// <summary>
    /// FormerlySerializedAs keeps the reference saved in scenes under the old field name.
    /// </summary>
    [FormerlySerializedAs("purchaseHammerHolder")] public GameObject purchaseCharHolder;
    public ScrollRect platformScroll;
    public GameObject removeADButton;

    /// <summary>
    /// StartPlay sets this flag; nothing on this page resets it.
    /// </summary>
    public static bool fromPurchase = false;

    public GameObject jerseyBar;
    public GameObject faceBar;
    public GameObject ballBar;
    public GameObject arrow;

    public Color selectBarColor;
    public Color deselectBarColor;

    public ScrollRect scroll;
    private PlayerInfo selectedChar;
    public GameObject ruby;

    /// <summary>
    /// Guards StartPlay so repeated presses load the scene only once per page instance.
    /// </summary>
    private bool playPressed;

    private bool scrollRightPressed;
    private bool scrollLeftPressed;
    private float scrollSpeed;

    private Rigidbody2D rb2d;

    public Image bgImage;
    public Image ground;
    public Color[] bgColor;
    public Color[] strokeColor;

    /// <summary>
    /// Horizontal step between adjacent items, scaled by the holder's scale and set in Start.
    /// </summary>
    private float dist;
    private float holderStartX;

    private Rigidbody2D last;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void Start()
    {
        hammers.Clear();
        platforms.Clear();
        ballList.Clear();
        rb2d = GetComponent<Rigidbody2D>();
        // The arrow's first child bobs 10 local units and back, 0.3 seconds each way,
        // indefinitely.
        LeanTween.moveLocalY(arrow.transform.GetChild(0).gameObject, 10, 0.3f).setLoopPingPong();
        holderStartX = purchaseCharHolder.GetComponent<RectTransform>().anchoredPosition.x;
        // This needs at least two children. Example: children at x 0 and 300 with a holder scale
        // of 0.8 give a dist of 240.
        dist = (purchaseCharHolder.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition.x -
                purchaseCharHolder.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.x)*purchaseCharHolder.transform.localScale.x;
        StartCoroutine(InitStuffs());
    }

    /// <summary>
    /// The chosen bar takes selectBarColor and tweens to y 385 (384 for the face bar), while the
    /// others go to 420 over 0.1 seconds. Only the jersey bar shows the character holder.
    /// </summary>
    public void SelectBar(GameObject go)
    {
        if (go == jerseyBar)
        {
            jerseyBar.GetComponent<Image>().color = selectBarColor;
            faceBar.GetComponent<Image>().color = deselectBarColor;
            ballBar.GetComponent<Image>().color = deselectBarColor;
            purchaseCharHolder.SetActive(true);
            scroll.content = purchaseCharHolder.GetComponent<RectTransform>();
            // The holder becomes the scroll content with velocity zeroed, so motion from the
            // previous content does not carry over.
            scroll.velocity=Vector2.zero;
            LeanTween.moveLocalY(jerseyBar, 385, 0.1f);
            LeanTween.moveLocalY(faceBar, 420, 0.1f);
            LeanTween.moveLocalY(ballBar, 420, 0.1f);
        }
        else if (go == faceBar)
        {
            faceBar.GetComponent<Image>().color = selectBarColor;
            jerseyBar.GetComponent<Image>().color = deselectBarColor;
            ballBar.GetComponent<Image>().color = deselectBarColor;
            
            purchaseCharHolder.SetActive(false);
            LeanTween.moveLocalY(jerseyBar, 420, 0.1f);
            LeanTween.moveLocalY(faceBar, 384, 0.1f);
            LeanTween.moveLocalY(ballBar, 420, 0.1f);
        }
        else if (go == ballBar)
        {
            ballBar.GetComponent<Image>().color = selectBarColor;
            faceBar.GetComponent<Image>().color = deselectBarColor;
            jerseyBar.GetComponent<Image>().color = deselectBarColor;
            purchaseCharHolder.SetActive(false);
            LeanTween.moveLocalY(jerseyBar, 420, 0.1f);
            LeanTween.moveLocalY(faceBar, 420, 0.1f);
            LeanTween.moveLocalY(ballBar, 385, 0.1f);
        }
    }

    IEnumerator InitStuffs()
    {
        yield return new WaitForEndOfFrame();

        // Fills hammers, which Start has just cleared.
        CheckPlayers(purchaseCharHolder, PurchasePage.hammers);

        if (IStore.IsPurchased(".removead") && Instance != null)
        {
            Instance.removeADButton.SetActive(false);
        }
    }

    public void PlayerSelectPressed(GameObject go)
    {
        go.transform.GetChild(1).gameObject.SetActive(true);
    }

    /// <summary>
    /// For each child, stores its position as listIndex and applies its owned or locked look. If it
    /// is the saved current character, the holder scrolls to it.
    /// </summary>
    private void CheckPlayers(GameObject holder, List<GameObject> items)
    {
        for (int i = 0; i < holder.transform.childCount; i++)
        {
            GameObject item = holder.transform.GetChild(i).gameObject;

            var itemClone = item;
            items.Add(itemClone);

            itemClone.GetComponent<PlayerInfo>().listIndex = i;
            // Child 0 keeps its scene look; only later children take their status from IStore.
            if (i > 0)
            {
                SetPlayerStatus(itemClone.GetComponent<PlayerInfo>(),
                    IStore.IsPurchased(itemClone.name) ? true : false, false);
            }

            // Only HAMMER-type items are compared with the CURRENT_CHAR index saved in
            // PlayerPrefs.
            if (itemClone.GetComponent<PlayerInfo>().myType == PlayerInfo.PType.HAMMER)
            {
                if (itemClone.GetComponent<PlayerInfo>().index == PlayerPrefs.GetInt(PlayerPurchaseManager.CURRENT_CHAR))
                {
                    var pos = purchaseCharHolder.GetComponent<RectTransform>().anchoredPosition;
                    // Example: a holderStartX of 0 and a dist of 240 with the current character at
                    // i = 3 give x = -720. Item 3 then sits where item 0 started, and RectSnap's
                    // index 3 keeps it snapped there.
                    pos.x = holderStartX - dist * i;
                    purchaseCharHolder.GetComponent<RectTransform>().anchoredPosition = pos;
                    purchaseCharHolder.GetComponent<RectSnap>().index = i;
                    itemClone.GetComponent<PlayerInfo>().SetUnlock();
                }
            }
        }
    }

    private void Update()
    {
        UIStarBalance.text = IStore.GetBalance("vc").ToString();
    }

    public void SetSelectedPlayer(PlayerInfo playerInfo)
    {
        selectedChar = playerInfo;
    }

    /// <summary>
    /// Uses selectedChar, so SetSelectedPlayer must come first. Unlock runs before CheckPlayers so
    /// the rebuilt list reads the new ownership.
    /// </summary>
    public void UnLockThisChar()
    {
        selectedChar.Unlock();
        hammers.Clear();
        // The list is cleared first because CheckPlayers only appends.
        CheckPlayers(purchaseCharHolder, PurchasePage.hammers);

        selectedChar.price.SetActive(false);
        selectedChar.lockedItemImage.SetActive(false);
        if (selectedChar.adUnlock)
        {
            selectedChar.adUnlock.SetActive(false);
        }

        //change alpha of image which is locked
        selectedChar.itemImage.GetComponent<Image>().color = new Color(1, 1, 1, 1);
    }

    /// <summary>
    /// An owned item shows its image at full colour and hides the price, lock and ad-unlock
    /// objects. A locked item is darkened to 0.2 grey and shows its price and lock.
    /// </summary>
    public static void SetPlayerStatus(PlayerInfo playerInfo, bool isPurchased, bool changeSelected = true)
    {
        if (isPurchased)
        {
            playerInfo.itemImage.SetActive(true);
            playerInfo.itemImage.transform.localPosition = new Vector3(playerInfo.itemImage.transform.localPosition.x + 0.0001f,
            playerInfo.itemImage.transform.localPosition.y, playerInfo.itemImage.transform.localPosition.z);

            playerInfo.price.SetActive(false);
            playerInfo.lockedItemImage.SetActive(false);
            if (playerInfo.adUnlock)
            {
                playerInfo.adUnlock.SetActive(false);
            }

            //change alpha of image which is locked
            playerInfo.itemImage.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
        else
        {
            // The ad-unlock object is left as it is in the locked case.
            playerInfo.itemImage.GetComponent<Image>().color = new Color(0.2f, 0.2f, 0.2f, 1);
            playerInfo.itemImage.SetActive(true);

            playerInfo.price.SetActive(true);
            playerInfo.lockedItemImage.SetActive(true);
        }
    }

    /// <summary>
    /// playPressed is never cleared here, so only the first press loads Gameplay. Both static flags
    /// are set before the load.
    /// </summary>
    public void StartPlay()
    {
        if (playPressed)
        {
            return;
        }

        playPressed = true;

        fromPurchase = true;
        GlobalData.playFromPurchase = true;

        Navigation.Instance.LoadLevel("Gameplay");
    }

    /// <summary>
    /// Keeps the Rigidbody2D of the most recent collider to enter this object's trigger; a collider
    /// without one stores null.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        last = col.GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// The two scroll flags act as exclusive toggles, and each press resets scrollSpeed.
    /// </summary>
    public void ScrollRight()
    {
        scrollLeftPressed = false;
        scrollSpeed = 0;
        scrollRightPressed = !scrollRightPressed;
    }

    public void ScrollLeft()
    {
        scrollRightPressed = false;
        scrollSpeed = 0;
        scrollLeftPressed = !scrollLeftPressed;
    }
}
