using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// A pooled flower: shown while it flies to a random normal piece, which turns striped where it lands.
public class Flower : MonoBehaviour
{
    private float speed = 15f;                        // units a second
    public void StartFly(Vector3 pos, bool directFly = false) {
        List<Item> items = LevelManager.THIS.GetRandomItems(1);
        if(items.Count == 0) return;
        // The stripe is chosen now, so that no other flower or pick takes the same piece.
        items[0].nextType = (ItemsTypes)UnityEngine.Random.Range(1, 3);
        transform.position = pos;
        GetComponent<SpriteRenderer>().enabled = true;
        SoundBase.Instance.PlaySound(SoundBase.Instance.SE_flower);
        StartCoroutine(Fly(items[0]));
    }
    private IEnumerator Fly(Item target) {
        while(target != null && transform.position != target.transform.position) {
            transform.position = Vector3.MoveTowards(transform.position, target.transform.position, speed * Time.deltaTime);
            yield return null;
        }
        if(target != null) target.ChangeType();
        GetComponent<SpriteRenderer>().enabled = false;
    }
}
