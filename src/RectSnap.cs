/*
 * Snaps a horizontal row inside its parent ScrollRect to the nearest item. Start records the row's
 * starting x and the item spacing. Each frame, with the pointer released and scroll speed below
 * 200, the row eases toward initPos minus index times the spacing. Index is recomputed only while
 * speed is above 10, so an index set from outside moves the row to that item.
 */
using UnityEngine;
using UnityEngine.UI;

public class RectSnap : MonoBehaviour
{
    private RectTransform panel;  //Reference to the panel that needs to be snapped
    private bool isDragging = false; //Bool to tell whether the user is dragging the panel at the moment
    float itemDistance = 0;

    public int index;

    float initPos=0;
    float lastPos=0;

    ScrollRect parentSR;

    [HideInInspector]
    public int currentIndex;
    int dir=1;

    private void Start()
    {
        panel = GetComponent<RectTransform>();
        initPos = panel.anchoredPosition.x;
        lastPos = initPos;
        parentSR = GetComponentInParent<ScrollRect>();
        itemDistance = Mathf.Abs(transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.x - transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition.x)*transform.localScale.x;
    }

    // lerp to a position
    void LerpToItem(float position)
    {
        float newX;
        // Closes 10 × deltaTime of the remaining gap each frame, about one sixth of it at 60 fps.
        newX = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 10f);
        Vector2 newPosition = new Vector2(newX , panel.anchoredPosition.y);
        panel.anchoredPosition = newPosition;
    }

    public void CalculateNewIndex()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            isDragging = false;
        }
        if (Input.GetMouseButtonDown(0))
        {
            isDragging = true;
        }

        if (Mathf.Abs(parentSR.velocity.x) < 200 && !isDragging)
        {
            if (Mathf.Abs(parentSR.velocity.x) > 10)
            {
                // Adding half a step rounds to the nearest item. Example: initPos 0, x -500 and a
                // step of 240 give (500 + 120) / 240 = 2.58, which truncates to 2.
                index = (int)((Mathf.Abs(initPos - panel.anchoredPosition.x) + itemDistance * 0.5f) / itemDistance);
                currentIndex = index;
            }
            LerpToItem(initPos - (index * itemDistance));
        }

        lastPos = panel.anchoredPosition.x;
    }

    public void OnValueChanged(Vector2 val)
    {
    }
}
