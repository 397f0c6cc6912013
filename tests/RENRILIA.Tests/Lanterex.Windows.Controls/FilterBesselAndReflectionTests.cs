/*
 * Checks that a Bessel filter keeps its -3.01 dB point at 1000 Hz, for low and high pass, after
 * its frequency is set again to the value it reports. Also checks that the HasMethod extension
 * finds a method on a double by name.
 */
using Lanterex.Windows.Controls.Extensions;
using Lanterex.Windows.Controls.Graphs.CurveCalculator;
using Xunit;

namespace RENRILIA.Tests.Lanterex.Windows.Controls
{
    public class FilterBesselAndReflectionTests
    {
        [Fact]
        public void BesselKeepsItsCutoffWhenTheCurveSetsItsFrequencyAgain()
        {
            foreach (var type in new[] { eFilterType.LowPassBessel, eFilterType.HighPassBessel })
            {
                var filter = new FilterBessel(1000, type, 4);

                // The curve calculator sets the frequency it reads back before each response.
                filter.Freq = filter.Freq;

                // A cutoff moved by the reassignment would show as a different level at 1000 Hz;
                // precision 1 accepts anything that rounds to -3.0.
                Assert.Equal(-3.01, filter.CalculateComplexFreqResponse(1000).LogMag, 1);
            }
        }

        [Fact]
        public void HasMethodFindsAnOverloadedMethod()
        {
            // double.ToString has several overloads, so this case checks that a name with more
            // than one match still counts as found.
            Assert.True(1.5.HasMethod("ToString"));
            Assert.False(1.5.HasMethod("NoSuchMethod"));
        }
    }
}
