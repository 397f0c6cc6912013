namespace Lanterex.Windows.Controls.Graphs
{
    /// <summary>
    /// A loudness filter of DSPFilterGraph: its curve is drawn from the combined gain.
    /// </summary>
    public interface ILoudnessFilter
    {
        double CombinedGainValue { get; }
    }
}
