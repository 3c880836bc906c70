/*
 * Keeps a pool of particle systems bursting one after another at random local spots. Each Update
 * returns finished systems to the pool by deactivating them and starts a pooled one every
 * interval. After Disable, no new bursts start, and the whole object switches off once every
 * system has finished.
 */
using UnityEngine;

public class CelebrationParticleSystem : MonoBehaviour {
	public ParticleSystem[] particleSystems;
	public float maxWaitForNextParticle=1f;
	public float minRandomXRange=-1f,maxRandomXRange=1f,maxRandomYRange=2f;
	public float minRandomYRange;
	float time;
	bool isDisable;
	void Update(){
		for(int i=0;i<particleSystems.Length;i++){
			if(particleSystems[i].gameObject.activeSelf){
				if(particleSystems[i].isStopped){
					particleSystems[i].gameObject.SetActive (false);	
				}
				
			}
		}
		// time grows by deltaTime divided by maxWaitForNextParticle, so it passes 1 after about
		// that many seconds; with 0.5 that is roughly every half second.
		if(time>1f && !isDisable){
			PlayParticle();
			time=0f;
		}else{
			time+= Time.deltaTime/maxWaitForNextParticle;
		}

		if(isDisable){
			// Stays true only when no pooled system is still active.
			bool noParticleActive = true;
			for(int i=0;i<particleSystems.Length;i++){
				if(particleSystems[i].gameObject.activeSelf){
					noParticleActive=false;
				}
			}
			if(noParticleActive){
				gameObject.SetActive(false);
			}
		}
	}

	void PlayParticle(){
		ParticleSystem inactiveParticle = GetInactiveParticle();
		// If every system is busy, this burst is skipped, and time is still reset.
		if(inactiveParticle!=null){
			inactiveParticle.gameObject.SetActive(true);
			inactiveParticle.transform.localPosition = new Vector2(Random.Range(minRandomXRange,maxRandomXRange), Random.Range(minRandomYRange,maxRandomYRange));
			inactiveParticle.Play();
		}
	}

	ParticleSystem GetInactiveParticle(){
		for(int i=0;i<particleSystems.Length;i++){
			if(!particleSystems[i].gameObject.activeSelf){
				return particleSystems[i];
			}
		}
		return null;
	}

	public void Disable(){
		isDisable = true;
	}

}
