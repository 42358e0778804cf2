using UnityEngine;

using System;

[Serializable]
public class TOD_CycleParameters
{
    /// <summary>
    /// Latitude (-90 to 90 degrees).
    /// </summary>
    public float Latitude;
    /// <summary>
    /// Longitude (-180 to 180 degrees).
    /// </summary>
    public float Longitude;
    /// <summary>
    /// UTC hours, negative is west, positive is east.
    /// </summary>
    public float UTC;
    /// <summary>
    /// Hours Assume time is in UTC (0f to 24f).
    /// </summary>
    public float Hour = 12f;
    /// <summary>
    /// Day since first day of the month.
    /// </summary>
    public int Day = 1;
    /// <summary>
    /// Month since first month of the year.
    /// </summary>
    public int Month = 3;
    /// <summary>
    /// Year (i.e. 2000).
    /// </summary>
    public int Year = 2000;
    /// <summary>
    /// Convert parameters to .Net DateTime.
    /// </summary>
    public DateTime DateTime
    {
        get
        {
            // Clamp first so the DateTime constructor never gets an out-of-range field.
            CheckRange();
            // Each unit is truncated from the fractional hour, so Hour 6.25 gives 06:15:00.000.
            float hours = Hour;
            int hh = (int)hours;
            float minutes = (hours - hh) * 60f;
            int mm = (int)minutes;
            float seconds = (minutes - mm) * 60f;
            int ss = (int)seconds;
            float milliseconds = (seconds - ss) * 1000f;
            int fff = (int)milliseconds;
                
            return new DateTime(Year, Month, Day, hh, mm, ss, fff);
        }
        set
        {
            Year = value.Year;
            Month = value.Month;
            Day = value.Day;
            // Milliseconds are dropped when writing back.
            Hour = value.Hour + value.Minute / 60f + value.Second / 3600f;
        }
    }
    /// <summary>
    /// Convert parameters to .Net Ticks.
    /// </summary>
    public long Ticks
    {
        get
        {
            return DateTime.Ticks;
        }
        set
        {
            // Precision below one second is lost on the way through DateTime.
            DateTime = new DateTime(value);
        }
    }

    public void CheckRange()
    {
        Year = Mathf.Clamp(Year, 1, 9999);
        Month = Mathf.Clamp(Month, 1, 12);
        // Year and Month are clamped first because the day limit depends on them; day 30 in
        // February 2001 becomes 28.
        Day = Mathf.Clamp(Day, 1, System.DateTime.DaysInMonth(Year, Month));
        // Wraps rather than clamps, so 25 becomes 1 and -1 becomes 23.
        Hour = Mathf.Repeat(Hour, 24f);
        Longitude = Mathf.Clamp(Longitude, -180f, 180f);
        Latitude = Mathf.Clamp(Latitude, -90f, 90f);
    }
}
