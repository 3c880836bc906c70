/*
 * Launches the circle with a sideways push and picks a random saw look at start. While play runs
 * and the circle is not paused, each frame it records whether the circle's z angle went down or
 * up, eases the blade toward the circle's rotation turned 180 degrees, and shows or hides the star
 * by angle. Trigger contacts drive the circle's gravity scale: a "Trigger" sets a random value
 * whose range widens with score, and leaving a "Scorebox" shrinks it and raises the score. In the
 * tutorial a "tuto" contact below the circle freezes it and shows the hand, and Player's tap
 * handler unfreezes it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CircleObject : MonoBehaviour 
{
    public static CircleObject Instance;
    public GameObject saw;
    public GameObject blade;
    public GameObject line;
    public Rigidbody2D circleBody;
    public int rotateDir = 1;
    public GameObject star;
    public GameObject tutoObject;
    float lastAngle;
    public bool isPaused;
    bool firstContact;
    float oldGravity = 1;
    // Use this for initialization
    void Awake () 
    {
        Instance = this;
    }

	void Start () 
    {
		StartPlay ();
        int randSaw = UnityEngine.Random.Range(0, StoreSprites.Instance.sawSprite.Length);

        saw.GetComponent<SimpleRotation>().enabled = false;
		// Indices 0 and 3 spin; every other saw keeps the rotation disabled by the line above. The
		// same index also reads sawLineSprite, so that array must be at least as long as
		// sawSprite.
		if(randSaw==0||randSaw==3)
		{
			saw.GetComponent<SimpleRotation>().enabled=true;
		}

        saw.GetComponent<SpriteRenderer>().sprite = StoreSprites.Instance.sawSprite[randSaw];

        line.GetComponent<SpriteRenderer>().sprite = StoreSprites.Instance.sawLineSprite[randSaw];
	}

    public void StartPlay()
    {
        // An impulse scaled by mass changes velocity by 25 units per second to the right, whatever
        // the body's mass.
        circleBody.AddForce(Vector2.right * 25 * circleBody.mass, ForceMode2D.Impulse);
    }

	// Update is called once per frame
	void Update () 
    {
        if(!GlobalData.isInGamePlay||isPaused)
        {
            return;
        }
        if(circleBody.transform.localEulerAngles.z<lastAngle)
        {
            rotateDir = -1;
        }
        else
        {
            rotateDir = 1;
        }

        lastAngle = circleBody.transform.localEulerAngles.z;

        // The blade closes 1% of the remaining angle each frame, so how fast it catches up depends
        // on frame rate.
        blade.transform.localRotation=Quaternion.Lerp(blade.transform.localRotation,circleBody.transform.localRotation*Quaternion.Euler(0,0,180),0.01f);


        if(star.GetComponent<BoxCollider2D>().enabled)
        {
            // The star shows only while the circle's angle is strictly between 120 and 225
            // degrees; outside that window it is hidden.
            if(circleBody.transform.localEulerAngles.z>120&&circleBody.transform.localEulerAngles.z<225)
            {

                // The activeInHierarchy check means the scale-in tween runs once per entry into
                // the window, not every frame.
                if (!star.activeInHierarchy && GlobalData.isInGamePlay && !GlobalData.isInTutorial && !Player.instance.isDead)
                {
                    star.SetActive(true);
                    star.transform.localPosition = new Vector3(0, -0.18f, 0);
                    star.transform.localScale = new Vector3(0, 0, 0);
                    LeanTween.scale(star, new Vector3(0.2f,0.2f,1),0.06f);
                }
            
            }
            else
            {
                star.SetActive(false);
            }
        }

	}


	void OnTriggerBegin(Collider2D col)
	{
		if(col.CompareTag("Trigger"))
		{
            // The range widens by 0.2 per point, capped at 3 on each side: score 5 gives Range(5,
            // 9), and score 15 or more gives Range(3, 11).
            circleBody.gravityScale = UnityEngine.Random.Range(6-Mathf.Min(3,ScoreManager.score*0.2f), 8+Mathf.Min (3,ScoreManager.score*0.2f));



            if (GlobalData.isInTutorial)
            {
                tutoObject.SetActive(true);
            }
        }
        if(col.gameObject.name == "tuto")
        {
            if(col.transform.position.y<circleBody.transform.position.y)
            {
                firstContact = true;
                if (firstContact)
                {
                    // Setting isPaused stops Update. The saved gravity lets the scorebox exit put
                    // it back after Player's tutorial tap sets gravity to 15.
                    isPaused = true;
                    oldGravity = circleBody.gravityScale;
                    circleBody.bodyType = RigidbodyType2D.Static;
                    Manager.Instance.tutorial.GetComponent<Tutorial>().hand.SetActive(true);
                }
            }
           
        }


	}

	void OnTriggerEnd(Collider2D col)
	{
		if(col.CompareTag("Scorebox"))
		{
            if(!Player.instance.isDead)
            {
                if (GlobalData.isInTutorial)
                {
                    // In the tutorial the saved gravity replaces the 15 set on tap, before the
                    // shrink below.
                    circleBody.gravityScale = oldGravity;
                }
                // Gravity 8, for example, becomes a random value between 2.4 and 7.2. Repeated
                // scoreboxes keep shrinking it until the next "Trigger" entry sets a fresh value.
                circleBody.gravityScale = UnityEngine.Random.Range(circleBody.gravityScale * 0.3f, circleBody.gravityScale * 0.9f);
                Manager.ScoreIncreaseEvent();
            }
		}

        if (col.CompareTag("Trigger"))
        {
            SoundManager.Instance.PlayWhooshSound();
        }
	}



}
