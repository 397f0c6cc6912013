/*
 * Fills the DTO's CEA block from the first CEA-861 block of a parsed EDID by running four steps in
 * a fixed order: header, display support, data blocks and detailed timing descriptors. The header
 * step creates a new CEABlock, so it must run first, because the later steps write into that
 * object and their work would be lost if it were replaced afterwards. Display flags, data blocks
 * and timings are handed to CEADisplaySupportBuilder, DataBlockBuilder and
 * DetailedTimingDescriptorBuilder.
 */
namespace RENRILIA.EDIDEditor.Model
{
    using Lanterex.EDIDLib;
    using System.Linq;

    public class CEABlockBuilder : IEDIDContentDTOBuilder
    {
        private readonly IEDIDContentDTO _edidContentDTO;
        private readonly IEDID _edid;

        public CEABlockBuilder(IEDIDContentDTO edidContentDTO, IEDID edid)
        {
            _edid = edid;
            _edidContentDTO = edidContentDTO;
        }

        public IEDIDContentDTO Build()
        {
            BuildHeader();
            BuildDisplaySupport();
            BuildDataBlocks();
            BuildDetailedTimingDescriptors();
            return _edidContentDTO;
        }

        private void BuildHeader()
        {
            // Only the first CEA-861 block is used. Its header is read without a null check, so
            // the EDID must contain at least one such block or this step throws.
            ICEA861ESegments iCEAsegments = _edid.Blocks.CEA861Blocks.FirstOrDefault()?.Segments;
            ExtTag extensionTag = iCEAsegments.CEAHeader.ExtensionTag;
            // Assigning a new CEABlock discards anything a previous build put there.
            _edidContentDTO.CEABlock = new CEABlock
            {
                ExtensionTag = extensionTag.ToString(),
                ExtensionTagText = EDIDExtensionBlock.ExtensionTagText(extensionTag)
            };
            _edidContentDTO.CEABlock.CEAHeader.RevisionNumber = iCEAsegments.CEAHeader.ExtensionRevision;
            _edidContentDTO.CEABlock.CEAHeader.DTDBeginOffset = iCEAsegments.CEAHeader.DTDsStartingOffset;
        }

        private void BuildDisplaySupport()
        {
            if (_edid.Blocks.CEA861Blocks != null)
            {
                ICEA861ESegments iCEAsegments = _edid.Blocks.CEA861Blocks.FirstOrDefault()?.Segments;
                CEADisplaySupportBuilder builder = new CEADisplaySupportBuilder(_edidContentDTO, iCEAsegments);
                builder.Build();
            }
        }

        private void BuildDataBlocks()
        {
            ICEA861ESegments iCEAsegments = _edid.Blocks.CEA861Blocks.FirstOrDefault()?.Segments;
            if (iCEAsegments != null)
            {
                DataBlockBuilder builder = new DataBlockBuilder(_edidContentDTO, iCEAsegments);
                builder.Build();
            }
        }

        private void BuildDetailedTimingDescriptors()
        {
            // Cleared first so the list holds only the timings from this EDID.
            _edidContentDTO.CEABlock.DetailedTimingDescriptors.Clear();
            IEDIDDetailedTimingDescriptor[] eDIDDetailedTimingDescriptors = _edid.Blocks.CEA861Blocks.FirstOrDefault()?.Segments.EDIDDetailedTimingDescriptors;
            // When there is no CEA block, or it has no timings, the list stays empty.
            if (eDIDDetailedTimingDescriptors != null && eDIDDetailedTimingDescriptors.Count() > 0)
            {
                // The timings are tagged as located in the CEA block, with no descriptor address.
                DetailedTimingDescriptorBuilder builder = new DetailedTimingDescriptorBuilder(_edidContentDTO, DTDLocation.CEA, eDIDDetailedTimingDescriptors, DescriptorAddress.None);
                builder.Build();
            }
        }
    }
}
