using UnityEngine;

public class ShurikenParticle : MonoBehaviour
{

	private ParticleSystem ThisParticle;

	void Awake(){

		ThisParticle =	transform.GetComponent<ParticleSystem>();
	}


	// Update is called once per frame
	void Update () {

		//エフェクトが消えていたら自分も消す
		if ((ThisParticle != null && ThisParticle.particleCount == 0 && !ThisParticle.isPlaying)){
			// The whole GameObject is removed once the system has stopped and no particle is left.
			Destroy (this.gameObject);
		}
	}
}
