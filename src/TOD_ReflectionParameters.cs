using System;
using UnityEngine;

[Serializable]
public class TOD_ReflectionParameters
{
    /// <summary>
    /// Reflection mode.
    /// </summary>
    public TOD_ReflectionType Mode;
    /// <summary>
    /// Enable directional lobe.
    /// </summary>
    public bool Directional = true;
    /// <summary>
    /// Reset reflection cube every n seconds (0 = not effective).
    /// </summary>
    public float UpdateInterval = 1f;
    /// <summary>
    /// Reflection exposure.
    /// </summary>
    public float Exposure = 1f;
    /// <summary>
    /// Cubemap resolution (cubemap mode only).
    /// </summary>
    public int Resolution = 8;

    public void CheckRange()
    {
        UpdateInterval = Mathf.Max(0f, UpdateInterval);
        Exposure = Mathf.Max(0f, Exposure);
        // Same rule as the ambient cubemap: the nearest power of two, kept within 2 to 16, so 40
        // ends as 16.
        Resolution = Mathf.Clamp(Mathf.ClosestPowerOfTwo(Resolution), 2, 16);
    }
}
