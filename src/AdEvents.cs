using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Only the type is named: public List<AdEvents> adsEvents (GameControl.cs:24), inspector data.
[Serializable]
public class AdEvents { }
