/*
 * Exposes the hand, ring and touch visuals through Instance, which is set by whichever object
 * wakes last.
 */
using UnityEngine.UI;
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public static Tutorial Instance;

    public GameObject hand;
    public GameObject ring;
    public Image touch;

    private void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	void Start()
    {
		
    }
	
	
}
