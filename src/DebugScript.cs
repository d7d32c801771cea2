/*
 * Debug hook that spends one life through LIFEManager when invoked.
 */
using UnityEngine;

public class DebugScript : MonoBehaviour
{
    public DebugScript()
    {
    }

    public void Call_Debug_LifeSpend()
    {
        SingletonMB<LIFEManager>.Instance.Life_Spend(1);
    }
}
