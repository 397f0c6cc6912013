/*
 * Adds one HDMI vendor-specific data block to the DTO's CEA data block list. Most of its fields
 * are fixed values; the YCbCr 4:4:4 flag and the colour depths come from the DTO's VESA display
 * parameters. The block is created once in the constructor, and each Initialize step in Build sets
 * one group of its fields before the block is appended and the same DTO returned. Only the
 * support-flag step reads the DTO, so its display parameters must be filled before Build runs.
 */
namespace RENRILIA.EDIDEditor.Model
{
    using System.Linq;

    public class CEAVendorSpecificDataBlockDpTemplate : IEDIDContentDTOBuilder
    {
        /// <summary>
        /// This is the single block instance owned by this template; every Build call fills and
        /// appends this same object.
        /// </summary>
        private ICEAHDMIVendorSpecificDataBlock _hdmiVSDBToAdd;
        private readonly IEDIDContentDTO _edidContentDTO;

        public CEAVendorSpecificDataBlockDpTemplate(IEDIDContentDTO edidContentDTO)
        {
            _edidContentDTO = edidContentDTO;
            _hdmiVSDBToAdd = CreateNewHdmiVendorSpecificDataBlock();
        }

        public IEDIDContentDTO Build()
        {
            InitializeDataBlockHeader();
            InitializeIEEERegID();
            InitializePhysicalAddress();
            InitializeSupportFlags();
            InitializeMaxTMDS();
            SerializeHDMIVideoPresent();

            _edidContentDTO.CEABlock.DataBlocks.Add(_hdmiVSDBToAdd);
            return _edidContentDTO;
        }

        /// <summary>
        /// The header values are fixed constants and are not computed from the fields set later.
        /// </summary>
        private void InitializeDataBlockHeader()
        {
            _hdmiVSDBToAdd.BlockTypeTag = 0x3;
            _hdmiVSDBToAdd.ExtendedTag = 0x1;
            _hdmiVSDBToAdd.PayloadLength = 0x8;
        }

        private void InitializeIEEERegID()
        {
            _hdmiVSDBToAdd.IEEERegID = "0x000C03";
        }

        private void InitializePhysicalAddress()
        {
            _hdmiVSDBToAdd.CECPhysicalAddress = "0.0.0.0";
        }

        private void InitializeSupportFlags()
        {
            _hdmiVSDBToAdd.IsDVIDualSupported = Supported.No;
            // The cast uses 'as', so display parameters of any other type give null, and the next
            // line then throws a NullReferenceException.
            var parameters = _edidContentDTO.VESABlock.DisplayParameters as IEDIDv14DisplayParameters;
            _hdmiVSDBToAdd.IsYUV444Supported = (parameters.ColorSpace.ColorSpaces.Contains(ColorSpaceValue.YCbCr444)) ? Supported.Yes : Supported.No;
            // Depths are cumulative: "8" is always present and each higher depth adds all the
            // lower ones, so "12" gives 8, 10 and 12. Any other string leaves only 8.
            _hdmiVSDBToAdd.ColorBitDepth.Add("8");
            switch (parameters.ColorBitDepth)
            {
                case "10":
                    _hdmiVSDBToAdd.ColorBitDepth.Add("10");
                    break;
                case "12":
                    _hdmiVSDBToAdd.ColorBitDepth.Add("10");
                    _hdmiVSDBToAdd.ColorBitDepth.Add("12");
                    break;
                case "16":
                    _hdmiVSDBToAdd.ColorBitDepth.Add("10");
                    _hdmiVSDBToAdd.ColorBitDepth.Add("12");
                    _hdmiVSDBToAdd.ColorBitDepth.Add("16");
                    break;
            }
            _hdmiVSDBToAdd.IsAudioInfoSupported = Supported.Yes;
        }

        private void InitializeMaxTMDS()
        {
            _hdmiVSDBToAdd.MaximumTMDSClock = 340;
        }

        private void SerializeHDMIVideoPresent()
        {
            _hdmiVSDBToAdd.IsHdmiVideoPresent = false;
        }

        /// <summary>
        /// 3D support starts as No, and no Build step changes it.
        /// </summary>
        private static ICEAHDMIVendorSpecificDataBlock CreateNewHdmiVendorSpecificDataBlock()
        {
            return new CEAHDMIVendorSpecificDataBlock { Is3DSupported = Supported.No };
        }
    }
}
