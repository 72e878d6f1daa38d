public static class ScaleValue
{
    static string[] suffixes = { "", "K", "M", "B", "T", "Qa", "Qi" };

    // A money amount in short form: 950, 1.5K, 2.25M, ...
    public static string scaleValue(float value)
    {
        int suffix = 0;

        while (value >= 1000 && suffix < suffixes.Length - 1)
        {
            value /= 1000;
            suffix++;
        }

        return value.ToString("0.##") + suffixes[suffix];
    }
}
