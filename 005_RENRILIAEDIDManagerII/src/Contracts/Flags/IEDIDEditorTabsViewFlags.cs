/*
 * Read-only visibility flags for the EDID report tab and the EDID editor tab.
 */
namespace RENRILIA.EDIDManager.II.Contracts.Flags
{
    public interface IEDIDEditorTabsViewFlags
    {
        bool IsEDIDReportVisible { get; }
        bool IsEDIDEditorVisible { get; }
    }
}
