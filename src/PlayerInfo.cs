/*
 * Runs one store entry. At start it shows the price read from Soomla store info and starts a
 * breathing tween on the item image. Select leads to Buy: an owned item is just selected.
 * Otherwise, if the "vc" balance covers the price, Buy grants the item, animates the currency,
 * selects it and shows a success popup; if not, it plays a sound, raises onNotEnoughMoney and may
 * reveal the ad-unlock button. SetCurrentItems writes CURRENT_CHAR, which Player and
 * PlayerParticle read.
 */
using UnityEngine;
using UnityEngine.UI;
using static Notification;
using Soomla.Store;
public class PlayerInfo : MonoBehaviour {
    public enum PType { HAMMER, CHARACTER }

    public delegate void OnNotEnoughMoney();

    public static event OnNotEnoughMoney onNotEnoughMoney;
    public delegate void PlayButton(GameObject go);
    /// <summary>
    /// The background is shown at 1.65 when deselected and 2.3 when selected.
    /// </summary>
    Vector3 deselectScale = new Vector3(1.65f, 1.65f, 1);
    Vector3 selectedScale = new Vector3(2.3f, 2.3f, 1);
    public int index;
    public Sprite selectedSprite;
    public Sprite deslectedSprite;
    public Image bg;
    [HideInInspector]
    public int listIndex;
    public PType myType;
    public GameObject playerParticle;
    public GameObject playerDestroyParticle;
    public SpriteRenderer playerMainSprite;
    public GameObject itemImage;
    public GameObject price;
    public GameObject lockedItemImage;
    public Color bgColor;
    public Color levelColor;
    public Color barColor;

    public GameObject adUnlock;

    public Image backdrop;
    // Use this for initialization
    void Start() {
        float delay = Random.Range(0.3f, 0.8f);
        // Shows -1 when the item cannot be bought with a virtual item.
        price.GetComponent<Text>().text = GetAmountForItem(gameObject.name)+" ";
        // The Y loop starts after the random delay and the X loop one second later, so the axes
        // pulse out of step and entries do not pulse together.
        LeanTween.scaleY(itemImage.gameObject, 0.6f, 1).setLoopPingPong().setDelay(delay);
        LeanTween.scaleX(itemImage.gameObject, 0.6f, 1).setDelay(1+delay).setLoopPingPong();
    }

    public void Select()
    {
        Buy();
    }

    public void DeselectAll()
    {
        // Only HAMMER entries reset the backgrounds in PurchasePage.hammers; CHARACTER entries
        // leave them unchanged.
        if (myType == PType.HAMMER)
        {
            for (int i = 0; i < PurchasePage.hammers.Count; i++)
            {
                GameObject temp= PurchasePage.hammers[i];
                PlayerInfo p= temp.GetComponent<PlayerInfo>();
                p.bg.sprite = p.deslectedSprite;
                p.bg.transform.localScale = deselectScale;
            }
        }
    }

    public static void NotEnoughMoneyEvent()
    {
        if (onNotEnoughMoney != null)
            onNotEnoughMoney();
    }

    public void UnlockForAds()
    {
        PurchasePage.Instance.SetSelectedPlayer(this);
        // The entry is registered as selected first, so UnLockThisChar acts on it once the ad
        // reports done; a skipped or failed ad unlocks nothing.
        AdService.ShowVideoAd((bool done) =>
        {
            if (done)
            {
                PurchasePage.Instance.UnLockThisChar();
            }
        });

    }


