/*
 * Filters and labels EDID entries by refresh rate, shown as whole numbers. The label is the first
 * rate rounded and printed in invariant culture, and a filter choice matches when any of the
 * entry's rounded rates equals its text. A null entry shows the Fixed_NotApplicable resource
 * string.
 */
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Filters;
using Lanterex.Windows.Resources.Properties;
using System;
using System.Globalization;
using System.Linq;

namespace RENRILIA.EDIDManager.II.VMs.Filters.Strategy
{
    public class RefreshRateStrategy : FilterStrategy
    {
        public override string GetDisplayName(IEDIDVM edid)
        {
            if (edid != null)
            {
                // Math.Round with default midpoint handling turns 59.94 into "60" and 23.976 into
                // "24".
                return Math.Round(((IEDIDRefreshRates)edid).RefreshRates.FirstOrDefault()).ToString(CultureInfo.InvariantCulture);
            }
            return ResourceManagerService.Instance.GetResourceString("Fixed_NotApplicable");
        }

        public override bool CompareColumnItemToEdid(IColumnItem selectedColumnItem, IEDIDVM edid, IColumnItem defaultItem)
        {
            if (edid == null)
            {
                return false;
            }
            // Selecting the default item lets every non-null entry pass.
            if (selectedColumnItem.Equals(defaultItem))
            {
                return true;
            }
            // With several rates, an entry holding 59.94 and 50 matches a selection of "60" or of
            // "50".
            if (((IEDIDRefreshRates)edid).RefreshRates.Count() > 1)
            {
                foreach (double rate in ((IEDIDRefreshRates)edid).RefreshRates)
                {
                    if (Math.Round(rate).ToString(CultureInfo.InvariantCulture).Equals(selectedColumnItem.Value))
                    {
                        return true;
                    }
                }
            }
            else if (Math.Round(((IEDIDRefreshRates)edid).RefreshRates.FirstOrDefault())
                .ToString(CultureInfo.InvariantCulture).Equals(selectedColumnItem.Value))
            {
                return true;
            }
            return false;
        }
    }
}
