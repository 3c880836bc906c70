/*
 * Controls the jumping character. On start it instantiates the saved character prefab, moves the
 * tear particles onto its eyes, and schedules the first star. Update turns a tap into a jump
 * request, and FixedUpdate applies the impulse on the physics step. Ground collisions set grounded
 * again. Trigger contacts handle death by the circle, the landing squash, and star pickup, which
 * flies a copy to the ruby counter and schedules the next star.
 */
using UnityEngine;

public class Player : MonoBehaviour 
{
    public static Player instance;
	public WholeCharacter character;
    public UnityEngine.UI.Text scoreText;
    public GameObject star;
    public Transform circleObject;
    public GameObject deadSprite;
    public GameObject tearParticleLeft;
    public GameObject tearParticleRight;
	bool grounded=true;
	Rigidbody2D rb2d;
	bool jump=false;
	float moveTimer=0.3f;
	int moveDir=1;
    bool jumpCancel;
    float jumpHeight;
    float moveTime;

    public bool isDead;
    static int itemIndex;
    void Awake ()
    {
        instance = this;

    }


    void Start () 
    {
        rb2d=GetComponent<Rigidbody2D>();
        ChangeChar();
    }

    public void ChangeChar()
    {
        // PlayerPrefs returns 0 for a missing key, so the first prefab is used until one is
        // chosen.
        int charIndex = PlayerPrefs.GetInt("CURRENT_CHAR");
        // Destroys the previous character so repeated calls keep only one.
        if (character != null) Destroy(character.gameObject);
       
        character=  Instantiate(StoreSprites.Instance.charPrefs[charIndex],transform.GetChild(0)).GetComponent<WholeCharacter>();
        character.gameObject.SetActive(true);

        // Unity destroys objects only at the end of the frame, so reparenting the tears now, in
        // the same call as the Destroy, moves them off the old eyeballs before they are removed.
        tearParticleLeft.transform.parent = character.leftEyeball;
        character.lefteyeTear = tearParticleLeft;
        tearParticleLeft.transform.localPosition = Vector3.zero;
        tearParticleLeft.transform.localScale = Vector3.one;

        tearParticleRight.transform.parent = character.rightEyeball;
        character.rightEyeTear = tearParticleRight;
        tearParticleRight.transform.localPosition = Vector3.zero;
        tearParticleRight.transform.localScale = Vector3.one;

        // After 2 to 3 seconds SpawnStar enables the star collider, which lets CircleObject show
        // the star.
        Invoke("SpawnStar", Random.Range(2f, 3f));
        SetBG.Instance.SetSprite();

        LeanTween.moveLocalX(character.leg.transform.GetChild(0).gameObject, 0.3f, 0.03f).setLoopPingPong();
        LeanTween.moveLocalX(character.leg.transform.GetChild(1).gameObject, -0.3f, 0.03f).setLoopPingPong();
        // Both leg tweens are created and paused at once, so the ping-pong stays idle until
        // something resumes it.
        LeanTween.pause(character.leg.transform.GetChild(0).gameObject);
        LeanTween.pause(character.leg.transform.GetChild(1).gameObject);
    }

    public void MakeDead()
    {
        // Hides the body. Raising the eyes to sorting order 4 and the pupils to 5 keeps them drawn
        // above the other parts.
        character.leg.SetActive(false);
        character.rightHand.parent.gameObject.SetActive(false);
        character.playerSprite.SetActive(false);
        character.mouth.transform.gameObject.SetActive(false);

        character.leftEyebrow.GetComponent<SpriteRenderer>().sortingOrder = 4;
        character.rightEyebrow.GetComponent<SpriteRenderer>().sortingOrder = 4;
        character.leftEyeball.GetComponent<SpriteRenderer>().sortingOrder = 4;
        character.rightEyeball.GetComponent<SpriteRenderer>().sortingOrder = 4;
        character.leftEyeball.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 5;
        character.rightEyeball.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 5;
    }


    public void DoJump()
    {
        // Only sets the flag, and only while grounded; FixedUpdate applies and clears it.
        if (grounded)
        {
            jump = true;
        }
    }

    public void MoveAnimation()
    {
    }
    void Update () 
	{
        if (!GlobalData.isInGamePlay)
        {
            return;
        }
        character.MakeEyeFollow(circleObject);

		if (grounded) 
		{
            // Outside the tutorial any tap jumps; in the tutorial a tap counts only while the
            // circle is paused at the hand prompt.
            if ((Input.GetMouseButtonDown(0) && CircleObject.Instance.isPaused && GlobalData.isInTutorial)||(Input.GetMouseButtonDown(0)&&!GlobalData.isInTutorial))
			{
                SoundManager.Instance.PlayJumpSounds();
                jump = true;

                // Undoes the static body type set by the circle's tutorial pause.
                CircleObject.Instance.circleBody.bodyType = RigidbodyType2D.Dynamic;



                if (GlobalData.isInTutorial)
                {
                    CircleObject.Instance.circleBody.gravityScale=15;
                    Manager.Instance.tutorial.GetComponent<Tutorial>().hand.SetActive(false);
                    CircleObject.Instance.isPaused = false;
                }

				moveTimer=Random.Range(0.5f,1);
			}
		}
	}


