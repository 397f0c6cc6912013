/*
 * Writes a CEA miscellaneous audio fields block: the header through the base class, then the
 * Payload values, one byte each and in order, at the shared offset helper's position.
 */
namespace RENRILIA.EDIDEditor.Service
{
    using System.Collections.Generic;

    using RENRILIA.EDIDEditor.Model;

    public class CEAMiscellaneousAudioFieldsSerializer : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
    {
        private readonly ICEAMiscellaneousAudioFields _miscellaneousAudioFields;
        private readonly byte[] _serializedData;
        private readonly IOffsetHelper _offsetHelper;

        #region Constructor
        public CEAMiscellaneousAudioFieldsSerializer(ICEAMiscellaneousAudioFields miscellaneousAudioFields, byte[] serializedData, IOffsetHelper offsetHelper) : base(serializedData, offsetHelper)
        {
            _miscellaneousAudioFields = miscellaneousAudioFields;
            _serializedData = serializedData;
            _offsetHelper = offsetHelper;
        }
        #endregion

        #region Serialize
        public void Serialize()
        {
            SerializeDataBlockHeader(_miscellaneousAudioFields);
            WriteBlockData(_miscellaneousAudioFields.Payload);
        }

        private void WriteBlockData(IList<int> data)
        {
            // Every int is cast to byte and the offset advances after each one. The length of the
            // payload list therefore sets how many bytes follow the header, and an empty list adds
            // none.
            foreach (var block in data)
            {
                _serializedData[_offsetHelper.CurrentOffset] = (byte)block;
                _offsetHelper.MoveNext();
            }
        }
        #endregion
    }
}
