/*
 * Turns each library HDMI vendor-specific data block into a model block and appends it to the CEA
 * data block list of the DTO given at construction. The model block gets header fields, video
 * descriptors, support flags, colour depths and 3D data. Build does the conversion, and small
 * static factory methods wrap each object creation. Two interpreter objects turn raw values into
 * the maximum TMDS clock and the colour-depth strings. The 3D data is handed to a separate
 * builder, which fills the new block's two 3D lists before the block is appended.
 */
namespace RENRILIA.EDIDEditor.Model
{
    using Lanterex.EDIDLib;
    using System.Collections.Generic;

    public class CEAHdmiVsdbBuilder : IEDIDContentDTOBuilder
    {
        private readonly ICEAHdmiVSDB[] _hdmiVSDB;

        private readonly IEDIDContentDTO _edidContentDTO;

        public CEAHdmiVsdbBuilder(IEDIDContentDTO edidContentDTO, ICEAHdmiVSDB[] hdmiVSDB)
        {
            _edidContentDTO = edidContentDTO;
            _hdmiVSDB = hdmiVSDB;
        }

        public IEDIDContentDTO Build()
        {
            // Nothing is added when the source array is null; the same DTO is returned either way.
            if (_hdmiVSDB == null)
            {
                return _edidContentDTO;
            }

            foreach (var vsdb in _hdmiVSDB)
            {
                var block = CreateNewHdmiVendorSpecificDataBlock();
                block.BlockTypeTag = (int)vsdb.CEADataBlockTagCode;
                block.ExtendedTag = (int)vsdb.ExtendedTagCode;
                block.PayloadLength = vsdb.PayloadLength;
                block.CECPhysicalAddress = vsdb.CECPhysicalAddress;
                block.IEEERegID = vsdb.IEEERegID;

                bool isHdmiVideoPresent = vsdb.HdmiVideoPresent == HdmiVideoPresent.Present;
                block.IsHdmiVideoPresent = isHdmiVideoPresent;

                // Video descriptors are copied only when the flag says HDMI video is present and
                // the descriptor list is not null. Otherwise the model list stays as the new block
                // created it.
                if (isHdmiVideoPresent && vsdb.HDMIVideoDescriptors != null)
                {
                    foreach (var vsdbvideodescriptor in vsdb.HDMIVideoDescriptors)
                    {
                        var sd = CreateNewShortVideoDescriptor();
                        sd.MinVerticalFrequency = vsdbvideodescriptor.MinVFrequency;
                        // The interlace argument is fixed to false, so every resolution built from
                        // these descriptors is marked progressive.
                        sd.Resolution = CreateNewResolution(vsdbvideodescriptor.HActive, vsdbvideodescriptor.VActive, vsdbvideodescriptor.VFrequency, false);
                        sd.VideoDescription = vsdbvideodescriptor.Description;
                        sd.VideoIdentificationCode = vsdbvideodescriptor.VIC;
                        block.HDMIVideoDescriptors.Add(sd);
                    }
                }

                int maxtmdsvalue;
                // The interpreter reads the raw data bytes and returns text. When that text does
                // not parse as an integer, the clock is stored as -1 instead of throwing.
                var canparse = int.TryParse(CreateNewMaxTMDSInterpreter(vsdb.DrawData).Interpret(), out maxtmdsvalue);
                block.MaximumTMDSClock = canparse ? maxtmdsvalue : -1;
                // The flags map in two ways. 3D and audio info become Yes for any value other than
                // their single "absent" value. Dual DVI and YCbCr 4:4:4 become Yes only for their
                // single matching value.
                block.Is3DSupported = vsdb.Is3DPresent.Equals(Is3DPresent.Not3DPresent) ? Supported.No : Supported.Yes;
                block.IsAudioInfoSupported = vsdb.SupportedAI.Equals(AI.UnableToIndicate) ? Supported.No : Supported.Yes;
                block.IsDVIDualSupported = vsdb.SupportedDualDVI.Equals(DualDVI.One) ? Supported.Yes : Supported.No;
                block.IsYUV444Supported = vsdb.SupportedDCY444.Equals(DCY444.Y444) ? Supported.Yes : Supported.No;
                // Image size and the 3D multi-present value are plain casts, so the numeric value
                // from the library carries over unchanged.
                block.ImageSize = (RENRILIA.EDIDEditor.Model.ImageSize)vsdb.ImageSize;
                block.MultiPresent3D = (int)vsdb.MultiPresent3D;

                // Each enabled content type flag adds one entry. With all four enabled, the list
                // holds Graphics, Photo, Cinema and Game in that order.
                if (vsdb.CNC0.Equals(CNC0.EnabledGraphics))
                {
                    block.SupportedContentTypes.Add(ContentType.Graphics);
                }

                if (vsdb.CNC1.Equals(CNC1.EnabledPhoto))
                {
                    block.SupportedContentTypes.Add(ContentType.Photo);
                }

                if (vsdb.CNC2.Equals(CNC2.EnabledCinema))
                {
                    block.SupportedContentTypes.Add(ContentType.Cinema);
                }

                if (vsdb.CNC3.Equals(CNC3.EnabledGame))
                {
                    block.SupportedContentTypes.Add(ContentType.Game);
                }

                // The list is cleared and the 8-bit entry is always added first. The 30, 36 and 48
                // bits-per-pixel entries follow in that order when flagged, so support for 30 and
                // 48 gives three entries.
                block.ColorBitDepth.Clear();
                block.ColorBitDepth.Add(CreateNewColorBitInterpreter(Lanterex.EDIDLib.ColorBitDepth.DC8Bits).Interpret());

                if (vsdb.Supported30BitPerPixel == DC30BpP.PixelsSupported30bits)
                {
                    block.ColorBitDepth.Add(CreateNewColorBitInterpreter(Lanterex.EDIDLib.ColorBitDepth.DC30Bits).Interpret());
                }

                if (vsdb.Supported36BitPerPixel == DC36BpP.PixelsSupported36bits)
                {
                    block.ColorBitDepth.Add(CreateNewColorBitInterpreter(Lanterex.EDIDLib.ColorBitDepth.DC36Bits).Interpret());
                }

                if (vsdb.Supported48BitPerPixel == DC48BpP.PixelsSupported48bits)
                {
                    block.ColorBitDepth.Add(CreateNewColorBitInterpreter(Lanterex.EDIDLib.ColorBitDepth.DC48Bits).Interpret());
                }

                if (vsdb.HDMI3DStructure != null)
                {
                    // The 3D builder writes into this block's two lists and its returned DTO is
                    // ignored. The block is appended to the DTO only after that step.
                    CreateHdmi3DStructureBuilder(_edidContentDTO, block.HDMI3DSupportedVideoData, block.HDMI2DVICOrderData, vsdb.HDMI3DStructure).Build();
                }

                _edidContentDTO.CEABlock.DataBlocks.Add(block);
            }

            return _edidContentDTO;
        }
        private static IEDIDContentDTOBuilder CreateHdmi3DStructureBuilder(IEDIDContentDTO edidContentDTO, IList<ICEAHDMI3DSupportedVideo> hdmi3DSupportedVideoData, IList<ICEAHDMI3DSupportedVideo> hdmi2DVICOrderData, ICEAHdmi3DStructure hdmi3DStructure)
        {
            return new CEAHDMI3DStructureBuilder(edidContentDTO, hdmi3DSupportedVideoData, hdmi2DVICOrderData, hdmi3DStructure);
        }

        /// <summary>
        /// Each factory method below returns a new object, so Build never shares a model instance
        /// between source blocks or descriptors.
        /// </summary>
        private static ICEAHDMIVendorSpecificDataBlock CreateNewHdmiVendorSpecificDataBlock()
        {
            return new CEAHDMIVendorSpecificDataBlock();
        }

        private static IShortVideoDescriptor CreateNewShortVideoDescriptor()
        {
            return new CEAShortVideoDescriptor();
        }

        private static Resolution CreateNewResolution(int horizontal, int vertical, double freq, bool isInterlace)
        {
            return new Resolution(horizontal, vertical, freq, isInterlace);
        }

        private static IEDIDContentInterpreter CreateNewMaxTMDSInterpreter(byte[] drawData)
        {
            return new MaxTMDSInterpreter(drawData);
        }

        private static IEDIDContentInterpreter CreateNewColorBitInterpreter(Lanterex.EDIDLib.ColorBitDepth colorBitDepth)
        {
            return new ColorBitDepthInterpreter(colorBitDepth);
        }
    }
}
