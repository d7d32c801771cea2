using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// GetComponent<BoostAnimation>() on Resources/Prefabs/BoostEf/* -> MonoBehaviour.
public class BoostAnimation : UnityEngine.MonoBehaviour { public Square square; }
