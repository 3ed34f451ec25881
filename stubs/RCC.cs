// Stand-in for the Realistic Car Controller package (RCC_CarControllerV3, RCC_Settings), not the
// package: the car is driven by the scripts' own forces, and this keeps its control flag.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl;

    /// <summary>True while the car is above the ground.</summary>
    public bool isFlying => transform.position.y > 0.01f;

    public void DisableAudioSources()
    {
        foreach (AudioSource source in GetComponentsInChildren<AudioSource>()) source.enabled = false;
    }
}

public class RCC_Settings
{
    public static readonly RCC_Settings Instance = new RCC_Settings();
    public bool useAccelerometerForSteering;
}
