/*
 * Filters and labels EDID entries by audio format, using the entry's AudioFormatToString text for
 * both. A null entry is labelled with the Fixed_NotApplicable resource string.
 */
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Filters;
using Lanterex.Windows.Resources.Properties;
using System;

namespace RENRILIA.EDIDManager.II.VMs.Filters.Strategy
{
    public class AudioFormatStrategy : FilterStrategy
    {
        public override string GetDisplayName(IEDIDVM edid)
        {
            if (edid != null)
            {
                return ((IEDIDAudioFormat)edid).AudioFormatToString;
            }
            return ResourceManagerService.Instance.GetResourceString("Fixed_NotApplicable");
        }

        public override bool CompareColumnItemToEdid(IColumnItem selectedColumnItem, IEDIDVM edid, IColumnItem defaultItem)
        {
            if (edid == null)
            {
                return false;
            }
            // Choosing the default item passes every non-null entry; otherwise the match is an
            // exact, case-sensitive text comparison with the selected Value.
            if (selectedColumnItem.Equals(defaultItem))
            {
                return true;
            }
            if (((IEDIDAudioFormat)edid).AudioFormatToString.Equals(selectedColumnItem.Value))
            {
                return true;
            }
            return false;
        }
    }
}
