using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Created with new (GameControl.cs:183 ...) and edited in the inspector -> plain [Serializable] class.
[Serializable]
public class CollectedIngredients
{
    public string name;
    public UnityEngine.Sprite sprite;
    public int count;
    public bool check;
}
