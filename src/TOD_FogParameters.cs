using System;
using UnityEngine;
	
[Serializable]
public class TOD_FogParameters
{
    /// <summary>
    /// Use directional scattering.
    /// </summary>
    public bool Directional = false;
    /// <summary>
    /// Fog mode (color or cubemap).
    /// </summary>
    public TOD_FogType Mode = TOD_FogType.Color;
    /// <summary>
    /// Reset fog texture every n seconds (0 = not effective).
    /// </summary>
    public float UpdateInterval = 1f;
    /// <summary>
    /// Sky height that is used by fog for the actual fog to fog color ratio.
    /// </summary>
    public float HeightBias = 0.1f;

    public void CheckRange()
    {
        // A negative interval becomes 0, which the summary marks as not effective; the bias is
        // kept within 0 to 1.
        UpdateInterval = Mathf.Max(0f, UpdateInterval);
        HeightBias = Mathf.Clamp01(HeightBias);
    }
}
