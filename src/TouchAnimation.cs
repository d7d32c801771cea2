/*
 * Spawns a particle effect where a touch begins. The first touch's screen point is turned into a
 * main-camera ray, and a copy of the prefab is placed at the ray origin's x and y with z 70,
 * scaled 10×10×1 under a holder object.
 */
using UnityEngine;
using System;

public class TouchAnimation : MonoBehaviour {

        [SerializeField] // シリアライズして見えるようにます
		private GameObject		ParticleParentObj;//複数生成
		[SerializeField]
		private GameObject		InstParticle;	// 生成オブジェクト

		private GameObject      TempParticle;
		private Ray TempRay;
		[NonSerialized] // シリアライズして見えないようにします
		private int MaxInstParticle = 5;

		private void OnDisable()
		{
			objDestroy ();
		}

		void Update() {

			if(0<Input.touchCount){
				Touch touch = Input.GetTouch(0);
				if (touch.phase == TouchPhase.Began) {
					TempRay = Camera.main.ScreenPointToRay(touch.position);
					InstansEffect (TempRay);
				}
			}

		}

		// 消す
		private void objDestroy(){

			if(null != TempParticle){
				Destroy(TempParticle);
				TempParticle = null;
			}
		}

		// エフェクトを生成する
		private void InstansEffect(Ray mray){

			// The cap counts every child of the holder, so spawning stops at five until children
			// are removed.
			if (ParticleParentObj.transform.childCount < MaxInstParticle) {
				TempParticle = Instantiate (InstParticle);

				TempParticle.transform.position    = new Vector3( mray.origin.x, mray.origin.y , 70.0f );
				TempParticle.transform.parent      = ParticleParentObj.transform;
				TempParticle.transform.localScale  = new Vector3(10.0f,10.0f,1);
				TempParticle = null;
			}
		}

}
