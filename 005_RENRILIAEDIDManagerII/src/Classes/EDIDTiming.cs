using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Helpers;
using System;

namespace RENRILIA.EDIDManager.II.Classes
{
    /// <summary>
    /// EDID Timing Combo class object contains Refresh Rate and Resolution.
    /// </summary>
    public class EDIDTiming : IEDIDTiming 
    {   
        /// <summary>
        /// String for Timing Combos.
        /// </summary>
        /// <value>
        /// The timings to string.
        /// </value>
        public string TimingsToString { get; private set; }

        #region "Internal Properties"

        internal EDIDMgrResolution Resolution { get; private set; }

        internal EDIDMgrRefreshRate RefreshRate { get; private set; }

        internal IEDIDResolution ResolutionData { get; private set; }

        internal IEDIDRefreshRates RefreshRateData { get; private set; }

        #endregion

        #region "Public Constructors"

        /// <summary>
        /// Initializes a new instance of the <see cref="EDIDTiming"/> class.
        /// </summary>
        /// <param name="resolution">The resolution.</param>
        /// <param name="refreshRate">The refresh rate.</param>
        public EDIDTiming(EDIDMgrResolution resolution, EDIDMgrRefreshRate refreshRate)
        {
            Resolution = resolution;
            RefreshRate = refreshRate;
            InitializeProperties();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EDIDTiming" /> class.
        /// </summary>
        /// <param name="resolutionData">The resolution data.</param>
        /// <param name="refreshRateData">The refresh rate data.</param>
        public EDIDTiming(IEDIDResolution resolutionData, IEDIDRefreshRates refreshRateData)
        {
            ResolutionData = resolutionData;
            RefreshRateData = refreshRateData;

            Resolution = EDIDMgrResolution.NA;
            RefreshRate = EDIDMgrRefreshRate.NA;
            TimingsToString = EdidManagerGlobal.Formatters.Timing(ResolutionData.Resolution, RefreshRateData.RefreshRateToString);
        }

        #endregion

        #region "Private Methods"

        private void InitializeProperties()
        {
            RefreshRateData = EDIDRefreshRate.RefreshRatesDictionary[RefreshRate];
            ResolutionData = EDIDResolution.ResolutionsDictionary[Resolution];
            TimingsToString = EdidManagerGlobal.Formatters.Timing(ResolutionData.Resolution, RefreshRateData.RefreshRateToString);
        }

        #endregion
    }
}
