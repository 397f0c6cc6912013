/*
 * Descriptor contract carrying a single data string.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface IDataStringDescriptor : IDescriptor
    {
        #region Properties

        string DataString { get; set; }

        #endregion
    }
}
