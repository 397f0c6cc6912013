/*
 * Base extension block contract with a tag string and its display text.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface IExtensionBlock
    {
        #region Properties

        string ExtensionTag { get; set; }
        string ExtensionTagText { get; set; }

        #endregion
    }
}
