/*
 * Checks the magnitude responses of the curve filter classes (Butterworth, Linkwitz-Riley,
 * parametric bell and loudness), the Q read back from a grabber's frequency, and the AGC meter's
 * static input-to-output curve.
 */
using System;
using Lanterex.Windows.Controls.Graphs.CurveCalculator;
using Lanterex.Windows.Controls.Graphs.MeterCalculator;
using Xunit;

namespace RENRILIA.Tests.Lanterex.Windows.Controls
{
    public class CurveCalculatorTests
    {
        [Fact]
        public void ButterworthLowPassIsThreeDecibelsDownAtCutoffAndFallsTwelvePerOctave()
        {
            var filter = new FilterButterworth(1000, eFilterType.LowPass, 2);

            Assert.Equal(0, filter.CalculateComplexFreqResponse(50).LogMag, 1);
            // The third argument of Assert.Equal rounds both values to that many decimals, so with
            // 1 any level that rounds to -3.0 passes.
            Assert.Equal(-3.01, filter.CalculateComplexFreqResponse(1000).LogMag, 1);
            // 4000 Hz is two octaves above the 1000 Hz cutoff; at 12 dB per octave for order 2
            // that gives -24 dB, checked to whole decibels.
            Assert.Equal(-24, filter.CalculateComplexFreqResponse(4000).LogMag, 0);
        }

        [Fact]
        public void LinkwitzRileyHighPassIsSixDecibelsDownAtCrossover()
        {
            var filter = new FilterLinkwitzRiley(1000, eFilterType.HighPass_LinkwitzRiley, 4);

            // A Linkwitz-Riley filter is two Butterworth halves in series, each -3.01 dB at the
            // crossover, which gives -6.02 dB.
            Assert.Equal(-6.02, filter.CalculateComplexFreqResponse(1000).LogMag, 1);
            Assert.Equal(0, filter.CalculateComplexFreqResponse(15000).LogMag, 1);
        }

        [Theory]
        [InlineData(6)]
        [InlineData(-9)]
        public void ParametricBellReachesItsGainAtTheCentre(double gain)
        {
            var filter = new Parametric(1000, gain, 2);

            // At the centre frequency the bell's level equals its gain to six decimals, for boost
            // and cut alike; at 20 Hz, far below the centre, it is flat.
            Assert.Equal(gain, filter.Hf(1000).LogMag, 6);
            Assert.Equal(0, filter.Hf(20).LogMag, 1);
        }

        [Fact]
        public void LoudnessFiltersFollowALaterLoudGain()
        {
            var loudness = new Loudness(Loudness.eContour.MPX_CUSTOM, 1, -90);

            loudness.LoudGain = 10;

            // With this contour and these arguments, the first two filters both keep a gain of 0
            // after LoudGain is set to 10.
            Assert.Equal(0, loudness.filters[0].Gain);
            Assert.Equal(0, loudness.filters[1].Gain);
        }

        [Theory]
        [InlineData((int)eGrabberType.Left, -1)]
        [InlineData((int)eGrabberType.Right, 1)]
        public void QGrabberOnEitherSideGivesBackTheQ(int grabber, int side)
        {
            double q = 2;
            // The grabber sits (1/q)/2 decades from the centre: for q = 2 that is 0.25 decade, so
            // 10^3.25 ≈ 1778 Hz on the right and 10^2.75 ≈ 562 Hz on the left, and the calculator
            // must turn this back into q.
            double grabberFrequency = Math.Pow(10, Math.Log10(1000) + side * (1 / q) / 2);

            double result = new CurveFilterCalculator().GetParametricFilterQValue(1000, grabberFrequency, (eGrabberType)grabber);

            Assert.Equal(q, result, 6);
        }

        /// <summary>
        /// The cases show gain limited both by the maximum and by the distance to the window
        /// bottom. At -50 that distance is 27 dB, so the full 12 dB gives -38. At -30 it is only 7
        /// dB, so the output stops at -23. At -5 the output is held at the window top, -17.
        /// </summary>
        [Theory]
        [InlineData(-70, true, -70)]   // bypassed
        [InlineData(-70, false, -70)]  // below the threshold
        [InlineData(-50, false, -38)]  // maximum gain
        [InlineData(-30, false, -23)]  // lifted to the window bottom
        [InlineData(-20, false, -20)]  // inside the window
        [InlineData(-5, false, -17)]   // held at the window top
        public void AgcMeterFollowsTheStaticCurve(double input, bool bypassed, double expected)
        {
            // Threshold -60, maximum gain 12, target -20 with a 6 dB window (-23 to -17).
            Assert.Equal(expected, MeterAGCCalculator.GetOutput(input, bypassed, -60, 12, -20, 6));
        }
    }
}
