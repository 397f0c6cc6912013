/*
 * Two helpers for detailed timings: one maps each video format value to a fixed pixel clock
 * ceiling, and the other derives horizontal and vertical frequency from a descriptor's pixel clock
 * and timing totals and writes them back into that descriptor's Frequency map.
 */
using System;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public static class DetailedTimingHelper
    {
        public static float GetPixelClockLimit(DetailedVideoFormat detailedVideoFormat)
        {
            // Several formats share a ceiling; for example, VGA, single-link DVI and HDMIv13 all
            // give 165. Any value outside the listed cases throws EDIDReadWriteException instead
            // of returning a default.
            switch (detailedVideoFormat)
            {
                case DetailedVideoFormat.VGA:
                    return 165f;
                case DetailedVideoFormat.SingleLinkDVI:
                    return 165f;
                case DetailedVideoFormat.DualLinkDVI:
                    return 330f;
                case DetailedVideoFormat.DisplayPortVersion11:
                    return 300f;
                case DetailedVideoFormat.DisplayPortVersion12:
                    return 600f;
                case DetailedVideoFormat.DisplayPortVersion14:
                    return 655.35f;
                case DetailedVideoFormat.HDMIv13:
                    return 165f;
                case DetailedVideoFormat.HDMIv14:
                    return 300f;
                case DetailedVideoFormat.HDMIv20:
                    return 600f;
                case DetailedVideoFormat.HDMIv21:
                    return 655.35f;
                default:
                    throw new EDIDReadWriteException("Invalid video format.");
            }
        }

        public static void AddFrequencyData(IDetailedTimingDescriptor detailedTimingDescriptor)
        {
            if (detailedTimingDescriptor == null)
            {
                return;
            }

            // Each total is active plus blanking. Example: pixel clock 148.5 with a horizontal
            // total of 2200 gives 148.5 * 1000 / 2200 = 67.5. A zero total yields 0 instead of
            // dividing by zero.
            int horTotal = detailedTimingDescriptor.ActiveTime[Orientation.Horizontal] + detailedTimingDescriptor.BlankingTime[Orientation.Horizontal];
            double hFreq = horTotal != 0 ? detailedTimingDescriptor.PixelClock * 1000d / horTotal : 0;

            int verTotal = detailedTimingDescriptor.ActiveTime[Orientation.Vertical] + detailedTimingDescriptor.BlankingTime[Orientation.Vertical];
            double vFreq = 0;

            if (verTotal != 0 && horTotal != 0)
            {
                // With a vertical total of 1125, the same example gives 148.5 * 1000000 / 1125 /
                // 2200 = 60. If either total is zero, the value stays 0.
                vFreq = detailedTimingDescriptor.PixelClock * 1000000d / verTotal / horTotal;
            }

            // Clearing first makes a repeat call replace both entries instead of adding to the old
            // ones. Both values are rounded to two decimals.
            detailedTimingDescriptor.Frequency.Clear();

            detailedTimingDescriptor.Frequency.Add(Orientation.Horizontal, Math.Round(hFreq, 2));
            detailedTimingDescriptor.Frequency.Add(Orientation.Vertical, Math.Round(vFreq, 2));
        }
    }
}
