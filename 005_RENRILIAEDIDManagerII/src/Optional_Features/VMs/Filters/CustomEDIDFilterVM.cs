/*
 * EDID filter that adds an IEDIDScreener on top of the base filter. An EDID passes only if both
 * the base rules and the screener allow it, and the EDID lists the base produces are narrowed by
 * the same screener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Filters;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.Contracts.Validation;
using RENRILIA.EDIDManager.II.VMs.Filters;

namespace RENRILIA.EDIDManager.II.Optional_Features.VMs.Filters
{
    public class CustomEDIDFilterVM : EDIDFilterVM, ICustomEDIDFilterVM
    {
        public IEDIDScreener EdidScreener { get; private set; }

        /// <summary>
        /// The InitializeFilterOptions override is empty, so the base options are set up only
        /// through the explicit base call at the end, after EdidScreener is assigned.
        /// </summary>
        public CustomEDIDFilterVM(IEDIDDataRepositoryVM edidData, IEDIDScreener edidScreener) : base(edidData)
        {
            if (edidScreener == null)
            {
                throw new ArgumentNullException("edidScreener cannot be null.");
            }

            EdidScreener = edidScreener;

            base.InitializeFilterOptions();
        }

        protected override void InitializeFilterOptions()
        {
        }

        public override bool ShouldFilter(IEDIDVM edid)
        {
            if (edid == null)
            {
                return false;
            }
            // The screener always runs, and the non-short-circuit & requires both results to be
            // true.
            var allowThroughScreener = EdidScreener.Allow(edid);
            return base.ShouldFilter(edid) & allowThroughScreener;
        }

        public override bool ShouldFilter(IEDIDOutputVM edidOutput)
        {
            if (edidOutput == null)
            {
                return false;
            }

            // A null EDID content, parameter or EDID passes null along. The call goes directly to
            // the base check, so outputs are judged without EdidScreener.
            return base.ShouldFilter(edidOutput.EDIDContent?.EDIDParameter?.EDID);
        }

        protected override IEnumerable<IEDIDVM> GetAsIEnumerable(IEDIDVM edid)
        {
            return base.GetAsIEnumerable(edid).Where(edidVM => EdidScreener.Allow(edidVM));
        }

        protected override IEnumerable<IEDIDVM> GetAllEDIDs()
        {
            return base.GetAllEDIDs().Where(edidVM => EdidScreener.Allow(edidVM));
        }

        protected override void CleanUp()
        {
            // Base cleanup runs while the screener is still set.
            base.CleanUp();
            EdidScreener = null;
        }
    }
}
