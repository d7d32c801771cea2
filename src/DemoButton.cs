/*
 * Raises Click when Unity reports a click completed on this object's collider.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class DemoButton : MonoBehaviour
{

    public event EventHandler Click;

    public void OnMouseUpAsButton()
    {
        if (Click != null)
            Click(this, EventArgs.Empty);
    }

}
