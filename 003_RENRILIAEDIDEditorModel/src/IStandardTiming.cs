/*
 * One standard timing, holding active pixels keyed by orientation, a refresh rate and an aspect
 * ratio.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface IStandardTiming
    {
        /// <summary>
        /// Getter only: callers change entries in the dictionary but cannot replace it.
        /// </summary>
        IDictionary<Orientation, int> ActivePixels { get; }
        int RefreshRate { get; set; }
        AspectRatioOption AspectRatio { get; set; }
    }
}
