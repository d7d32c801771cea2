using System;
using UnityEngine;

/// <summary>A goal to collect: its name and picture (set in the inspector) and how many remain.</summary>
[Serializable]
public class CollectedIngredients
{
    public string name;
    public Sprite sprite;
    public int count;
    public bool check;
}
