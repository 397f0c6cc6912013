/*
 * Records each extension block the library lists as unsupported as an UnsupportedExtensionBlock in
 * the DTO, keeping only its tag as a string and the library's descriptive text for that tag.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class ExtensionBlockBuilder : IEDIDContentDTOBuilder
    {
        private readonly IEDIDContentDTO _edidContentDTO;
        private readonly Lanterex.EDIDLib.IEDID _edid;

        public ExtensionBlockBuilder(IEDIDContentDTO edidContentDTO,
            Lanterex.EDIDLib.IEDID edid)
        {
            _edidContentDTO = edidContentDTO;
            _edid = edid;
        }

        public IEDIDContentDTO Build()
        {
            // There is no null guard here, unlike the data block builders, so a null _edid, Blocks
            // or UnsupportedExtensionBlocks throws.
            foreach (var extensionBlock in _edid.Blocks.UnsupportedExtensionBlocks)
            {
                var extBlock = new UnsupportedExtensionBlock();
                // The tag is stored through ToString(), while the text lookup receives the raw tag
                // value.
                extBlock.ExtensionTag = extensionBlock.ExtensionTag.ToString();
                extBlock.ExtensionTagText =
                    Lanterex.EDIDLib.EDIDExtensionBlock.ExtensionTagText(extensionBlock.ExtensionTag);
                _edidContentDTO.UnsupportedExtensionBlocks.Add(extBlock);
            }

            return _edidContentDTO;
        }
    }
}
