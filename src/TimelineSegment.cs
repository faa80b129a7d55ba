using System;

/// <summary>
/// Part of the HUD timeline bar, as fill amounts from 0 to 1 where it starts and ends.
/// </summary>
[Serializable]
public class TimelineSegment {
    public float start;
    public float end;
}
