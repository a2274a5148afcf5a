// Stand-in for the RCC car-physics package: it simulates nothing; the physics (here, the host)
// sets these fields.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool driftingNow;
    public bool engineRunning;
}

public class RCC_Settings
{
    public static RCC_Settings Instance { get; } = new RCC_Settings();

    public BehaviorType behaviorType;

    public enum BehaviorType
    {
        Drift,
        Custom
    }
}
