/*
 * Builds the base EDID block by running one serializer per section, each writing into the same
 * byte array passed in by the caller. The sections run in order: vendor and product information,
 * display parameters, colour characteristics, established and standard timings, descriptors, and
 * finally byte 126. No copy is made, so the caller's array holds the result once Serialize
 * returns.
 */
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
    public class VESABlockSerializer: IEDIDContentDTOSerializer
    {
        private readonly IEDIDContentDTO _edidContentDTO;
        /// <summary>
        /// Every section serializer receives this same array reference, so their writes accumulate
        /// in one buffer.
        /// </summary>
        private byte[] _serializedData;

        public VESABlockSerializer(IEDIDContentDTO edidContentDTO, byte[] serializedData)
        {
            _edidContentDTO = edidContentDTO;
            _serializedData = serializedData;
        }

        public void Serialize()
        {
            SerializeVendorProductInformation();
            SerializeDisplayParameters();
            SerializeColorCharacteristics();
            SerializeTimings();
            SerializeDescriptors();
            SerializeExtensionBlock();
        }

        private void SerializeVendorProductInformation()
        {
            var vendorProductInformationSerializer = new VendorProductInformationSerializer(_edidContentDTO.VESABlock.VendorProductInformation, _serializedData);
            vendorProductInformationSerializer.Serialize();
        }

        private void SerializeDisplayParameters()
        {
            var displayParametersSerializer = new DisplayParametersSerializer(_edidContentDTO.VESABlock.DisplayParameters, _serializedData);
            displayParametersSerializer.Serialize();
        }

        private void SerializeColorCharacteristics()
        {
            var colorCharacteristicsSerializer = new ColorCharacteristicsSerializer(_edidContentDTO.VESABlock.ColorCharacteristics, _serializedData);
            colorCharacteristicsSerializer.Serialize();
        }

        private void SerializeTimings()
        {
            var timingsSerializer = new TimingsSerializer(_edidContentDTO.VESABlock.EstablishedTimings,
                _edidContentDTO.VESABlock.StandardTimings, _serializedData);
            timingsSerializer.Serialize();
        }

        private void SerializeDescriptors()
        {
            var descriptorSerializer = new DescriptorSerializer(_edidContentDTO.VESABlock.Descriptors, _serializedData);
            descriptorSerializer.Serialize();
        }

        private void SerializeExtensionBlock()
        {
            // The ExtensionBlock value is stored as a single byte at offset 126 through an
            // explicit byte cast.
            _serializedData[126] = (byte)_edidContentDTO.VESABlock.ExtensionBlock;
        }
    }
}
