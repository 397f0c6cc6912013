/*
 * Loads detailed timing presets from an XML file and turns each Preset element into a timing
 * descriptor, dropping those whose pixel clock exceeds the limit for the requested video format.
 * The relative path resolves against the process's current directory. If no file is there, the
 * result is an empty list, while any failure during loading or parsing is wrapped in
 * EDIDReadWriteException. The filtering overload parses the clock to decide, then hands the
 * element to the building overload, which reads and parses every child value into the descriptor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
	public class PresetReaderService : IPresetReaderService
	{
		#region Private Members

		private static readonly string PresetFileName = Path.Combine("Presets", "DetailedTimingPresets.xml");
        private const string PresetTag = "Preset";
        private const string DisplayTextTag = "DisplayText";
        private const string ActiveTimeTag = "ActiveTime";
        private const string PixelClockTag = "PixelClock";
        private const string BlankingTimeTag = "BlankingTime";
        private const string SyncOffsetTag = "SyncOffset";
        private const string SyncPulseWidthTag = "SyncPulseWidth";
        private const string ImageSizeTag = "ImageSize";
        private const string PolarityTag = "Polarity";
        private const string HorizontalTag = "Horizontal";
        private const string VerticalTag = "Vertical";

        #endregion

        public IList<IDetailedTimingPreset> GetSupportedPresets(DetailedVideoFormat detailedVideoFormat)
		{
			var presetDescriptors = new List<IDetailedTimingPreset>();
            if (File.Exists(PresetFileName))
            {
                try
                {
                    var document = XDocument.Load(PresetFileName);
                    // Descendants finds Preset elements at any depth in document order, which
                    // becomes the order of the returned list.
                    var presets = document.Descendants(PresetTag);
                    foreach (var preset in presets)
                    {
                        var presetDescriptor = CreateDetailedTimingPreset(preset, detailedVideoFormat);
                        if(presetDescriptor != null) presetDescriptors.Add(presetDescriptor);
                    }
                }
                catch (Exception e)
                {
                    // A missing child element makes .Value throw NullReferenceException, and a
                    // malformed number throws FormatException; either aborts the whole load, so
                    // one bad preset yields no presets at all.
                    throw new EDIDReadWriteException("Error getting presets.", e);
                }
            }
            return presetDescriptors;
        }

        private static IDetailedTimingPreset CreateDetailedTimingPreset(XElement preset, DetailedVideoFormat detailedVideoFormat)
        {
            var pixelClock = preset.Element(PixelClockTag).Value;
            // Clones the current culture so that forcing '.' as the decimal separator leaves the
            // thread's culture untouched; '148.5' then parses as 148.5 even where ',' is the usual
            // separator.
            var cultureInfo = (CultureInfo)CultureInfo.CurrentCulture.Clone();
            cultureInfo.NumberFormat.NumberDecimalSeparator = ".";
            var pixelClockValue = float.Parse(pixelClock, cultureInfo);
            // Only a clock strictly greater than the limit is dropped: with a limit of 165, a
            // clock of 165 stays and 165.01 is discarded.
            if (pixelClockValue > DetailedTimingHelper.GetPixelClockLimit(detailedVideoFormat))
            {
                return null;
            }
            return CreateDetailedTimingPreset(preset);
        }

        private static IDetailedTimingPreset CreateDetailedTimingPreset(XElement preset)
        {
            var displayText = preset.Element(DisplayTextTag).Value;
            var pixelClock = preset.Element(PixelClockTag).Value;
            var activeTimeHorizontal = preset.Element(ActiveTimeTag).Element(HorizontalTag).Value;
            var activeTimeVertical = preset.Element(ActiveTimeTag).Element(VerticalTag).Value;
            var blankingTimeHorizontal = preset.Element(BlankingTimeTag).Element(HorizontalTag).Value;
            var blankingTimeVertical = preset.Element(BlankingTimeTag).Element(VerticalTag).Value;
            var syncOffsetHorizontal = preset.Element(SyncOffsetTag).Element(HorizontalTag).Value;
            var syncOffsetVertical = preset.Element(SyncOffsetTag).Element(VerticalTag).Value;
            var syncPulseWidthHorizontal = preset.Element(SyncPulseWidthTag).Element(HorizontalTag).Value;
            var syncPulseWidthVertical = preset.Element(SyncPulseWidthTag).Element(VerticalTag).Value;
            var imageSizeHorizontal = preset.Element(ImageSizeTag).Element(HorizontalTag).Value;
            var imageSizeVertical = preset.Element(ImageSizeTag).Element(VerticalTag).Value;
            var polarityHorizontal = preset.Element(PolarityTag).Element(HorizontalTag).Value;
            var polarityVertical = preset.Element(PolarityTag).Element(VerticalTag).Value;

            var descriptor = new DetailedTimingDescriptor();
            // The clock is parsed again as a double with the invariant culture, so '.' is the
            // separator; the float parsed for the filter is not reused.
            descriptor.PixelClock = double.Parse(pixelClock, CultureInfo.InvariantCulture);
            // int.Parse uses the current culture; plain digit strings such as '1920' parse the
            // same everywhere.
            descriptor.ActiveTime.Add(Orientation.Horizontal, int.Parse(activeTimeHorizontal));
            descriptor.ActiveTime.Add(Orientation.Vertical, int.Parse(activeTimeVertical));
            descriptor.BlankingTime.Add(Orientation.Horizontal, int.Parse(blankingTimeHorizontal));
            descriptor.BlankingTime.Add(Orientation.Vertical, int.Parse(blankingTimeVertical));
            descriptor.SyncOffset.Add(Orientation.Horizontal, int.Parse(syncOffsetHorizontal));
            descriptor.SyncOffset.Add(Orientation.Vertical, int.Parse(syncOffsetVertical));
            descriptor.SyncPulseWidth.Add(Orientation.Horizontal, int.Parse(syncPulseWidthHorizontal));
            descriptor.SyncPulseWidth.Add(Orientation.Vertical, int.Parse(syncPulseWidthVertical));
            descriptor.ImageSize.Add(Orientation.Horizontal, int.Parse(imageSizeHorizontal));
            descriptor.ImageSize.Add(Orientation.Vertical, int.Parse(imageSizeVertical));
            // Enum.Parse here is case-sensitive, so the XML text must match a Polarity member name
            // exactly; an unknown name throws ArgumentException.
            descriptor.Polarity.Add(Orientation.Horizontal, (Polarity)Enum.Parse(typeof(Polarity), polarityHorizontal));
            descriptor.Polarity.Add(Orientation.Vertical, (Polarity)Enum.Parse(typeof(Polarity), polarityVertical));
            // Presets carry no border or stereo data, so borders are fixed at zero and stereo at
            // NoStereo.
            descriptor.Border.Add(Orientation.Horizontal, 0);
            descriptor.Border.Add(Orientation.Vertical, 0);
            // Any lowercase 'i' anywhere in the display text marks the timing as interlaced, e.g.
            // '1920x1080i'.
            descriptor.IsInterlaced = displayText.Contains("i");
            descriptor.StereoMode = StereoMode.NoStereo;
            // Runs last, once every timing field it may read has been set.
            DetailedTimingHelper.AddFrequencyData(descriptor);
            return new DetailedTimingPreset(displayText, descriptor);
        }
    }
}
