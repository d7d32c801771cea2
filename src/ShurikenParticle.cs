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
		if ((ThisParticle != null && ThisParticle.particleCount == 0)){
			// The whole GameObject is removed as soon as the live particle count is zero.
			Destroy (this.gameObject);
		}
	}
}
