using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Used as (int)enCountType.GameCoin inside a PlayerPrefs key (PrefsManager.cs:71,78): value matters for saves.
public enum enCountType {
	GameCoin = 0,
}
