/*
 * Per-level settings that GameplayManager indexes by the saved environment.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelInfo
{
    public Transform playerPosition;
    public float minScoretoCompleteLevel;
    public float time;
    public int totalRings;
}
