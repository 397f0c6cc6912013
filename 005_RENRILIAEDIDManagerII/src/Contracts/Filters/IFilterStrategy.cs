/*
 * Strategy that tests an EDID against a selected and a default column item, and gives the EDID a
 * display name.
 */
namespace RENRILIA.EDIDManager.II.Contracts.Filters
{
    public interface IFilterStrategy
    {
        bool CompareColumnItemToEdid(IColumnItem selectedColumnItem, IEDIDVM edid, IColumnItem defaultItem);
        string GetDisplayName(IEDIDVM edid);
    }
}
