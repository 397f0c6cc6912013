/*
 * Writes an HDMI video data block: the header through the base class, then each Payload value as
 * one byte, in list order, at the shared offset helper's position.
 */
namespace RENRILIA.EDIDEditor.Service
{
    using System.Collections.Generic;

    using RENRILIA.EDIDEditor.Model;

    internal class CEAHDMIVideoDataBlockSerializer : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
    {
        private readonly ICEAHDMIVideoDataBlock _hdmiVideoDataBlock;
        private readonly byte[] _serializedData;
        private readonly IOffsetHelper _offsetHelper;

        #region Constructor
        public CEAHDMIVideoDataBlockSerializer(ICEAHDMIVideoDataBlock hdmiIVideoDataBlock, byte[] serializedData, IOffsetHelper offsetHelper) : base(serializedData, offsetHelper)
        {
            _hdmiVideoDataBlock = hdmiIVideoDataBlock;
            _serializedData = serializedData;
            _offsetHelper = offsetHelper;
        }
        #endregion

        #region Serialize
        public void Serialize()
        {
            SerializeDataBlockHeader(_hdmiVideoDataBlock);
            WriteBlockData(_hdmiVideoDataBlock.Payload);
        }

        private void WriteBlockData(IList<int> data)
        {
            // Each int is cast to byte, and the offset advances once per value. The block
            // therefore takes exactly as many bytes as Payload has entries, and an empty list
            // writes nothing after the header.
            foreach (var block in data)
            {
                _serializedData[_offsetHelper.CurrentOffset] = (byte)block;
                _offsetHelper.MoveNext();
            }
        }
        #endregion
    }
}