    [HideInInspector]
    public void Unlock()
    {
        // Grants one unit of the item whose id is this GameObject's name, without taking currency.
        IStore.Give(gameObject.name, 1);
        PlayerPurchaseManager.SelectPlayer(this);
        backdrop.color = bgColor;

        PurchasePage.SetPlayerStatus(this, true, true);

        DeselectAll();
        bg.sprite = selectedSprite;
        bg.transform.localScale = selectedScale;
        SetCurrentItems();
        itemImage.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.congratulation)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.successfully_purchased)), TYPE.SUCCESS);
        // Invoke by method name plays the unlock sound one second after the popup.
        Invoke("PlaySound",1);

    }

    void PlaySound()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.charUnlock);
    }

    public void SetUnlock()
    {
        PurchasePage.Instance.SetSelectedPlayer(this);
        PlayerPurchaseManager.SelectPlayer(this);

        DeselectAll();

        // Moves the snapping list to this entry, then the arrow is reparented and placed at
        // adUnlock's local position.
        PurchasePage.Instance.purchaseCharHolder.GetComponent<RectSnap>().currentIndex = listIndex;
        bg.sprite = selectedSprite;
        bg.transform.localScale = selectedScale;
        backdrop.color = bgColor;

        PurchasePage.Instance.arrow.transform.SetParent(transform);
        PurchasePage.Instance.arrow.transform.localPosition = adUnlock.transform.localPosition;
        SetCurrentItems();
    }


    void SetCurrentItems()
    {
        // Only HAMMER entries write CURRENT_CHAR, the index Player.ChangeChar and PlayerParticle
        // read.
        if (myType == PType.HAMMER)
            PlayerPrefs.SetInt("CURRENT_CHAR", index);
    }

    public int GetAmountForItem(string itemID)
    {
        // Stays -1 unless the item is a PurchasableVirtualItem paid for with another virtual item,
        // whose Amount is then returned.
        int amount = -1;

        VirtualItem item = StoreInfo.GetItemByItemId(itemID);
        if (item is PurchasableVirtualItem)
        {
            PurchasableVirtualItem pItem = (PurchasableVirtualItem)item;
            PurchaseType purchaseType = pItem.PurchaseType;
            if (purchaseType is PurchaseWithVirtualItem)
            {
                PurchaseWithVirtualItem pwItem = (PurchaseWithVirtualItem)purchaseType;
                amount = pwItem.Amount;
            }
         }

        return amount;
    }

    void Buy()
    {
        // An owned item is only selected; no currency changes hands.
        if (IStore.IsPurchased(gameObject.name))
        {
            SetUnlock();
            return;
        }

        // With a price of 100, a balance of 120 passes and a balance of 80 goes to the else
        // branch.
        if (IStore.GetBalance("vc") >= GetAmountForItem(gameObject.name))
        {
            IStore.Give(gameObject.name, 1);

            // Give does not charge anything; the currency is taken through PurchaseAnim with the
            // same amount.
            PurchaseAnim.Instance.TakeCurrency(GetAmountForItem(gameObject.name));

            PurchasePage.Instance.purchaseCharHolder.GetComponent<RectSnap>().currentIndex = listIndex;
            PlayerPurchaseManager.SelectPlayer(this);
            backdrop.color = bgColor;

            

            PurchasePage.SetPlayerStatus(this, true, true);
            SoundManager.Instance.PlaySound(SoundManager.Instance.charUnlock);
            DeselectAll();
            bg.sprite = selectedSprite;
            bg.transform.localScale = selectedScale;

            PurchasePage.Instance.arrow.transform.SetParent(transform);
            PurchasePage.Instance.arrow.transform.localPosition = adUnlock.transform.localPosition;

            SetCurrentItems();
            itemImage.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.congratulation)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.successfully_purchased)), TYPE.SUCCESS);

        }
        else
        {
            // The sound, the event and the ad button run only when something has subscribed to
            // onNotEnoughMoney.
            if (onNotEnoughMoney != null)
            {
                SoundManager.Instance.PlaySound(SoundManager.Instance.notEnoughCurrency);
                onNotEnoughMoney();
                // The ad button appears only when adUnlock is assigned and a video ad is
                // available.
                if (adUnlock && AdService.IsVideoAvailable())
                {
                    Vector3 localPos = adUnlock.transform.localPosition;

                    // If hidden, the button slides from the centre to its saved local position
                    // over 0.2 s; if already visible, it stays put.
                    if (!adUnlock.activeSelf)
                    {
                        adUnlock.transform.localPosition = Vector3.zero;
                        LeanTween.moveLocal(adUnlock, localPos, 0.2f);
                    }

                    adUnlock.SetActive(true);
                }
            }
			
        }
    }
}
