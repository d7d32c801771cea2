using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The line drawn through the picked chain: one point a piece, redrawn every frame.
public class Line : MonoBehaviour
{
    private Vector3[] points = new Vector3[0];
    public void SetVertexCount(int count) {
        Array.Resize(ref points, count);
    }
    public void AddPoint(Vector3 pos, int index) {
        points[index] = pos;
    }
}
