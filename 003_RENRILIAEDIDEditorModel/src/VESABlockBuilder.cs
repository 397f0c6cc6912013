/*
 * Fills the VESA part of a shared EDID content object from a parsed EDID by running one
 * sub-builder per section in a fixed order: vendor and product data, display parameters, colour
 * characteristics, timings, descriptors, then extension flag and checksum. Every sub-builder
 * writes into the same content object that Build returns, so results from earlier steps remain in
 * it.
 */
namespace RENRILIA.EDIDEditor.Model
{
    using Lanterex.EDIDLib;

    public class VESABlockBuilder : IEDIDContentDTOBuilder
    {
        private readonly IEDIDContentDTO _edidContentDTO;
        private readonly IEDID _edid;

        public VESABlockBuilder(IEDIDContentDTO edidContentDTO, IEDID edid)
        {
            _edidContentDTO = edidContentDTO;
            _edid = edid;
        }

        public IEDIDContentDTO Build()
        {
            BuildVendorProductInformation();
            BuildDisplayParameters();
            BuildColorCharacteristics();
            BuildTimings();
            BuildDescriptors();
            BuildExtensionBlock();
            return _edidContentDTO;
        }

        private void BuildVendorProductInformation()
        {
            var vendorProductInformationBuilder = new VendorProductInformationBuilder(_edidContentDTO, _edid.Blocks.EDIDVesaBlock.Segments.EDIDVendorProductID, _edid.Blocks.EDIDVesaBlock.Segments.EDIDStructureVersion);
            vendorProductInformationBuilder.Build();
        }

        /// <summary>
        /// Analog features being present selects the VGA builder regardless of video format;
        /// otherwise a DisplayPort EDID with structure version 1.4 gets the v1.4 builder, and
        /// everything else, such as DisplayPort 1.3 or a non-DisplayPort digital EDID, uses the
        /// plain builder.
        /// </summary>
        private void BuildDisplayParameters()
        {
            IEDIDContentDTOBuilder displayParametersBuilder;
            if (_edid.Blocks.EDIDVesaBlock.Segments.EDIDDisplayAnalogFeatures != null)
            {
                displayParametersBuilder = new VGADisplayParametersBuilder(_edidContentDTO, _edid.Blocks.EDIDVesaBlock.Segments);
            }
            else
            {
                displayParametersBuilder = (_edid.SummaryInfo.VideoFormat == eSummaryVideoFormat.DisplayPort)
                                           && IsEDIDv14(_edid.Blocks.EDIDVesaBlock.Segments.EDIDStructureVersion)
                                               ? new EDIDv14DisplayParametersBuilder(_edidContentDTO, _edid.Blocks.EDIDVesaBlock.Segments)
                                               : new DisplayParametersBuilder(_edidContentDTO, _edid.Blocks.EDIDVesaBlock.Segments);
            }

            displayParametersBuilder.Build();
        }

        private void BuildColorCharacteristics()
        {
            var colorCharacteristicsBuilder = new ColorCharacteristicsBuilder(_edidContentDTO, _edid.Blocks.EDIDVesaBlock.Segments);
            colorCharacteristicsBuilder.Build();
        }

        private void BuildTimings()
        {
            var timingBuilder = new TimingsBuilder(_edidContentDTO, _edid.Blocks.EDIDVesaBlock.Segments.EDIDEstablishedTimings, _edid.Blocks.EDIDVesaBlock.Segments.EDIDStandardTimings);
            timingBuilder.Build();
        }

        private void BuildDescriptors()
        {
            // Removes descriptors left from an earlier run before the descriptor builder adds its
            // own, so rerunning Build on the same content object does not keep stale entries.
            _edidContentDTO.VESABlock.Descriptors.Clear();
            var descriptorBuilder = new DescriptorBuilder(_edidContentDTO, _edid);
            descriptorBuilder.Build();
        }

        private void BuildExtensionBlock()
        {
            // The extension flag and checksum are copied as read from the EDID, not recomputed
            // here.
            _edidContentDTO.VESABlock.ExtensionBlock = _edid.Blocks.EDIDVesaBlock.Segments.EDIDExtensionFlag.ExtensionFlag;
            _edidContentDTO.VESABlock.Checksum = _edid.Blocks.EDIDVesaBlock.Segments.EDIDExtensionFlag.ChecksumValue;
        }

        /// <summary>
        /// True only for version 1 with revision 4 exactly; version 1 revision 3, or version 2
        /// revision 4, gives false.
        /// </summary>
        private static bool IsEDIDv14(IEDIDStructureVersion edidStructureVersion)
        {
            return (edidStructureVersion.VersionNumber == 1) && (edidStructureVersion.RevisionNumber == 4);
        }
    }
}
