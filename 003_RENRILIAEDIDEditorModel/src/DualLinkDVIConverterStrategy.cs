/*
 * DVI conversion for dual-link targets. It uses the shared DVI pipeline unchanged and supplies
 * only its own default range limits and pixel clock limit.
 */
using System.Collections.Generic;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public class DualLinkDVIConverterStrategy : DVIConverterStrategyBase
    {
        private IMonitorRangeLimits _defaultRangeLimits;

        public DualLinkDVIConverterStrategy(IEDID edid) 
            : base(edid)
        {

        }

        /// <summary>
        /// Built once from two orientation dictionaries and a final value, then cached. The values
        /// match the DisplayPort 1.1 strategy.
        /// </summary>
        protected override IMonitorRangeLimits DefaultRangeLimits
        {
            get
            {
                return _defaultRangeLimits ??
                       (_defaultRangeLimits = CreateDefaultRangeLimits(new Dictionary<Orientation, int>
                                                                 {
                                                                     {Orientation.Horizontal, 100},
                                                                     {Orientation.Vertical, 61}
                                                                 },
                                                               new Dictionary<Orientation, int>
                                                                   {
                                                                       {Orientation.Horizontal, 14},
                                                                       {Orientation.Vertical, 23}
                                                                   },
                                                               300));
            }
        }

        /// <summary>
        /// Queried from the helper for dual-link DVI each time it is read.
        /// </summary>
        protected override float MaxSupportedPixelClock
        {
            get
            {
                return DetailedTimingHelper.GetPixelClockLimit(DetailedVideoFormat.DualLinkDVI);
            }
        }

        /// <summary>
        /// Delegates to the DVI base pipeline, which sets version 1.3 and removes the CEA block.
        /// </summary>
        public override IEDIDContentDTO Convert(IEDIDContentDTO sourceEDID)
        {
            return base.Convert(sourceEDID);
        }
    }
}
