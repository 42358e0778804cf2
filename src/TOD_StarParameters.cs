using UnityEngine;

using System;

[Serializable]
public class TOD_StarParameters
{
    /// <summary>
    /// Repeat Starfield texture (not supported by self-rotating native shader).
    /// </summary>
    public float Tiling = 2f;
    /// <summary>
    /// Brightness multiplier.
    /// </summary>
    public float Brightness = 2f;
    /// <summary>
    /// Update stardome from sky dome position or rotation.
    /// </summary>
    public TOD_StarsPositionType Position = TOD_StarsPositionType.Rotating;

    public void CheckRange()
    {
        // Negative values are raised to 0; larger values are left as they are.
        Tiling = Mathf.Max(0, Tiling);
        Brightness = Mathf.Max(0, Brightness);
    }
}
