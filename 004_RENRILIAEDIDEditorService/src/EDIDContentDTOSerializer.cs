/*
 * Turns an edited EDID model back into raw bytes and loads them into the shared IEDID. Serialize
 * copies the model's existing buffer into a fresh array, lets the VESA and CEA block serializers
 * overwrite their parts in place, and only then passes the bytes to the IEDID and recomputes the
 * checksum.
 */
using System;
using System.Linq;
using Lanterex.EDIDLib;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
    public class EDIDContentDTOSerializer : IEDIDContentDTOSerializer
    {
        private readonly IEDIDContentDTO _edidContentDTO;
        private readonly IEDID _edid;

        public EDIDContentDTOSerializer(IEDIDContentDTO edidContentDTO, IEDID edid)
        {
            _edidContentDTO = edidContentDTO;
            _edid = edid;
        }

        public void Serialize()
        {
            // 256 bytes when a CEA block exists, otherwise 128.
            Int32 requiredBufferSize = _edidContentDTO.CEABlock != null ? 256 : 128;
            Byte[] serializedData = new Byte[requiredBufferSize];
            // Copies the smaller of the two sizes: a 384-byte buffer is cut to 256 bytes, and a
            // shorter buffer leaves zeros at the end.
            var length = requiredBufferSize <= _edidContentDTO.EDIDBuffer.Count ? requiredBufferSize : _edidContentDTO.EDIDBuffer.Count;
            Array.Copy(_edidContentDTO.EDIDBuffer.ToArray(), serializedData, length);

            if (_edidContentDTO.VESABlock != null)
            {
                SerializeVESABlock(serializedData);
            }

            if (_edidContentDTO.CEABlock != null)
            {
                SerializeCEABlock(serializedData);
            }

            _edid.CreateEDID(serializedData);
            // Runs after CreateEDID so the checksum covers the final bytes.
            _edid.RecomputeChecksum();
        }

        private void SerializeVESABlock(byte[] serializedData)
        {
            var vesaBlockSerializer = new VESABlockSerializer(_edidContentDTO, serializedData);
            vesaBlockSerializer.Serialize();
        }

        private void SerializeCEABlock(byte[] serializedData)
        {
            var ceaBlockSerializer = new CEABlockSerializer(_edidContentDTO, serializedData);
            ceaBlockSerializer.Serialize();
        }
    }
}
