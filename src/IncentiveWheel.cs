/*
 * Runs a prize wheel paid for in virtual currency. A spin costs 100 units and applies a random
 * impulse torque to the rigidbody. Update watches the spin until it has nearly stopped, and then
 * the trigger callback reads the segment under this object, flashes it and opens a result panel.
 * The prize is held in coinToBeGiven and is paid only when the panel closes through Okay or
 * RotateAgain. A one-second poll and the result panel show a watch-ad button, worth 25 units,
 * while a video is available and the balance is under 100.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class IncentiveWheel : MonoBehaviour {
	/// <summary>
	/// Set by the first instance's Awake only; later instances leave it pointing at the first, and
	/// ViewAd's callback calls through it.
	/// </summary>
	public static IncentiveWheel Instance;

	public GameObject spinButton;
	public GameObject insufficientMessage;
	public GameObject insufficientMessage2;
	public ParticleSystem ps;
	public ParticleSystem successParticle;
	public Rigidbody2D rb;
	public Image UIResultPanel;
	public Text UIResultValue;
	public Text UIBalance;
	public Text UIBalanceShadow;

	public GameObject UIResult;
	public Animator notEnoughCurrencyEffect;

	public GameObject watchAd1;

	/// <summary>
	/// isToCheckWheel is raised by Update once the spin has nearly stopped and is consumed by
	/// OnTriggerStay2D; isStartedRotating spans from RotateWheel to that consumption.
	/// </summary>
	private bool isToCheckWheel;
	private bool isStartedRotating;
	private float timeToCheckWheel;
	/// <summary>
	/// Stops the same peg from ticking twice in a row, so the sound and kick fire once per new
	/// collider.
	/// </summary>
	private GameObject lastCollidedPart;
	public Color selectedColor;

	private int currentBalance;
	private int updatedBalance;

	/// <summary>
	/// Set by the first spin and not cleared in this class, so after any spin CheckForAdButton
	/// keeps the ad button hidden.
	/// </summary>
	private bool startRotation; 

	/// <summary>
	/// Prize waiting between OpenResultPanel and CloseResultPanel; it is reset to 0 after payout,
	/// so a second close pays nothing.
	/// </summary>
	private int coinToBeGiven;

	// where the spin button's panel rests; spinning moves it down and the insufficient message aside
	private Vector3 spinPanelPosition;

	void Awake () 
	{
		if ( Instance == null )
		{
			Instance = this; 
		}

	}
	void Start () 
	{
		currentBalance = IStore.GetBalance ( IStoreIDS.VIRTUAL_CURRENCY );
		// Captured before any tween moves the panel, so the later slides and drops are measured
		// from the resting place.
		spinPanelPosition = spinButton.transform.parent.localPosition;
		UIBalance.text = currentBalance.ToString ();

		watchAd1.SetActive ( false );

		// First poll runs after 1 s, then every second.
		InvokeRepeating ( "CheckForAdButton", 1f, 1f );

		if ( AdService.IsVideoAvailable () && IStore.GetBalance ( IStoreIDS.VIRTUAL_CURRENCY ) < 100 ) {
			watchAd1.SetActive ( true );
		}
	}

	void CheckForAdButton ()
	{
		// A zero x scale means the result panel is zoomed out, which is what CloseResultPanel
		// leaves behind.
		if ( UIResult.transform.localScale.x == 0f )
		{
			watchAd1.SetActive ( false );

			if ( AdService.IsVideoAvailable () && IStore.GetBalance ( IStoreIDS.VIRTUAL_CURRENCY ) < 100 && !startRotation ) {
				watchAd1.SetActive ( true );
			}
		}
		else
		{
			watchAd1.SetActive ( false );
		}
	}

	/// <summary>
	/// Balance is checked before the panel closes and before its prize is paid; with a balance of
	/// 80 and a prize of 50, the not-enough path runs and the panel stays open.
	/// </summary>
	public void RotateAgain ()
	{
		if ( IStore.GetBalance ( IStoreIDS.VIRTUAL_CURRENCY ) >= 100 ) {
			CloseResultPanel ( ( bool isClosed ) =>
				{
					RotateWheel();
				}
			);
		} else {
			NotEnoughCurrency ();
		}
	}

	/// <summary>
	/// Slides the spin panel 400 up from where it is now, undoing the 400 drop made by RotateWheel.
	/// </summary>
	public void Okay ()
	{
		CloseResultPanel (
			( bool isClosed ) =>
			{
				LeanTween.moveLocalY ( spinButton.transform.parent.gameObject, spinButton.transform.parent.transform.localPosition.y + 400f, .2f )
					.setOnComplete ( ( object done ) => 
						{
						}
					);
			}
		);
	}

	public void ViewAd ()
	{
		// Hidden at once so the button can't start a second ad while one plays; the callback
		// grants 25 whatever its flag says.
		watchAd1.SetActive ( false );

		AdService.ShowVideoAd ( (bool done) =>
			{
				PurchaseAnim.Instance.GiveCurrency ( 25 );
				Instance.VideoWatched ();
			}
		);
	}

	public void VideoWatched () {
		successParticle.Stop ();
		successParticle.Play ();
		Invoke ( "PlaySound", 1f );
	}

	private void PlaySound ()
	{
		SoundManager.Instance.PlaySound ( SoundManager.Instance.bonusPoint );
	}

	public void RotateWheel ()
	{
		// A tap during a spin with at least 100 units does nothing, because the else branch only
		// fires when the balance is short.
		if ( !isStartedRotating && IStore.GetBalance ( IStoreIDS.VIRTUAL_CURRENCY ) >= 100 ) {
			startRotation = true;
			timeToCheckWheel = 0f;

			isStartedRotating = true;
			isToCheckWheel = false;

			// Drag is reset before each impulse so every spin slows down in the same way.
			rb.angularDrag = 1f;

			// Integer Random.Range excludes its maximum, so the impulse is 45 to 54; the minus
			// sign spins the wheel clockwise.
			rb.AddTorque ( -Random.Range ( 45,55 ), ForceMode2D.Impulse );

			PurchaseAnim.Instance.TakeCurrency ( 100 );

			// Drops the spin panel 400 below its resting place while the wheel turns.
			LeanTween.moveLocalY ( spinButton.transform.parent.gameObject, spinPanelPosition.y - 400f, .2f )
				.setOnComplete ( ( object done ) => { });
		}
		else if ( IStore.GetBalance ( IStoreIDS.VIRTUAL_CURRENCY ) < 100 )
		{
			NotEnoughCurrency ();
		}
	}

	private void NotEnoughCurrency ()
	{
		notEnoughCurrencyEffect.SetTrigger ( "isTrigger" );
		StartCoroutine ( ShowInsufficientMessage ());
		SoundManager.Instance.PlaySound ( SoundManager.Instance.notEnoughCurrency );
	}

	IEnumerator ShowInsufficientMessage ()
	{
		// Slides the spin panel 850 right and brings the message to x 0. After 2 s it reverses
		// both, parking the message at -800.
		LeanTween.moveLocalX ( spinButton.transform.parent.gameObject, spinPanelPosition.x + 850f, .3f )
					.setOnComplete ( ( object done ) => { });

		LeanTween.moveLocalX ( insufficientMessage.transform.gameObject, 0f, .3f )
					.setOnComplete ( ( object done ) => { });
		yield return new WaitForSeconds ( 2f );
		LeanTween.moveLocalX ( spinButton.transform.parent.gameObject, spinPanelPosition.x, .3f )
					.setOnComplete ( ( object done ) => { });
		LeanTween.moveLocalX ( insufficientMessage.transform.gameObject, -800f, .3f )
					.setOnComplete ( ( object done ) => { });
	}

	public void UpdateBalance () {
		UIBalance.text = IStore.GetBalance ( IStoreIDS.VIRTUAL_CURRENCY ).ToString ();
	}

	void Update ()
	{
		UpdateBalance ();
		if ( isStartedRotating )
		{
			timeToCheckWheel += Time.deltaTime;
			// The 1 s delay keeps the first frames, before the impulse shows in angularVelocity,
			// from counting as stopped.
			if ( timeToCheckWheel >= 1f && Mathf.Abs ( rb.angularVelocity ) <= 2f )
			{
				isToCheckWheel = true;
			}
		}

		// Each frame eases this object back toward zero rotation. With t = deltaTime / 0.3, a 60
		// fps frame covers about 5.6% of the remaining angle.
		gameObject.transform.localRotation = Quaternion.Slerp ( gameObject.transform.localRotation, Quaternion.Euler ( Vector3.zero ), Time.deltaTime / 0.3f );
	}

	void OnTriggerStay2D ( Collider2D colliderInfo )
	{
		if ( isToCheckWheel )
		{
			// Both flags are cleared before the part lookup, so only the first stay callback after
			// stopping can pick a segment.
			isStartedRotating = false;
			isToCheckWheel = false;

			IncentiveWheelPart part = colliderInfo.gameObject.GetComponent< IncentiveWheelPart > ();
			if ( part != null )
			{
				StartCoroutine ( ChangeColors ( part ));
			}
		}
	}

	void OnTriggerEnter2D ( Collider2D colliderInfo )
	{
		// Layer 13 colliders are the pegs. They tick only during a spin and only when the collider
		// differs from the last one.
		if ( colliderInfo.gameObject.layer == 13 && isStartedRotating && lastCollidedPart != colliderInfo.gameObject  )
		{
			lastCollidedPart = colliderInfo.gameObject;
			// Kicks this object 10 degrees about z over 0.1 s, and Update's slerp pulls it back.
			TransformService.Rotate ( this.transform, Quaternion.Euler ( new Vector3 ( 0f,0f,10f )), .1f );

			if ( !SoundManager.Instance.wheelRotationHook.isPlaying ) {
				SoundManager.Instance.PlaySound ( SoundManager.Instance.wheelRotationHook );
			}
		}
	}

	/// <summary>
	/// Alternates between selectedColor and the part's own colour three times, waiting PV.P2
	/// between steps, then opens the result with part.value truncated to int.
	/// </summary>
	IEnumerator ChangeColors ( IncentiveWheelPart part )
	{
		SoundManager.Instance.PlaySound ( SoundManager.Instance.wheelStopRotation );

		StartCoroutine ( Actions.ChangeColor ( part.sprite.gameObject, selectedColor, .2f ));
		yield return PV.P2;
		StartCoroutine ( Actions.ChangeColor ( part.sprite.gameObject, part.color, .2f ));
		yield return PV.P2;
		StartCoroutine ( Actions.ChangeColor ( part.sprite.gameObject, selectedColor, .2f ));
		yield return PV.P2;
		StartCoroutine ( Actions.ChangeColor ( part.sprite.gameObject, part.color, .2f ));
		yield return PV.P2;
		StartCoroutine ( Actions.ChangeColor ( part.sprite.gameObject, selectedColor, .2f ));
		yield return PV.P2;
		StartCoroutine ( Actions.ChangeColor ( part.sprite.gameObject, part.color, .2f ));
		yield return PV.P2;


		OpenResultPanel ( (int)part.value );
	}

	private void OpenResultPanel ( int value )
	{
		CanvasBG.Instance.SetTop ();
		ps.Stop ();
		ps.Play ();

		// The prize is stored here and paid only in CloseResultPanel's zoom callback.
		coinToBeGiven = value;

		SoundManager.Instance.PlaySound ( SoundManager.Instance.wheelFinishRotation );

		UIResultPanel.gameObject.SetActive ( true );
		UIResultPanel.color = StoreSprites.Instance.GetBGColor ();
		UIResultPanel.transform.GetChild ( 0 ).GetComponent< Image > ().sprite = StoreSprites.Instance.bgSprites[ StoreSprites.bgIndex ];

		TransformService.Fade ( UIResultPanel, 1f, .3f );
		UIResult.SetActive ( true );
		// Zooming to full scale is what CheckForAdButton reads as the panel being open.
		TransformService.Zoom ( UIResult.transform, PV.V_1_1_1, .3f );

		UIResultValue.text = value.ToString ();

		watchAd1.SetActive ( false );

		// This re-checks the ad button here because the repeating poll hides it while the panel is
		// showing.
		if ( AdService.IsVideoAvailable () && IStore.GetBalance ( IStoreIDS.VIRTUAL_CURRENCY ) < 100 ) {
			watchAd1.SetActive ( true );
		}
	}

	private void CloseResultPanel ( System.Action<bool> isClosed )
	{
		TransformService.Fade ( ps, 0f, .2f, ( bool isDone ) => { ps.Stop (); });
		TransformService.Fade ( UIResultPanel, 0f, .3f );
		// The zoom-complete callback hides the panel and pays the prize. It then clears
		// coinToBeGiven and runs the caller's callback before CanvasBG.SetDown.
		TransformService.Zoom ( UIResult.transform, Vector3.zero, .3f, ( bool isDone ) => 
			{
				UIResultPanel.gameObject.SetActive ( false );
				UIResult.SetActive ( false );

				PurchaseAnim.Instance.GiveCurrency ( coinToBeGiven );
				coinToBeGiven = 0; 
				isClosed ( true );
				CanvasBG.Instance.SetDown ();
			}
		);
		// This runs right away, before the zoom finishes, so it shows the balance before the
		// prize; Update refreshes it each frame.
		UpdateBalance ();
	}
}
