using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Only static members are used: no base class required.
public class HighlightManager
{
    public static void SelectItem(Item item) { }
    public static void DeselectItem(Item removed, Item newLast) { }
    public static void StopAndClearAll() { }
}
