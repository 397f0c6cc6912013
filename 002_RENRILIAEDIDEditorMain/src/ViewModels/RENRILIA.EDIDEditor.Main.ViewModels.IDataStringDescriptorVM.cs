/*
 * A descriptor view model whose content is a single data string.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    #region IDataStringDescriptorVM

    public interface IDataStringDescriptorVM : IDescriptorVM
    {
        string DataString { get; }
    }

    #endregion
}
