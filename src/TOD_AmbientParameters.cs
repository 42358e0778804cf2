using System;
using UnityEngine;

[Serializable]
public class TOD_AmbientParameters
{
    /// <summary>
    /// Ambient light mode.
    /// </summary>
    public TOD_AmbientType Mode = TOD_AmbientType.Flat;
    /// <summary>
    /// Enable directional lobe.
    /// </summary>
    public bool Directional = true;
    /// <summary>
    /// Reset ambient sh/cubemap every n seconds (0 = not effective).
    /// </summary>
    public float UpdateInterval = 1f;
    /// <summary>
    /// Ambient light exposure.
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
        // Snapped to a power of two, then held within 2 to 16: 40 becomes 32 and then 16, while 1
        // becomes 2.
        Resolution = Mathf.Clamp(Mathf.ClosestPowerOfTwo(Resolution), 2, 16);
    }
}
