// Stand-in for the ad service, which can't be had here: it shows no ad; it prints and records
// each placement asked for, so a run can see which ad was asked for.
using System.Collections.Generic;
using UnityEngine;

public class AdsManager
{
    public static AdsManager Instance = new AdsManager();
    public List<string> placements = new List<string>();

    public void ShowAds(string placement, float delay)
    {
        placements.Add(placement);
        MonoBehaviour.print("ad asked for: " + placement);
    }
}
