/*
 * Tracks character ownership through IStore. It grants the first character once the first frame
 * ends, and picks a random unowned character to hand to BonusCurrency. Whenever a Soomla currency
 * balance changes, it re-evaluates BonusCurrency's unlock button. That button shows only while the
 * vc balance is at least 25, some character is still unowned and the unlock success panel is
 * hidden. Selecting a player writes its index into Manager and PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// ReSharper disable once CheckNamespace
public class PlayerPurchaseManager : MonoBehaviour
{
    public static PlayerPurchaseManager Instance;
    public GameObject playerCharacterHolder;
    public GameObject[] purchasableItems;

    public const string CLOCK_SELECT = "keyClockSelect";
    public const string CURRENT_CHAR = "CURRENT_CHAR";

    /// <summary>
    /// Holds indices into purchasableItems of characters not yet owned; UnlockRandomCharacter
    /// rebuilds it on each call.
    /// </summary>
    private List<int> randomCharacterUniquelist = new List<int>();

    private void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // The first instance to start keeps the static slot; later instances still run
        // InitObjects.
        if (Instance == null)
        {
            Instance = this;
        }

        StartCoroutine(InitObjects());
    }

    IEnumerator InitObjects()
    {

        // Resumes after every Start and Update of the first frame have run, so the ownership check
        // happens after that frame's setup.
        yield return new WaitForEndOfFrame();

        // With no char0 owned, one is granted and index 0 becomes the current character, so a
        // fresh install always has a playable character.
        if (IStore.GetBalance("char0") == 0)
        {
            IStore.Give("char0", 1);
            PlayerPrefs.SetInt(CURRENT_CHAR, 0);
        }
    }

    public void GetLastSelectedPlayer(string KEY_PLAYER, bool leftSide = true)
    {
        var str = PlayerPrefs.GetString(KEY_PLAYER);
        if (str != string.Empty)
        {
            foreach (var purchasableItem in purchasableItems)
            {
                if (str == purchasableItem.name)
                {
                    break;
                }
            }
        }
    }

    public void UnlockRandomCharacter()
    {
        // get random character from purchasable items
        randomCharacterUniquelist.Clear();

        var i=0;
        // Example: with five items where only items 1 and 3 are unowned, the list becomes [1, 3].
        for (i = 0; i < purchasableItems.Length; i++)
        {
            if (!IStore.IsPurchased(purchasableItems[i].name))
            {
                randomCharacterUniquelist.Add(i);
            }
        }
        

        // When every character is owned there is nothing to unlock.
        if(randomCharacterUniquelist.Count==0)
        {
            return;
        }

       // The integer Random.Range excludes its maximum, so for the list [1, 3] it returns 0 or 1,
       // picking item 1 or item 3.
       var id1 = Random.Range(0, randomCharacterUniquelist.Count);

       var unlockedPlayer = purchasableItems[randomCharacterUniquelist[id1]];

        // unlock this player
        if (!IStore.IsPurchased(unlockedPlayer.name))
        {
            // The chosen GameObject goes to BonusCurrency only at a vc balance of 25 or more, the
            // same threshold that shows the unlock button.
            if (IStore.GetBalance("vc") >= 25)
            {
                BonusCurrency.Instance.UnlockCharacter(unlockedPlayer);
            }
        }
    }

    /// <summary>
    /// This acts only while a PurchasePage exists. It stores the index both in
    /// Manager.currentBaseIndex and in PlayerPrefs under CLOCK_SELECT, so the choice persists
    /// across sessions.
    /// </summary>
    public static void SelectPlayer(PlayerInfo playerInfo)
    {
        if (PurchasePage.Instance)
        {
            Manager.currentBaseIndex = playerInfo.index;
            PlayerPrefs.SetInt(CLOCK_SELECT, playerInfo.index);
        }
    }

    private void OnEnable()
    {
        // This is paired with the removal in OnDisable, so a disabled manager receives no balance
        // events and re-enabling does not add the handler twice.
        Soomla.Store.StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
    }

    private void OnDisable()
    {
        Soomla.Store.StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
    }

    /// <summary>
    /// The button is hidden first and re-shown only when every condition holds, so any change, gain
    /// or spend, re-evaluates it. The event arguments are not read.
    /// </summary>
    void OnCurrencyBalanceChanged(Soomla.Store.VirtualCurrency vc, int balance, int amountAdded)
    {
        if (BonusCurrency.Instance)
        {
            BonusCurrency.Instance.unlockCharacterButton.SetActive(false);
        }

        if (BonusCurrency.Instance && !BonusCurrency.Instance.characterUnlockSuccess.activeSelf && IStore.GetBalance("vc") >= 25 && IsCharactersAvailable())
        {
            BonusCurrency.Instance.unlockCharacterButton.SetActive(true);
        }
    }

    void EnableAll()
    {
        BonusCurrency.Instance.unlockCharacterButton.transform.GetChild(1).gameObject.SetActive(true);
        BonusCurrency.Instance.unlockCharacterButton.transform.GetChild(2).gameObject.SetActive(true);
        BonusCurrency.Instance.unlockCharacterButton.transform.GetChild(3).gameObject.SetActive(true);
    }

    /// <summary>
    /// Applies the same checks as the balance handler, for callers outside the event.
    /// </summary>
    public void CheckToShowPlayer()
    {
        if (BonusCurrency.Instance)
        {
            BonusCurrency.Instance.unlockCharacterButton.SetActive(false);
        }
        if (BonusCurrency.Instance && !BonusCurrency.Instance.characterUnlockSuccess.activeSelf && IStore.GetBalance("vc") >= 25 && IsCharactersAvailable())
        {
            BonusCurrency.Instance.unlockCharacterButton.SetActive(true);
            UnlockCharacterAnim();
        }
    }

    void UnlockCharacterAnim()
    {
    }

    /// <summary>
    /// Returns true at the first unowned item; an empty array gives false.
    /// </summary>
    bool IsCharactersAvailable()
    {
        for (int i = 0; i < purchasableItems.Length; i++)
        {
            var purchasableItem = purchasableItems[i];
            if (!IStore.IsPurchased(purchasableItem.name))
            {
                return true;
            }
        }
        return false;
    }
}
