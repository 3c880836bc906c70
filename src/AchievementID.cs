/*
 * Hides the lock overlay when the store holds a positive balance for an item named after this
 * GameObject, and shows it otherwise; the object named Circle is skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementID : MonoBehaviour {

	public string id;
	public string levelKey;
	public string prevLevelName;
	public int cost;
	public string costS;
    public GameObject lockS;

	// Use this for initialization
	void Start () {
		CheckForLevelUnlock ();
	}

	public void CheckForLevelUnlock(){

		if (name == "Circle") {
			return;
		}

        if(IStore.GetBalance(name)>0)
        {
                lockS.SetActive(false);
        }
        else{
                lockS.SetActive(true);
        }


	}
}
