/*
 * Holds a validated list of one to three refresh rates, each from 0 to 240, with its display
 * string, which the shared formatter builds once in the constructor. A static lookup keyed by
 * EDIDMgrRefreshRate holds one single-rate instance per member, created when the type is first
 * initialized, and EDIDTiming resolves its refresh rate data through it.
 */
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Extensions;
using RENRILIA.EDIDManager.II.Extensions;
using RENRILIA.EDIDManager.II.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RENRILIA.EDIDManager.II.Classes
{
    /// <summary>
    /// Contains Refresh Rate.
    /// </summary>
    public class EDIDRefreshRate : IEDIDRefreshRates
    {
        #region "Constructor"

        public EDIDRefreshRate(IList<double> refreshRates)
        {
            if (refreshRates == null)
            {
                throw new ArgumentNullException("refreshRates parameter cannot be null.");
            }

            // Only lists of one, two or three rates pass: {24, 60} is accepted, while an empty
            // list or a list of four rates throws.
            if (!refreshRates.Any() || refreshRates.Count() > 3)
            {
                throw new ArgumentOutOfRangeException("refreshRates parameter cannot list size should range between 0 to 4.");
            }

            // Both bounds are inclusive, so 0 and 240 pass and 240.5 throws.
            if (refreshRates.Any(refreshRate => (refreshRate < 0 || refreshRate > 240)))
            {
                throw new ArgumentOutOfRangeException("refreshRate values in refreshRates list parameter should range between 0 to 241.");
            }

            // The caller's list is kept as given, not copied, so later changes to it show in
            // RefreshRates but not in RefreshRateToString.
            RefreshRates = refreshRates;
            // Must follow the assignment above, because the formatter reads RefreshRates.
            RefreshRateToString = GetRefreshRateString();
        }

        #endregion
        #region "Static Methods"

        /// <summary>
        /// Each entry wraps one rate inside the 0 to 240 range, so building the table passes the
        /// constructor checks; NA maps to a rate of 0.
        /// </summary>
        private static INullDictionary<EDIDMgrRefreshRate, IEDIDRefreshRates> GetRefreshRates()
        {
            return new NullDictionary<EDIDMgrRefreshRate, IEDIDRefreshRates>()
            {
                {EDIDMgrRefreshRate.NA, new EDIDRefreshRate(new List<double>(){ 0})},
                {EDIDMgrRefreshRate.Rate24Hz, new EDIDRefreshRate(new List<double>(){ 24})},
                {EDIDMgrRefreshRate.Rate25Hz, new EDIDRefreshRate(new List<double>(){ 25})},
                {EDIDMgrRefreshRate.Rate30Hz, new EDIDRefreshRate(new List<double>(){ 30})},
                {EDIDMgrRefreshRate.Rate48Hz, new EDIDRefreshRate(new List<double>(){ 48})},
                {EDIDMgrRefreshRate.Rate50Hz, new EDIDRefreshRate(new List<double>(){ 50})},
                {EDIDMgrRefreshRate.Rate60Hz, new EDIDRefreshRate(new List<double>(){ 60})},
                {EDIDMgrRefreshRate.Rate100Hz, new EDIDRefreshRate(new List<double>(){ 100})},
                {EDIDMgrRefreshRate.Rate120Hz, new EDIDRefreshRate(new List<double>(){ 120})},
                {EDIDMgrRefreshRate.Rate200Hz, new EDIDRefreshRate(new List<double>(){ 200})},
                {EDIDMgrRefreshRate.Rate240Hz, new EDIDRefreshRate(new List<double>(){ 240})}
            };
        }
        #endregion

        #region "Public Properties"

        public IList<double> RefreshRates { get; private set; }

        public string RefreshRateToString { get; private set; }

        #endregion

        #region "Internal Properties"
        internal static INullDictionary<EDIDMgrRefreshRate, IEDIDRefreshRates> RefreshRatesDictionary { get; private set; } = GetRefreshRates();
        #endregion

        #region "Private Methods"

        private string GetRefreshRateString()
        {
            return EdidManagerGlobal.Formatters.RefreshRate(RefreshRates.ToArray());
        }

        #endregion
    }
}
