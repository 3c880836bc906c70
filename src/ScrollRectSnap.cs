using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
 
 
[ExecuteInEditMode]
public class ScrollRectSnap : MonoBehaviour
{
    public delegate void Initialize();
    public event Initialize OnInitialized;
 
    public delegate void PanelSelect();
    public event PanelSelect OnPanelSelect;
 
    public delegate void Select(GameObject item);
    public event Select OnSelect;
 
    public delegate void Deselect(GameObject item);
    public event Deselect OnDeselect;
 
    public RectTransform itemHolderRectTransform;
    public RectTransform scrollPanel;
    public Vector2 padding = new Vector2(200, 0);
    public GameObject[] items;
    public float[] distance;
    bool isDragging = false;
    int itemDistance;
    int minItemNum;
    public GameObject lastSelectedItem;
 
    [Header("Tweaking parameters")]
    public float selectedItemZposition = 300;
    public float selectedSize = 2f;
    public float rotateSpeed = 20f;
    public bool alwaysInFocus = true;
    public bool isFocus = true;
 
    public static ScrollRectSnap Create(List<GameObject> items, Canvas canvas,
        Vector3 itemHolderSize) {

        GameObject itemHolder = new GameObject();
        itemHolder.name = "ItemHolder";
        itemHolder.transform.parent = canvas.transform;
        itemHolder.transform.localPosition = Vector3.zero;
        itemHolder.transform.localScale = itemHolderSize;

        GameObject scPanel = new GameObject();
        scPanel.name = "ScrollPanel";
        scPanel.transform.parent = canvas.transform;
        scPanel.transform.localScale = Vector3.one;

        scPanel.transform.parent = itemHolder.transform;
        scPanel.transform.localPosition = Vector3.zero;

        GameObject[] its = new GameObject[items.Count];
 
        for (var i = 0; i < items.Count; i++) {
            var item = UnityEngine.Object.Instantiate(items[i]);
            item.name = items[i].name;
            item.transform.SetParent(scPanel.transform); 

            item.transform.localScale = PV.V_1_1_1;
            item.transform.localPosition = Vector3.zero; 

            its[i] = item;
        }

        var rtiph = itemHolder.AddComponent<RectTransform>();
        rtiph.anchorMax = PV.V_1_1_1;
        rtiph.anchorMin = new Vector2(0f, 0f);

        var rect = rtiph.rect;
        rect.Set(0f, 0f, 0f, 0f);
        rtiph.sizeDelta = new Vector2(rect.width, rect.height);
 
        var rts = scPanel.AddComponent<RectTransform>();
        rts.anchorMax = new Vector2(0.5f, 0.5f);
        rts.anchorMin = new Vector2(0.5f, 0.5f);
            
        var rect1 = rts.rect; 
        rect1.Set(0f, 0f, 100f, 100f);
        rts.sizeDelta = new Vector2(rect1.width, rect1.height);
 
        var scrollRect = itemHolder.AddComponent<ScrollRect>();
        scrollRect.content = rts;
        scrollRect.movementType = ScrollRect.MovementType.Unrestricted;
        scrollRect.vertical = false;
 
        var image = itemHolder.AddComponent<Image>();
        var mask = itemHolder.AddComponent<Mask>();
        mask.showMaskGraphic = false;
 
        var scrollRectSnap = itemHolder.AddComponent<ScrollRectSnap>();
        scrollRectSnap.scrollPanel = rts;
        scrollRectSnap.items = its;
        scrollRectSnap.itemHolderRectTransform = rtiph;

        itemHolder.transform.localRotation = Quaternion.Euler(Vector3.zero);
 
        return scrollRectSnap;
    }
 
	// Use this for initialization
    void Start() {
        SetPadding();
        distance = new float[items.Length];
        //Asign itemDistance value by getting the distance between the first and second item
        itemDistance = (int)Mathf.Abs( items[1].GetComponent<RectTransform>().anchoredPosition.x - items[0].GetComponent<RectTransform>().anchoredPosition.x); 
    }
 
