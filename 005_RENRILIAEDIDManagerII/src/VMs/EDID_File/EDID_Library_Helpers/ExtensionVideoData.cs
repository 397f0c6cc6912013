/*
 * Holds one video mode: resolution and refresh-rate text, the rate as a number, and a timing
 * string derived from both. All values are set once in the constructor.
 */
#region

using System;
using System.Globalization;
using RENRILIA.EDIDManager.II.Helpers;
using Lanterex.Windows.Resources.Properties;

#endregion

namespace RENRILIA.EDIDManager.II.VMs.EDID_File.EDID_Library_Helpers
{
    public class ExtensionVideoData
    {

        public int VideoID { get; private set; }

        public string Resolution { get; private set; }

        public string RefreshRate { get; private set; }

        public double DoubleRefreshRate { get; private set; }

        public string Timings { get; private set; }

        public ExtensionVideoData(string resolution, string rate)
        {
            this.Resolution = resolution;
            this.RefreshRate = rate;

            // The localized not-applicable text maps to 0; any other rate is parsed with en-US
            // rules, so "59.94" gives 59.94 under any current culture.
            this.DoubleRefreshRate = !this.RefreshRate.Equals(ResourceManagerService.Instance.GetResourceString("Fixed_NotApplicable")) ? Convert.ToDouble(rate, new CultureInfo("en-US")) : 0;

            this.Timings = EDIDFormats.Timing(this.Resolution, this.RefreshRate);
        }
    }
}
