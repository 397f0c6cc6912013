/*
 * Records an extension block only by its tag and its tag text, both stored as strings.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class UnsupportedExtensionBlock : IExtensionBlock
    {
        public string ExtensionTag { get; set; }
        public string ExtensionTagText { get; set; }
    }
}
