/*
 * Holds scene references to home-screen objects behind a static Instance; each Awake overwrites
 * it, so the newest copy wins.
 */
using UnityEngine;

public class HomeItems : MonoBehaviour
{
    public static HomeItems Instance;
    public GameObject characterPanel;
    public GameObject incentivePanel;
    public GameObject play;
    public GameObject listLeft;
    public GameObject listRight;
    public GameObject title;
    public GameObject settingsBar;
    public GameObject goalBar;

    void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	void Start ()
    {
	
	}
	
	
}