    void SetPadding() {
        Vector2 pd = padding;
        for (var i = 1; i < items.Length; i++) {
            items[i].transform.localPosition = new Vector2(pd.x, items[i].transform.localPosition.y + pd.y);
            pd += padding;
        }
 
        OnInitialized?.Invoke();
    }
 
    void Update() {
        //Update distance values
        for (var i = 0; i < items.Length; i++) {
            distance[i] = Mathf.Abs(this.transform.position.x - items[i].transform.position.x);
        }
 
        //Get closest item and asign it to minDistance
        var minDistance = Mathf.Min(distance);
        var wasSelected = lastSelectedItem;

        for (var i = 0; i < items.Length; i++) {
            if (minDistance == distance[i] && isFocus) {
                minItemNum = i;
                //Scale up item that is in focus
                items[i].transform.localScale =
                    Vector3.Lerp(items[i].transform.localScale,
                        new Vector3(selectedSize, selectedSize, selectedSize), 10f*Time.deltaTime);
                
                //Check if we're selecting a new item then send the trigger
                if (lastSelectedItem != items[i]) {
                    lastSelectedItem = items[i];
                    if (OnSelect != null) OnSelect(items[i]);
                }
            } else {
                //Scale other item back to normal
                items[i].transform.localScale =
                    Vector3.Lerp(items[i].transform.localScale, new Vector3(1, 1, 1), 10f*Time.deltaTime);
                
                //Check if item lost focus then send the trigger
                if (items[i] == wasSelected) {
                    if (lastSelectedItem == wasSelected) lastSelectedItem = null;
                    if (OnDeselect != null) OnDeselect(items[i]);
                }
            }
        }

        //Check if player is dragging the item holder or has moved each item to the middle
        if (!this.isDragging) {
            LerpToItem(minItemNum * -itemDistance);
        }
    }
 
    private void CheckFocus() {
        //check if player clicked on empty panel or itemHolder
        if (Input.GetMouseButtonDown(0)) {
            this.isDragging = true;
            //Create new PointerEventData that interacts with the EventSysten
            var m_PointerEventData = new PointerEventData(EventSystem.current) { position = Input.mousePosition  };
            //Create List to store results
            var results = new List<RaycastResult>();
            //Raycast using our PointerEventData for results
            EventSystem.current.RaycastAll(m_PointerEventData, results); 
            //Check if any UI object is under our mouse position
            if (results.Count > 0) {
                for (var i = 0; i < results.Count; i++) {
                    //Deselect current item if we click on itemHolder or panel
                    if (results[i].gameObject == this.gameObject) {
                        if (OnPanelSelect != null) { 
                            lastSelectedItem = null;
                            OnPanelSelect();
                        }
                        return;
                    }
                }
            }
        }
        if (Input.GetMouseButtonUp(0)) {
            this.isDragging = false;
        }
        if (alwaysInFocus) return;
        //Create new PointerEventData that interacts with the EventSysten
        if (Input.GetMouseButtonDown(0)) {
            var m_PointerEventData = new PointerEventData(EventSystem.current) { position = Input.mousePosition  };
            //Create List to store results
            var results = new List<RaycastResult>();
            //Raycast using our PointerEventData for results
            EventSystem.current.RaycastAll(m_PointerEventData, results);
            //Check if any UI object is under our mouse position
            if (results.Count > 0) {
                //This will indicate that user is not currently using the scrollel
                isFocus = true; 
                return;
            }
        }
        isFocus = false;
    }
 
    void Rotate(GameObject g) {
        g.transform.Rotate(this.transform.up, rotateSpeed * Time.deltaTime);
    }
 
    void LerpToItem(int position) {
        float newX = Mathf.Lerp(scrollPanel.anchoredPosition.x, position, Time.deltaTime * 10f);
        Vector2 newPosition = new Vector2(newX, scrollPanel.anchoredPosition.y);
 
        scrollPanel.anchoredPosition = newPosition;
    }
 
    public void BeginDrag() {
        this.isDragging = true;
    }
 
    public void EndDrag() {
        this.isDragging = false;
    }
}
