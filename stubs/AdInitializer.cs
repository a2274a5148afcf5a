// Stand-in for the ad service: it shows no ad and only logs that one would show.
using UnityEngine;

public class AdInitializer
{
    public static void ShowStartButtonPressAdd() => Debug.Log("Ad: the start-button ad would show here");
}
