/*
 * Moves a hand marker along the points from tutorialManager.GetItemsPositions at 3 units per
 * second, one straight segment per consecutive pair. It then fetches the points again and starts
 * over, and it restarts each time the object is enabled.
 */
using UnityEngine;
using System.Collections;

public class HandTutorial : MonoBehaviour {

    public TutorialManager tutorialManager;

    void OnEnable(){
        PrepareAnimateHand();
    }

    void PrepareAnimateHand(){
        Vector3[] positions = tutorialManager.GetItemsPositions();
        StartCoroutine(AnimateHand( positions ));
    }

    IEnumerator AnimateHand(Vector3[] positions){
        float speed = 3.0f;

        var posNum = 0;
        for(int i = 0; i < positions.Length - 1; i++){
            transform.position = positions[posNum];
            posNum++;
            Vector2 startPos = transform.position;
            Vector2 endPos = positions[posNum];
            float distance = Vector3.Distance(startPos, endPos);
            float fracJourney = 0;
            float startTime = Time.time;
            while(fracJourney < 1){
                float distCovered = (Time.time - startTime) * speed;
                // Example: a 1.5-unit segment takes 0.5 s. Vector2.Lerp clamps any overshoot past
                // 1 to endPos, and z is 0 while moving because positions pass through Vector2.
                fracJourney = distCovered / distance;
                transform.position = Vector2.Lerp(startPos, endPos, fracJourney);
                yield return new WaitForFixedUpdate();
            }
        }
        PrepareAnimateHand();
    }
}
