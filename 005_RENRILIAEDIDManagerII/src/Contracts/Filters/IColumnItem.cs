/*
 * Column entry pairing a string Value with an EDID Key and a settable CanShow flag.
 */
namespace RENRILIA.EDIDManager.II.Contracts.Filters
{
    public interface IColumnItem
    {
        bool CanShow { get; set; }
        string Value { get; }
        IEDIDVM Key { get; }
    }
}
