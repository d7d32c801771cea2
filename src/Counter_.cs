using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// GetComponent<Counter_>() -> MonoBehaviour.
public class Counter_ : UnityEngine.MonoBehaviour
{
    public int totalCount;
    public int ingrTrackNumber;
}
