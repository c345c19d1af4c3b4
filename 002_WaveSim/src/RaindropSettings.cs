namespace WaveSim
{
    /// <summary>
    /// The screensaver's settings. Window1 keeps one, and there is nothing to set yet.
    /// </summary>
    class RaindropSettings
    {
    }
}
