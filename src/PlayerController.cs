/*
 * On each click, makes playerObj's 3D Rigidbody non-kinematic and pushes it up and forward;
 * Restart reloads the active scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class PlayerController : MonoBehaviour 
{
    public GameObject playerObj;

    // Use this for initialization
    void Start () {
		
	}

    public void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
	
	// Update is called once per frame
	void Update () 
    {
        if(Input.GetMouseButtonDown(0))
        {
            playerObj.GetComponent<Rigidbody>().isKinematic = false;
            // Uses the default ForceMode.Force, so the push from one click is scaled by the
            // physics step length.
            playerObj.GetComponent<Rigidbody>().AddForce(new Vector3(0, 150, 100));
        }
	}
}
