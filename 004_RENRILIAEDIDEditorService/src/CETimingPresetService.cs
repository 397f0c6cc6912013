/*
 * Loads CEA short video descriptor presets and YUV 4:2:0 presets from two XML files under a
 * relative Presets folder. It builds one model object per Preset element and keeps only those
 * whose flag for the requested video format is true. All the work happens in the constructor,
 * which fills both lists once; the two properties then hand out those lists. Each Create method
 * turns one element into a model object with a padded display line, and a read or parse failure
 * while loading a file is rethrown as EDIDReadWriteException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
    public class CETimingPresetService
    {
        /// <summary>
        /// Both paths are relative, so File.Exists and XDocument.Load resolve them against the
        /// process's current working directory.
        /// </summary>
        static readonly string PresetFileName = Path.Combine("Presets", "CETimingPresets.xml");
        static readonly string Y420PresetFileName = Path.Combine("Presets", "CETimingY420Presets.xml");
        const string PresetTag = "Preset";
        const string DisplayTextTag = "DisplayText";
        const string MinVerticalFrequencyTag = "MinVerticalFrequency";
        const string ResolutionTag = "Resolution";
        const string HorizontalTag = "Horizontal";
        const string VerticalTag = "Vertical";
        const string FrequencyTag = "Frequency";
        const string IsInterlace = "IsInterlace";
        const string AspectRatioTag = "AspectRatio";
        const string XTag = "X";
        const string YTag = "Y";
        const string VICTag = "VIC";
        const string HDMI13Tag = "HDMI13";
        const string HDMI14Tag = "HDMI14";
        const string HDMI20Tag = "HDMI20";
        const string HDMI21Tag = "HDMI21";
        const string DP11Tag = "DP11";
        const string DP12Tag = "DP12";
        const string DP14Tag = "DP14";
        const string Y420VDBTag = "Y420VDB";

        /// <summary>
        /// Filled only by the constructor; it stays empty when the matching preset file does not
        /// exist.
        /// </summary>
        IList<CEAShortVideoDescriptorPreset> _supportedPresets = new List<CEAShortVideoDescriptorPreset>();
        IList<CEAYUV420Preset> _supportedPresets420 = new List<CEAYUV420Preset>();
        /// <summary>
        /// Reads the general presets first, then the 4:2:0 presets; if the first file fails to
        /// parse, the exception leaves the constructor before the second file is read.
        /// </summary>
        public CETimingPresetService(DetailedVideoFormat videoFormat)
        {
            ReadSupportedPresets(videoFormat);
            ReadSupportedYUV420Presets(videoFormat);
        }
        /// <summary>
        /// Returns the service's own list rather than a copy, so a caller that adds or removes
        /// items changes what every later reader of this property sees.
        /// </summary>
        public IList<CEAShortVideoDescriptorPreset> GetSupportedPresets
        {
            get
            {
                return _supportedPresets;
            }
        }

        /// <summary>
        /// Like GetSupportedPresets, this returns the 4:2:0 list itself, not a copy.
        /// </summary>
        public IList<CEAYUV420Preset> GetSupportedPresets420
        {
            get
            {
                return _supportedPresets420;
            }
        }

        private void ReadSupportedYUV420Presets(DetailedVideoFormat videoFormat)
        {
            // A missing file is not an error here; the list simply stays empty.
            if (!File.Exists(Y420PresetFileName))
                return;

            try
            {
                // Descendants matches Preset elements at any depth, so how they are nested in the
                // file does not matter.
                foreach (XElement preset in XDocument.Load(Y420PresetFileName).Descendants(PresetTag))
                {
                    var presetItem = CreateCETimingY420Preset(preset);
                    if (presetItem != null)
                    {
                        // Only the three HDMI versions are filtered here; for any other format,
                        // such as HDMIv13 or a DisplayPort version, every parsed preset is kept.
                        if (videoFormat == DetailedVideoFormat.HDMIv14 && !presetItem.HDMI14Y420VDB)
                            continue;

                        if (videoFormat == DetailedVideoFormat.HDMIv20 && !presetItem.HDMI20Y420VDB)
                            continue;

                        if (videoFormat == DetailedVideoFormat.HDMIv21 && !presetItem.HDMI21Y420VDB)
                            continue;

                        _supportedPresets420.Add(presetItem);
                    }
                }
            }
            catch (Exception e)
            {
                // Covers a missing element, which makes the .Value access throw
                // NullReferenceException, as well as malformed numbers or booleans; the original
                // exception is kept as the inner exception.
                throw new EDIDReadWriteException("Error getting standard timing presets.", e);
            }
        }

        private void ReadSupportedPresets(DetailedVideoFormat videoFormat)
        {
            if (!File.Exists(PresetFileName))
                return;

            try
            {
                foreach (XElement preset in XDocument.Load(PresetFileName).Descendants(PresetTag))
                {
                    var presetItem = CreateCETimingPreset(preset);
                    if (presetItem != null)
                    {
                        // At most one of these checks matches a given format; formats with no
                        // check here, such as VGA or either DVI variant, keep every preset.
                        if (videoFormat == DetailedVideoFormat.HDMIv13 && !presetItem.HDMI13)
                            continue;

                        if (videoFormat == DetailedVideoFormat.HDMIv14 && !presetItem.HDMI14)
                            continue;

                        if (videoFormat == DetailedVideoFormat.HDMIv20 && !presetItem.HDMI20)
                            continue;

                        if (videoFormat == DetailedVideoFormat.HDMIv21 && !presetItem.HDMI21)
                            continue;

                        if (videoFormat == DetailedVideoFormat.DisplayPortVersion11 && !presetItem.DP11)
                            continue;

                        if (videoFormat == DetailedVideoFormat.DisplayPortVersion12 && !presetItem.DP12)
                            continue;

                        if (videoFormat == DetailedVideoFormat.DisplayPortVersion14 && !presetItem.DP14)
                            continue;

                        _supportedPresets.Add(presetItem);
                    }
                }
            }
            catch (Exception e)
            {
                throw new EDIDReadWriteException("Error getting standard timing presets.", e);
            }
        }

        /// <summary>
        /// Every child element read below must be present, because Element returns null for a
        /// missing one and the following .Value throws.
        /// </summary>
        static CEAShortVideoDescriptorPreset CreateCETimingPreset(XElement preset)
        {
            var displayTiming = preset.Element(DisplayTextTag).Value;
            // The minimum frequency is parsed with the invariant culture, so 59.94 reads the same
            // on any machine; the integers below use the current culture.
            var minVerticalFrequency = double.Parse(preset.Element(MinVerticalFrequencyTag).Value, CultureInfo.InvariantCulture);
            var horizontal = int.Parse(preset.Element(ResolutionTag).Element(HorizontalTag).Value);
            var vertical = int.Parse(preset.Element(ResolutionTag).Element(VerticalTag).Value);
            var frequency = int.Parse(preset.Element(ResolutionTag).Element(FrequencyTag).Value);
            // Convert.ToBoolean on a string accepts only True or False, in any letter case; any
            // other text, including 1 or 0, throws FormatException.
            var isInterlace = Convert.ToBoolean(preset.Element(ResolutionTag).Element(IsInterlace).Value);
            var resolution = new Resolution(horizontal, vertical, frequency, isInterlace);
            var aspectRatioX = preset.Element(AspectRatioTag).Element(XTag).Value;
            var aspectRatioY = preset.Element(AspectRatioTag).Element(YTag).Value;
            var VIC = int.Parse(preset.Element(VICTag).Value);
            var HDMI13Selected = Convert.ToBoolean(preset.Element(HDMI13Tag).Value);
            var HDMI14Selected = Convert.ToBoolean(preset.Element(HDMI14Tag).Value);
            var HDMI20Selected = Convert.ToBoolean(preset.Element(HDMI20Tag).Value);
            var HDMI21Selected = Convert.ToBoolean(preset.Element(HDMI21Tag).Value);
            var DP11Selected = Convert.ToBoolean(preset.Element(DP11Tag).Value);
            var DP12Selected = Convert.ToBoolean(preset.Element(DP12Tag).Value);
            var DP14Selected = Convert.ToBoolean(preset.Element(DP14Tag).Value);
            // Native starts at 0, and CanBeNative is true only for VIC up to 64: VIC 64 gives true
            // and VIC 65 gives false. The aspect ratio is kept as text, so X 16 and Y 9 become
            // 16:9.
            var presetItem = new CEAShortVideoDescriptorPreset
            {
                Native = 0,
                VideoIdentificationCode = VIC,
                Resolution = resolution,
                MinVerticalFrequency = minVerticalFrequency,
                AspectRatio = aspectRatioX + ":" + aspectRatioY,
                CanBeNative = (VIC > 64) ? false : true,
                HDMI13 = HDMI13Selected,
                HDMI14 = HDMI14Selected,
                HDMI20 = HDMI20Selected,
                HDMI21 = HDMI21Selected,
                DP11 = DP11Selected,
                DP12 = DP12Selected,
                DP14 = DP14Selected,
            };
            // The double is compared with the int: minimum 60 and frequency 60 give @60 Hz, while
            // 59.94 and 60 give @59.94/60 Hz.
            var refreshRate = minVerticalFrequency == frequency ? string.Format("@{0} Hz", frequency) : string.Format("@{0}/{1} Hz", minVerticalFrequency, frequency);
            // Fixed-width columns: timing text padded to 20 characters, refresh text to 20, aspect
            // ratio to 15, then the VIC. PadRight never truncates, so longer text pushes the later
            // columns right.
            presetItem.VideoDescription = string.Format("{0}{1}{2}{3}",
                                displayTiming.PadRight(20),
                                refreshRate.PadRight(20),
                                presetItem.AspectRatio.PadRight(15),
                                VIC);
            presetItem.DisplayTiming = displayTiming;
            presetItem.DisplayFrequency = refreshRate;
            return presetItem;
        }

        /// <summary>
        /// Parses like CreateCETimingPreset, but has no DisplayPort, HDMI 1.3 or native fields, and
        /// each version flag comes from a Y420VDB child nested inside that version's HDMI element.
        /// </summary>
        static CEAYUV420Preset CreateCETimingY420Preset(XElement preset)
        {
            var displayTiming = preset.Element(DisplayTextTag).Value;
            var minVerticalFrequency = double.Parse(preset.Element(MinVerticalFrequencyTag).Value, CultureInfo.InvariantCulture);
            var horizontal = int.Parse(preset.Element(ResolutionTag).Element(HorizontalTag).Value);
            var vertical = int.Parse(preset.Element(ResolutionTag).Element(VerticalTag).Value);
            var frequency = int.Parse(preset.Element(ResolutionTag).Element(FrequencyTag).Value);
            var isInterlace = Convert.ToBoolean(preset.Element(ResolutionTag).Element(IsInterlace).Value);
            var resolution = new Resolution(horizontal, vertical, frequency, isInterlace);
            var aspectRatioX = preset.Element(AspectRatioTag).Element(XTag).Value;
            var aspectRatioY = preset.Element(AspectRatioTag).Element(YTag).Value;
            var VIC = int.Parse(preset.Element(VICTag).Value);
            // Reads HDMI14/Y420VDB, HDMI20/Y420VDB and HDMI21/Y420VDB; an HDMI element with no
            // Y420VDB child makes .Value throw.
            var HDMI14Y420VDB = Convert.ToBoolean(preset.Element(HDMI14Tag).Element(Y420VDBTag).Value);
            var HDMI20Y420VDB = Convert.ToBoolean(preset.Element(HDMI20Tag).Element(Y420VDBTag).Value);
            var HDMI21Y420VDB = Convert.ToBoolean(preset.Element(HDMI21Tag).Element(Y420VDBTag).Value);

            var presetItem = new CEAYUV420Preset
            {
                VideoIdentificationCode = VIC,
                Resolution = resolution,
                MinVerticalFrequency = minVerticalFrequency,
                AspectRatio = aspectRatioX + ":" + aspectRatioY,
                HDMI14Y420VDB = HDMI14Y420VDB,
                HDMI20Y420VDB = HDMI20Y420VDB,
                HDMI21Y420VDB = HDMI21Y420VDB
            };
            // Refresh text and description are built exactly as in CreateCETimingPreset, so
            // entries from both lists line up in the same columns.
            var refreshRate = minVerticalFrequency == frequency ? string.Format("@{0} Hz", frequency) : string.Format("@{0}/{1} Hz", minVerticalFrequency, frequency);
            presetItem.VideoDescription = string.Format("{0}{1}{2}{3}",
                                displayTiming.PadRight(20),
                                refreshRate.PadRight(20),
                                presetItem.AspectRatio.PadRight(15),
                                VIC);
            presetItem.DisplayTiming = displayTiming;
            presetItem.DisplayFrequency = refreshRate;

            return presetItem;
        }
    }
}
