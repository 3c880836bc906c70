/*
 * Spawns one platform under the holder when the scene starts. Each platform's colour, size, depth,
 * count and tilt come from how many children the holder had before it was added.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlatformsManager : MonoBehaviour 
{
	public static PlatformsManager Instance;
	public Transform parentCamera;
	public GameObject platformsHolder;
	public GameObject platformPref;
	public Color[] colorList;

	void Awake ()
	{
		Instance = this;	
	}

    // Use this for initialization
    void Start () 
    {
        SpawnOne();

    }


	public void SpawnOne ()
	{
		StartCoroutine (SpawnPlatform ());
	}
		
    IEnumerator SpawnPlatform()
    {
        
		// Read before the new platform is parented, so the first platform gets index 0.
		int index = platformsHolder.transform.childCount;

	
		GameObject temp = Instantiate (platformPref);
		temp.SetActive (true);
		temp.transform.parent = platformsHolder.transform;
		temp.transform.localPosition = new Vector3 (0, 0, index);
        // Colours alternate by index, so colorList needs at least two entries.
        Color currentColor= colorList [(index) % 2];
		temp.GetComponent <Platform> ().color = currentColor;
		// Index 2, for example, gives scale 2.4 and platformCount 3.
		temp.GetComponent <Platform> ().scale = index * 0.7f + 1;   // the higher platforms gets bigger
		temp.GetComponent <Platform> ().depth = -index;
		temp.GetComponent <Platform> ().index = index;
		temp.GetComponent<Platform> ().platformCount = 2 + (int)(index*0.5f);


		// The count already includes the new platform, so only index 1 and up get a tilt and a
		// spin; the first stays flat and still.
		if (platformsHolder.transform.childCount > 1) {
			// Index 1 gives an angle between 37 and 67 degrees. The next line flips its sign at
			// random and scales it by 0.8.
			float angle = Random.Range (40 - index * 3, 70 - index * 3);

            temp.transform.eulerAngles = new Vector3(90,0,(Random.Range(0,20)>=10?-1:1)*0.8f*angle);

			// Compares the quaternion z components of this platform and the previous child to pick
			// the spin sign.
			int direction = temp.transform.rotation.z > platformsHolder.transform.GetChild (index - 1).rotation.z ? 1 : -1;
			temp.GetComponent <Platform> ().angularSpeed = Random.Range (20f, 35f) * direction;
		}
		// The coroutine ends after this wait without spawning another platform.
		yield return new WaitForSeconds (2.5f);


        yield return null;
    }
}
