/*
 * View flag that controls whether the add-to-library button is shown.
 */
namespace RENRILIA.EDIDManager.II.Contracts.Flags
{
    public interface IEDIDAvailableLibraryViewFlags
    {

        bool ShowAddToEDIDLibraryButton { get; set; }
    }
}
