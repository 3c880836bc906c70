/*
 * Each time the object is enabled, turns on the particle effect for the saved character index. All
 * nine effects are switched off first, and the switch then turns on one of them for indices 0 to
 * 26; any other index leaves all off.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;
public class PlayerParticle : MonoBehaviour 
{
	public ParticleSystem jetParticle;
	public ParticleSystem leafParticle;
	public ParticleSystem inkParticle;
	public ParticleSystem melonParticle;
	public ParticleSystem cheeseParticle;
	public ParticleSystem paperParticle;

	public ParticleSystem animParticle1;
	public ParticleSystem animParticle2;
	public ParticleSystem animParticle3;
	// Use this for initialization
	void Start () 
	{
		
	}

	void OnEnable ()
	{
		SetPlayerParticle ();
	}

	public void SetPlayerParticle ()
	{
		// A missing key reads as 0, which selects the jet effect.
		int selectedIndex = PlayerPrefs.GetInt ("CURRENT_CHAR");

		jetParticle.gameObject.SetActive (false);
		leafParticle.gameObject.SetActive (false);
		inkParticle.gameObject.SetActive (false);
		melonParticle.gameObject.SetActive (false);
		cheeseParticle.gameObject.SetActive (false);
		paperParticle.gameObject.SetActive (false);
		animParticle1.gameObject.SetActive (false);
		animParticle2.gameObject.SetActive (false);
		animParticle3.gameObject.SetActive (false);


		switch (selectedIndex) {
		case 0:
		case 9:
		case 10:
			jetParticle.gameObject.SetActive (true);

			break;

        // These indices also use the jet effect, like 0, 9 and 10 above.
        case 12:
        case 13:
        case 14:
        case 15:
        case 4:
            jetParticle.gameObject.SetActive(true);
            break;
		case 6:
			leafParticle.gameObject.SetActive (true);
			break;
		case 1:
			inkParticle.gameObject.SetActive (true);
			break;

		case 2:
			melonParticle.gameObject.SetActive (true);
			break;

		case 3:
			cheeseParticle.gameObject.SetActive (true);
			break;
		case 5:
		case 7:
		case 8:
		case 11:
			paperParticle.gameObject.SetActive (true);
			break;

		case 16:
		case 17:
		case 18:
		case 23:
		case 24:
		case 25:
		case 26:
                animParticle1.gameObject.SetActive (true);
			break;
		case 20:
		case 21:
		case 22:
                animParticle2.gameObject.SetActive (true);
			break;
		case 19:
                animParticle3.gameObject.SetActive (true);
			break;
		default:
			break;
		}
	}
}
