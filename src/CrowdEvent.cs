/*
 * Static broadcast point: DestroyAllCrowds invokes every DestroyAllCrowdsE handler, and does
 * nothing when none is subscribed.
 */
using UnityEngine;

public class CrowdEvent
{
    public delegate void VoidWithoutParam();
    public static event VoidWithoutParam DestroyAllCrowdsE;

    public static void DestroyAllCrowds()
    {
        if (DestroyAllCrowdsE != null)
        {
            DestroyAllCrowdsE();
        }
    }
}
