/*
 * Exposes a readable and writable index of the current tab, which any holder of the service can
 * change.
 */
namespace RENRILIA.EDIDEditor.Main.Interfaces
{
    #region ICurrentTabService

    public interface ICurrentTabService
    {
        int IndexOfCurrentTab
        {
            get;
            set;
        }
    }

    #endregion
}
