using System;
using UnityEngine;

[Serializable]
public class TOD_WorldParameters
{
    /// <summary>
    /// Camera height (0 = low, 1 = high).
    /// </summary>
    public float ViewerHeight;
    /// <summary>
    /// Lower sky hemisphere (0 = normal, 1 = high).
    /// </summary>
    public float HorizonOffset;

    public void CheckRange()
    {
        // Both are kept within 0 to 1.
        ViewerHeight = Mathf.Clamp01(ViewerHeight);
        HorizonOffset = Mathf.Clamp01(HorizonOffset);
    }
}
