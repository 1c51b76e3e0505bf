using System;

/// <summary>
/// Frame rate of the game loop and Unix time in seconds.
/// </summary>
public static class TimeHelper
{
    public const int GameIndex = 60;

    public static long ConvertDateTimeInt(DateTime time)
    {
        return (time.Ticks - new DateTime(1970, 1, 1).Ticks) / TimeSpan.TicksPerSecond;
    }
}
