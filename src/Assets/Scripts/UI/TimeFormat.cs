/// <summary>
/// Truncates seconds to whole seconds and formats them as hours, minutes and seconds: 3725.9 gives
/// 01:02:05, and hours do not wrap, so 90000 gives 25:00:00.
/// </summary>
public static class TimeFormat
{
    // Seconds as hh:mm:ss.
    public static string formatTime(float seconds)
    {
        int time = (int)seconds;

        return string.Format("{0:00}:{1:00}:{2:00}", time / 3600, time / 60 % 60, time % 60);
    }
}
