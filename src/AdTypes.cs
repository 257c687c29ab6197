/*
 * Names the three ad formats the game can request or report.
 */
using System;
using UnityEngine;
using Random = System.Random;

public enum AdTypes{
    interstitial,
    rewarded_video,
    Banner,
}
