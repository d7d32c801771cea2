using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// public Line line; (LevelManager.cs:63, inspector) -> Component.
public class Line : UnityEngine.MonoBehaviour
{
    public void SetVertexCount(int count) { }
    public void AddPoint(UnityEngine.Vector3 pos, int index) { }
}
