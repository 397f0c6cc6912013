/*
 * Creates a default CEA block without any source EDID, for a DTO whose VESA block is already
 * filled in. It sets a fixed tag, revision 3, no basic audio, no YCbCr 4:2:0 and underscan
 * supported. YCbCr 4:4:4 and 4:2:2 mirror the VESA color spaces. Build also bumps the VESA
 * extension count, so calling it twice counts two extensions.
 */
namespace RENRILIA.EDIDEditor.Model
{
    using Lanterex.EDIDLib;
    using System.Linq;

    public class CEABlockDpTemplate : IEDIDContentDTOBuilder
    {
        private const ExtTag CEA_EXTENSION_TAG = (ExtTag)2;

        private readonly IEDIDContentDTO _edidContentDTO;

        public CEABlockDpTemplate(IEDIDContentDTO edidContentDTO)
        {
            _edidContentDTO = edidContentDTO;
        }

        public IEDIDContentDTO Build()
        {
            _edidContentDTO.CEABlock = new CEABlock
            {
                ExtensionTag = CEA_EXTENSION_TAG.ToString(),
                ExtensionTagText = EDIDExtensionBlock.ExtensionTagText(CEA_EXTENSION_TAG)
            };
            _edidContentDTO.CEABlock.CEAHeader.RevisionNumber = 3;
            _edidContentDTO.CEABlock.DisplaySupport.BasicAudio = Supported.No;
            _edidContentDTO.CEABlock.DisplaySupport.YCbCr444 = (IsColorSpacePresent(ColorSpaceValue.YCbCr444) ? Supported.Yes : Supported.No);
            _edidContentDTO.CEABlock.DisplaySupport.YCbCr422 = (IsColorSpacePresent(ColorSpaceValue.YCbCr422) ? Supported.Yes : Supported.No);
            _edidContentDTO.CEABlock.DisplaySupport.YCbCr420 = Supported.No;
            _edidContentDTO.CEABlock.DisplaySupport.UnderScan = Supported.Yes;
            // Raises the base block's extension count to include the block just created.
            _edidContentDTO.VESABlock.ExtensionBlock++;
            return _edidContentDTO;
        }

        private bool IsColorSpacePresent(ColorSpaceValue colorSpaceValue)
        {
            // VESABlock.DisplayParameters must be an IEDIDv14DisplayParameters. Otherwise the cast
            // yields null and the property access throws.
            return (_edidContentDTO.VESABlock.DisplayParameters as IEDIDv14DisplayParameters).ColorSpace.ColorSpaces.Contains(colorSpaceValue);
        }
    }
}
