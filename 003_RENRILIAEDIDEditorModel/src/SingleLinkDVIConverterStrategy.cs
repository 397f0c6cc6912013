/*
 * Supplies single-link DVI settings to the DVI conversion base. These are default range limits,
 * built once and cached, and the single-link DVI pixel clock limit. Convert passes straight
 * through to the base conversion and adds nothing.
 */
using System;
using System.Collections.Generic;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public class SingleLinkDVIConverterStrategy : DVIConverterStrategyBase
    {
        #region Private Members

        private IMonitorRangeLimits _defaultRangeLimits;

        #endregion

        #region Constructor

        public SingleLinkDVIConverterStrategy(IEDID edid)
            : base(edid)
        {
        }

        #endregion

        #region Protected Properties

        protected override IMonitorRangeLimits DefaultRangeLimits
        {
            get
            {
                // Created on the first read through CreateDefaultRangeLimits; later reads return
                // the same instance.
                return _defaultRangeLimits ?? (_defaultRangeLimits =
                           CreateDefaultRangeLimits(new Dictionary<Orientation, int>
                               {
                                   { Orientation.Horizontal, 76 }, { Orientation.Vertical, 61 },
                               },
                               new Dictionary<Orientation, int>
                               {
                                   { Orientation.Horizontal, 0XE }, { Orientation.Vertical, 0X17 },
                               },
                               170));
            }
        }

        protected override float MaxSupportedPixelClock
        {
            get { return DetailedTimingHelper.GetPixelClockLimit(DetailedVideoFormat.SingleLinkDVI); }
        }

        #endregion

        #region Public Methods

        public override IEDIDContentDTO Convert(IEDIDContentDTO sourceEDID)
        {
            return base.Convert(sourceEDID);
        }

        #endregion
    }
}
