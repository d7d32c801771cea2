using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// public Line line; (LevelManager.cs:63, inspector) -> Component.
// The line drawn through the picked chain: one point a piece, redrawn every frame.
public class Line : UnityEngine.MonoBehaviour
{
    public UnityEngine.Vector3[] points = new UnityEngine.Vector3[0];
    public void SetVertexCount(int count) {
        Array.Resize(ref points, count);
    }
    public void AddPoint(UnityEngine.Vector3 pos, int index) {
        points[index] = pos;
    }
}
