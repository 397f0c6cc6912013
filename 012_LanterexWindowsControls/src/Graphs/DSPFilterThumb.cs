namespace Lanterex.Windows.Controls.Graphs
{
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// The thumb of a filter frequency slider (PART_Thumb of DSPFilterSliderPrimative).
    /// </summary>
    internal class DSPFilterThumb : Thumb
    {
    }
}
