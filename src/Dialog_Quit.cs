/*
 * Quit confirmation dialog whose hooks are all empty. Its one button handler plays the button
 * sound and calls Application.Quit, which has no effect in the Unity editor.
 */
using UnityEngine;

public class Dialog_Quit : Dialog_Main {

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


    public void Call_ApplicationQuit()
    {
        SingletonMB<AudioManager>.Instance._Play("SE_button");
        Application.Quit();
    }
}
