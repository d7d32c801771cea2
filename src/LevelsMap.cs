using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Map ("Smart Level Map"-style). Static events handled by MapManager with (object, LevelReachedEventArgs).
public class LevelsMap : UnityEngine.MonoBehaviour
{
    public static LevelsMap _instance;
    public static event EventHandler<LevelReachedEventArgs> LevelSelected;
    public static event EventHandler<LevelReachedEventArgs> LevelReached;
    public static void GoToLevel(int number) { }
    public static void GoToLevel_Teleportation(int number, bool flag) { }
    public List<UnityEngine.Component> GetMapLevels() => throw null;     // element type is a placeholder: only .Count is read
}
