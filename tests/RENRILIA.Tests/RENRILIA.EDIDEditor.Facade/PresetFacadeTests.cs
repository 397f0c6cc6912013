/*
 * Checks the timing presets that PresetFacade offers for a video format. It checks their counts
 * and pixel-clock limits, how they are read under a comma-decimal culture, how standard-timing
 * presets are built, and that applying a preset overwrites an existing DTD.
 */
using System.Globalization;
using System.Linq;
using RENRILIA.EDIDEditor.Facade;
using RENRILIA.EDIDEditor.Model;
using Xunit;

namespace RENRILIA.Tests.EDIDEditor.Facade
{
    public class PresetFacadeTests
    {
        [Fact]
        public void Presets_AreThoseUnderTheFormatsPixelClockLimit()
        {
            var dvi = new PresetFacade(DetailedVideoFormat.SingleLinkDVI).Presets;
            var hdmi20 = new PresetFacade(DetailedVideoFormat.HDMIv20).Presets;

            // For single-link DVI the facade offers 13 presets, none of them above a 165 MHz pixel
            // clock.
            Assert.Equal(13, dvi.Count);
            Assert.All(dvi, p => Assert.True(p.DetailedTimingDescriptor.PixelClock <= 165));
            Assert.Equal(16, hdmi20.Count);
            Assert.Contains(hdmi20, p => p.DetailedTimingDescriptor.ActiveTime[Orientation.Horizontal] == 3840 && p.DetailedTimingDescriptor.PixelClock == 594);
            // Expecting exactly { true } checks two things: there is one interlaced DVI preset,
            // and it has 540 active lines.
            Assert.Equal(new[] { true }, dvi.Where(p => p.DetailedTimingDescriptor.IsInterlaced).Select(p => p.DetailedTimingDescriptor.ActiveTime[Orientation.Vertical] == 540));
        }

        [Fact]
        public void Presets_UnderACommaDecimalLocale_ReadTheFractionalPixelClocks()
        {
            var culture = CultureInfo.CurrentCulture;
            // In de-DE the comma is the decimal separator, so a fractional clock such as 25.175
            // shows whether the presets are parsed independently of the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var dvi = new PresetFacade(DetailedVideoFormat.SingleLinkDVI).Presets;

                Assert.Equal(13, dvi.Count);
                Assert.Contains(dvi, p => p.DetailedTimingDescriptor.ActiveTime[Orientation.Horizontal] == 640 && p.DetailedTimingDescriptor.PixelClock == 25.175);
            }
            finally
            {
                // CurrentCulture belongs to the thread, so it is restored even when an assertion
                // fails; otherwise later tests on that thread would run under de-DE.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void StandardTimingPresets_DeriveTheVerticalPixelsFromTheAspectRatio()
        {
            var presets = new PresetFacade(DetailedVideoFormat.HDMIv14).StandardTimingPresets;

            Assert.Equal(19, presets.Count);
            // The vertical size comes from the aspect ratio: 1024 × 3 / 4 = 768 for 4:3.
            Assert.Contains(presets, t => (t.ActivePixels[Orientation.Horizontal], t.ActivePixels[Orientation.Vertical], t.RefreshRate, t.AspectRatio) ==
                (1024, 768, 60, AspectRatioOption.Option4x3));
        }

        [Fact]
        public void UpdateDetailedParameters_CopiesThePresetsTiming()
        {
            var facade = new PresetFacade(DetailedVideoFormat.SingleLinkDVI);
            // This is the base block's 1080p DTD; UpdateDetailedParameters changes it in place, so
            // the assertions read the same object.
            var dtd = new EDIDFileOperations().OpenEDIDBuffer(TestEdid.Base(0)).VESABlock.Descriptors.OfType<IDetailedTimingDescriptor>().Single();
            var preset = facade.Presets.Single(p => p.DetailedTimingDescriptor.ActiveTime[Orientation.Vertical] == 1024);

            facade.UpdateDetailedParameters(dtd, preset);

            Assert.Equal((108.0, 1280, 1024, 408, Polarity.Positive), (dtd.PixelClock, dtd.ActiveTime[Orientation.Horizontal], dtd.ActiveTime[Orientation.Vertical],
                dtd.BlankingTime[Orientation.Horizontal], dtd.Polarity[Orientation.Horizontal]));
            Assert.Equal(60, dtd.Frequency[Orientation.Vertical], 0);
            // A null preset is refused with EDIDReadWriteException.
            Assert.Throws<EDIDReadWriteException>(() => facade.UpdateDetailedParameters(dtd, null));
        }
    }
}
