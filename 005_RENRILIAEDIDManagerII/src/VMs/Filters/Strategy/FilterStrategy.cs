/*
 * Base for column filter strategies: each gives an EDID entry a display label and tests it against
 * a selected column item.
 */
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Filters;

namespace RENRILIA.EDIDManager.II.VMs.Filters.Strategy
{
    public abstract class FilterStrategy : IFilterStrategy
    {
        public abstract bool CompareColumnItemToEdid(IColumnItem selectedColumnItem, IEDIDVM edid, IColumnItem defaultItem);
        public abstract string GetDisplayName(IEDIDVM edid);
    }
}