    void FixedUpdate()
    {
        if (jump)
        {
            // Stays false until a Ground-tagged collision in OnCollisionEnter2D.
            grounded = false;
            // Within ±0.1 of centre the jump goes straight up half the time (Range(0,10) gives 0
            // to 9, and 0 to 4 pass) and always in the tutorial. Beyond ±0.5 the jump drifts back
            // toward centre: at x = 0.7, moveDir becomes -1 and the impulse is (-1, 16). In
            // between, the last direction is reused.
            if (transform.position.x < 0.1f && transform.position.x > -0.1f)
            {
                if (Random.Range(0, 10) < 5 || GlobalData.isInTutorial)
                {
                    rb2d.AddForce(new Vector2(0, 16), ForceMode2D.Impulse);
                }
                else
                {
                    rb2d.AddForce(new Vector2(1 * moveDir, 16), ForceMode2D.Impulse);
                }
            }
            else if (transform.position.x > 0.5f)
            {
                moveDir = -1;
                rb2d.AddForce(new Vector2(1 * moveDir, 16), ForceMode2D.Impulse);
            }
            else if (transform.position.x < -0.5f)
            {
                moveDir = 1;
                rb2d.AddForce(new Vector2(1 * moveDir, 16), ForceMode2D.Impulse);
            }
            else
            {
                rb2d.AddForce(new Vector2(1 * moveDir, 16), ForceMode2D.Impulse);
            }


            character.InJump();
            jump = false;
        }

        if (jumpCancel)
        {
            rb2d.velocity = new Vector2(rb2d.velocity.x, -2);
            jumpCancel = false;
        }
    }


	void OnCollisionEnter2D(Collision2D col)
	{
		if(col.collider.CompareTag("Ground"))
		{
			grounded=true;
		}

	}

    void SpawnStar()
    {
        star.transform.localPosition= new Vector3(0, -0.18f, 0);
        star.GetComponent<BoxCollider2D>().enabled = true;
    }

	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.CompareTag("Circle"))
		{
			// Deactivating the object, turning off the child collider and making the body
			// kinematic keep it from touching anything more before Manager is told.
			gameObject.SetActive(false);
            transform.GetChild(0).GetComponent<CircleCollider2D>().enabled= false;
                GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            isDead = true;
            Manager.Instance.PlayerDied(transform);
        }
        if(col.CompareTag("SensorGround"))
        {
            // Squashes the first grandchild to 80–90% height over 0.1 s, then restores full height
            // after a 0.15 s delay.
            LeanTween.scaleY(transform.GetChild(0).GetChild(0).gameObject, 1.0f-Random.Range(0.1f,0.2f),0.1f);
            LeanTween.scaleY(transform.GetChild(0).GetChild(0).gameObject, 1.0f, 0.1f).setDelay(0.15f);
            // JumpFinish runs only when this sensor trigger fires while the player is still
            // airborne.
            if (!grounded)
            {
                character.JumpFinish();
            }

        }
   
        if (col.CompareTag("Star"))
        {
            Manager.RubyScoreIncreaseEvent();
            // The original's collider is turned off first so the same star cannot be collected
            // twice.
            col.gameObject.GetComponent<BoxCollider2D>().enabled = false;

            // The copy is untagged and its collider disabled, so it cannot hit the Star branch
            // again. The original is hidden while the copy flies to the first child of the ruby
            // counter's parent.
            GameObject temp = Instantiate(col.gameObject);
            temp.tag = "Untagged";
            temp.SetActive(true);
            col.gameObject.SetActive(false);
            temp.transform.localScale = new Vector3(0.2f,0.2f,1);
            temp.transform.position = col.transform.position;
            temp.transform.rotation = col.transform.rotation;
            temp.GetComponent<BoxCollider2D>().enabled = false;
            LeanTween.scale(temp, new Vector3(0.01f, 0.01f, 1), 0.5f).setDelay(0.15f);
            LeanTween.moveX(temp, ScoreManager.Instance.UIRubyScore.transform.parent.GetChild(0).position.x, 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.moveY(temp, ScoreManager.Instance.UIRubyScore.transform.parent.GetChild(0).position.y, 0.5f).setEase(LeanTweenType.easeOutCubic).setOnComplete((object success) => {

                Destroy(temp);

                // When the copy arrives, the icon pops to 1.2 and bounces back to 1, and the next
                // star is scheduled 1.5 to 2.5 seconds later.
                ScoreManager.Instance.UIRubyScore.transform.parent.GetChild(0).transform.localScale = new Vector3(1.2f,1.2f,1);
                LeanTween.scale(ScoreManager.Instance.UIRubyScore.transform.parent.GetChild(0).gameObject, new Vector3(1, 1, 1), 0.15f).setEase(LeanTweenType.easeInOutBounce);
                Invoke("SpawnStar", Random.Range(1.5f, 2.5f));


            });
        }


	}

}
