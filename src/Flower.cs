using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// GetComponent<Flower>() on pooled flower objects -> MonoBehaviour.
public class Flower : UnityEngine.MonoBehaviour
{
    public void StartFly(UnityEngine.Vector3 pos, bool directFly = false) { }   // 2nd arg name guessed
}
