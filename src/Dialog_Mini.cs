/*
 * Dialog with no behaviour of its own: every hook override is empty, so it relies on the base
 * Dialog_Main handling.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialog_Mini : Dialog_Main {

    protected override void Vi_Awake()
    {
    }

    protected override void Vi_Start()
    {
    }

    ///==================================================

    protected override void Vi_Dialog_Open()
    {
    }

    protected override void Vi_Dialog_Cloas()
    {
    }

    protected override void Vi_Dialog_OpenAmEnd() { }
    protected override void Vi_Dialog_CloasAmEnd() { }

    ///==================================================
}
