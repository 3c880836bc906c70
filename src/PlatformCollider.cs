/*
 * Forwards a 3D collision up the hierarchy as "OnCollision" at most once per cool-down. After one
 * is sent, further contacts are ignored until Update has added up more than 2 seconds.
 */
using UnityEngine;

public class PlatformCollider : MonoBehaviour 
{
    bool isColliding;
    float timer;
    float coolDown=2;
    bool skipFirstContact=true;

    // Use this for initialization
    void Start () 
    {
		
	}
	
	// Update is called once per frame
	void Update () 
    {
        if(isColliding)
        {
            timer += Time.deltaTime;
            if(timer>coolDown)
            {
                timer = 0;
                isColliding = false;
            }     
        }   
	}

    void OnCollisionEnter(Collision col)
    {
        if(isColliding)
        {
            return;
        }
        isColliding = true;
        // SendMessageUpwards calls OnCollision on this object and on each of its parents that
        // defines it.
        SendMessageUpwards("OnCollision", col);
    }
}
