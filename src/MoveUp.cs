using UnityEngine;

public class MoveUp : MonoBehaviour
{
    Vector3 pos;
    // Use this for initialization
    void Start()
    {
        pos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        pos = transform.position;
        pos.y = pos.y + 0.1f;

        transform.position = pos;
    }
}
