class buildNumber
{
    public const string buildNumberStr = "689";        // Build number
    /// <summary>
    /// Its last part repeats buildNumberStr, so change both together.
    /// </summary>
    public const string fullVersionString = "15.0.0.689";     // full version string with build number
}
