using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// GetComponent<Square>() on square/block prefabs, square.gameObject -> MonoBehaviour (collider on layer "Default").
public class Square : UnityEngine.MonoBehaviour
{
    public Item item;
    public int row;
    public int col;
    public SquareTypes type;
    public List<UnityEngine.GameObject> block;
    public int cageHP;
    public void SetCage(int cageHP) { }
    public void SetActiveCage(bool active) { }
    public bool IsCageGoingToBroke() => throw null;
    public void HighLight(bool on) { }
    public bool IsNone() => throw null;
    public bool CanGoInto() => throw null;
    public bool CanFallInto() => throw null;
    public bool IsHaveSolidAbove() => throw null;
    public bool IsHaveDestroybleObstacle() => throw null;
    public void GenItem(bool falling = true) { }
    public void FallOut() { }
    // called with 1 argument (LevelManager.cs:1397) and with 3 (1356, 1375)
    public List<Item> FindMatchesAround(FindSeparating separating = FindSeparating.NONE, int matches = 3, Hashtable countedSquares = null) => throw null;
}
