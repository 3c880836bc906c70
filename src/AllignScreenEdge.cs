/*
 * Moves the object once, at start, to the middle of the chosen screen edge as seen by the main
 * camera.
 */
using UnityEngine;

public class AllignScreenEdge : MonoBehaviour
{
    public enum ScreenEdge { Left, Right, Bottom, Top };
    public ScreenEdge se;

    private void Start()
    {
        if (se == ScreenEdge.Left)
        {
            // A screen depth of 0 gives a point at the camera's own depth, so the object also
            // takes the camera's z.
            Vector3 v = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height * 0.5f, 0));
            // Left and Right keep the object's own height and take only the edge's x and z.
            v.y = transform.position.y;
            transform.position = v;
            return;
        }
        if (se == ScreenEdge.Right)
        {
            Vector3 v = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height * 0.5f, 0));
            v.y = transform.position.y;
            transform.position = v;
            return;
        }
        if (se == ScreenEdge.Bottom)
        {
            // Bottom and Top replace all three coordinates, placing the object at the horizontal
            // centre of that edge.
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, 0, 0));
            return;
        }
        if (se == ScreenEdge.Top)
        {
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height, 0));
            return;
        }
    }
}
