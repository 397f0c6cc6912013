/*
 * Loads standard-timing presets from an XML file and turns each Preset element into an
 * IStandardTiming. The vertical pixel count is derived from the horizontal count and the aspect
 * ratio. The file is read again on every access to GetSupportedPresets. A missing file yields an
 * empty list, and any read or parse error is rethrown as EDIDReadWriteException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
    public class StandardTimingPresetService : IStandardTimingPresetService
    {
        /// <summary>
        /// The path is relative, so File.Exists and XDocument.Load resolve it against the process's
        /// current working directory.
        /// </summary>
        private static readonly string PresetFileName = Path.Combine("Presets", "StandardTimimgPresets.xml");
        private const string PresetTag = "Preset";
        private const string DisplayTextTag = "DisplayText";
        private const string HorizontalActivePixelsTag = "HorizontalActivePixels";
        private const string AspectRatioTag = "AspectRatio";
        private const string AspectRatioXTag = "X";
        private const string AspectRatioYTag = "Y";
        private const string RefreshRateTag = "RefreshRate";

        /// <summary>
        /// This property has no cache: each read reopens and reparses the XML file.
        /// </summary>
        public IList<IStandardTiming> GetSupportedPresets => ReadSupportedPresets();

        private static IList<IStandardTiming> ReadSupportedPresets()
        {
            var result = new List<IStandardTiming>();

            // A missing preset file is not an error; callers get an empty list.
            if (!File.Exists(PresetFileName))
            {
                return result;
            }

            try
            {
                var doc = XDocument.Load(PresetFileName);
                foreach (XElement preset in doc.Descendants(PresetTag))
                {
                    var timing = CreateDetailedTimingPreset(preset);
                    if (timing != null)
                    {
                        result.Add(timing);
                    }
                }
            }
            catch (System.Exception e)
            {
                // Every failure is wrapped here with the original as inner exception, including
                // int.Parse failures and absent child elements from CreateDetailedTimingPreset.
                throw new EDIDReadWriteException("Error getting standard timing presets.", e);
            }

            return result;
        }

        private static IStandardTiming CreateDetailedTimingPreset(XElement preset)
        {
            // If a child element is absent, Element returns null and .Value throws; non-numeric
            // text makes int.Parse throw. The caller wraps both.
            int hAddr = int.Parse(preset.Element(HorizontalActivePixelsTag).Value);

            int numerator = int.Parse(preset.Element(AspectRatioTag).Element(AspectRatioXTag).Value);
            int denominator = int.Parse(preset.Element(AspectRatioTag).Element(AspectRatioYTag).Value);

            int refreshRate = int.Parse(preset.Element(RefreshRateTag).Value);

            var vAddr = 0;
            // A zero X ratio leaves the vertical size at 0 instead of dividing by zero.
            if (numerator != 0)
            {
                // Integer division truncates. For example, 1280 at 16:9 gives 1280*9/16 = 720, and
                // 1366 at 16:9 gives 12294/16 = 768 with the fraction dropped.
                vAddr = hAddr*denominator/numerator;
            }

            return new StandardTiming{
                RefreshRate = refreshRate, 
                AspectRatio = StandardTimingHelper.GetAspectRatioOption(numerator, denominator), 
                ActivePixels = {{Orientation.Horizontal, hAddr}, {Orientation.Vertical, vAddr}}};
        }
    }
}
