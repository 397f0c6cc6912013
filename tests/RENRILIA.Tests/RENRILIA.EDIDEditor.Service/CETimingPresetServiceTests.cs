/*
 * Checks that a CETimingPresetService built for a given detailed video format exposes the expected
 * number of presets and 4:2:0 presets. It also checks that the fractional frequency 59.94 on code
 * 16 is read correctly even when the current culture uses a decimal comma.
 */
using System.Globalization;
using System.Linq;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.EDIDEditor.Service;
using Xunit;

namespace RENRILIA.Tests.EDIDEditor.Service
{
    public class CETimingPresetServiceTests
    {
        /// <summary>
        /// Each row gives a format, its expected preset count and its expected 4:2:0 preset count;
        /// null skips the 4:2:0 check for that format.
        /// </summary>
        [Theory]
        [InlineData(DetailedVideoFormat.HDMIv13, 14, null)]
        [InlineData(DetailedVideoFormat.HDMIv14, 20, 0)]
        [InlineData(DetailedVideoFormat.HDMIv20, 24, 6)]
        [InlineData(DetailedVideoFormat.DisplayPortVersion11, 20, null)]
        public void GetSupportedPresets_KeepThoseTheFormatCarries(DetailedVideoFormat format, int presets, int? presets420)
        {
            var service = new CETimingPresetService(format);

            Assert.Equal(presets, service.GetSupportedPresets.Count);
            if (presets420 != null)
                Assert.Equal(presets420, service.GetSupportedPresets420.Count);
            // Every listed format must carry code 16, 1920 wide, with a minimum vertical frequency
            // of exactly 59.94, so a parse that lost the fraction would fail here.
            Assert.Contains(service.GetSupportedPresets, p => p.VideoIdentificationCode == 16 && p.Resolution.Horizontal == 1920 && p.MinVerticalFrequency == 59.94);
        }

        [Fact]
        public void GetSupportedPresets_UnderACommaDecimalLocale_ReadTheFractionalFrequencies()
        {
            var culture = CultureInfo.CurrentCulture;
            // The culture is swapped for the whole thread and restored in finally, so later tests
            // on that thread keep the original culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var service = new CETimingPresetService(DetailedVideoFormat.HDMIv20);

                Assert.Contains(service.GetSupportedPresets, p => p.VideoIdentificationCode == 16 && p.MinVerticalFrequency == 59.94);
                Assert.Contains(service.GetSupportedPresets420, p => p.MinVerticalFrequency == 59.94);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
