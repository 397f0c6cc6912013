namespace Lanterex.Windows.Controls
{
    /// <summary>
    /// What a TieBox shows: no tie, one signal (video, audio or USB), or several (follow).
    /// </summary>
    public enum TieTypeEnum
    {
        None,
        Follow,
        Video,
        Audio,
        USB
    }
}
