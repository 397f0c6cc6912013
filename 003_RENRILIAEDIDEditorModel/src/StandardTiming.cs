/*
 * One standard timing entry: active pixels for each orientation, a refresh rate and an aspect
 * ratio, with a ToString that formats the resolution and rate.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public class StandardTiming : IStandardTiming
    {
        /// <summary>
        /// Created on the first ActivePixels access and reused afterwards.
        /// </summary>
        private IDictionary<Orientation, int> _activePixels;


        #region Properties

        public IDictionary<Orientation, int> ActivePixels
        {
            get { return _activePixels ?? (_activePixels = new Dictionary<Orientation, int>()); }
        }

        public int RefreshRate { get; set; }
        public AspectRatioOption AspectRatio { get; set; }

        #endregion

        public override string ToString()
        {
            string refreshRateString = RefreshRate % 1 == 0 ? RefreshRate.ToString() : RefreshRate.ToString("F2");
            return string.Format("{0} x {1} @{2} Hz", ActivePixels[Orientation.Horizontal],
                ActivePixels[Orientation.Vertical], refreshRateString);
        }
    }
}
