// Stand-in for the AdMob plug-in's controller, not the plug-in: there is no ad network, so an
// interstitial only says that it shows.
using System;
using UnityEngine;

public class AdmobController : MonoBehaviour
{
    public void Init(bool interstitial)
    {
    }

    public void Show(float delay)
    {
        Console.WriteLine("ad: interstitial");
    }
}
