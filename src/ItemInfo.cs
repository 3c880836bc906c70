/*
 * Holds the UI references for one store item and has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using static Notification;


public class ItemInfo : MonoBehaviour {

    public GameObject mainSprite;
    public Image bg;
    public GameObject itemImage;
    public GameObject price;
    public GameObject lockedItemImage;
}
