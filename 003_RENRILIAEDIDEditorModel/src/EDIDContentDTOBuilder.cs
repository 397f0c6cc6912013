/*
 * Turns a parsed EDID into a content DTO. The DTO starts from the EDID's binary buffer, then
 * separate builders each fill one part of that same DTO from the same EDID. The VESA, CEA and
 * unsupported extension parts are built only when the EDID has them. Summary information is built
 * every time, and last.
 */
using System.Linq;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model {
    public class EDIDContentDTOBuilder : IEDIDContentDTOBuilder {
        private readonly IEDID _edid;

        public EDIDContentDTOBuilder(IEDID edid) {
            _edid = edid;
        }

        public IEDIDContentDTO Build() {
            // Every sub-builder below receives this one instance and writes into it, so they share
            // state through the DTO instead of returning values.
            IEDIDContentDTO edidContentDTO = new EDIDContentDTO(_edid.EDIDBinBuffer);

            if (_edid.Blocks.EDIDVesaBlock != null) {
                BuildVESABlock(edidContentDTO);
            }

            if (_edid.Blocks.CEA861Blocks.Count() > 0) {
                BuildCEABlocks(edidContentDTO);
            }

            if (_edid.Blocks.UnsupportedExtensionBlocks.Count() > 0) {
                BuildUnsupportedExtensionBlocks(edidContentDTO);
            }

            BuildSummaryInformation(edidContentDTO);

            return edidContentDTO;
        }

        private void BuildVESABlock(IEDIDContentDTO edidContentDTO) {
            var vesaBlockBuilder = new VESABlockBuilder(edidContentDTO, _edid);
            vesaBlockBuilder.Build();
        }

        private void BuildCEABlocks(IEDIDContentDTO edidContentDTO) {
            var ceaBlockBuilder = new CEABlockBuilder(edidContentDTO, _edid);
            ceaBlockBuilder.Build();
        }

        private void BuildUnsupportedExtensionBlocks(IEDIDContentDTO edidContentDTO) {
            var extensionBlockBuilder = new ExtensionBlockBuilder(edidContentDTO, _edid);
            extensionBlockBuilder.Build();
        }

        private void BuildSummaryInformation(IEDIDContentDTO edidContentDTO) {
            var summaryInformationBuilder = new SummaryInformationBuilder(edidContentDTO, _edid);
            summaryInformationBuilder.Build();
        }
    }
}
