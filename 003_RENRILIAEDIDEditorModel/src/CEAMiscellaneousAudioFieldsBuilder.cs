/*
 * Copies each library miscellaneous audio fields block into a model block and appends it to the
 * CEA data block list of the DTO supplied at construction, then returns that same DTO. The tag,
 * extended tag and payload length are copied as numbers, and the payload is copied byte by byte,
 * in source order.
 */
namespace RENRILIA.EDIDEditor.Model
{
    using Lanterex.EDIDLib;

    public class CEAMiscellaneousAudioFieldsBuilder : IEDIDContentDTOBuilder
    {
        private readonly Lanterex.EDIDLib.ICEAMiscellaneousAudioFields[] _miscellaneousAudioFields;

        private readonly IEDIDContentDTO _edidContentDTO;

        public CEAMiscellaneousAudioFieldsBuilder(IEDIDContentDTO edidContentDTO, Lanterex.EDIDLib.ICEAMiscellaneousAudioFields[] miscellaneousAudioFields)
        {
            _edidContentDTO = edidContentDTO;
            _miscellaneousAudioFields = miscellaneousAudioFields;
        }

        public IEDIDContentDTO Build()
        {
            // A null source array leaves the DTO unchanged.
            if (_miscellaneousAudioFields == null)
            {
                return _edidContentDTO;
            }

            foreach (var miscellaneousAudioFields in _miscellaneousAudioFields)
            {
                var miscellaneousAudioDataBlock = new CEAMiscellaneousAudioFields();
                miscellaneousAudioDataBlock.BlockTypeTag = (int)miscellaneousAudioFields.CEADataBlockTagCode;
                miscellaneousAudioDataBlock.ExtendedTag = (int)miscellaneousAudioFields.ExtendedTagCode;
                miscellaneousAudioDataBlock.PayloadLength = miscellaneousAudioFields.PayloadLength;
                // Clearing first makes the model payload hold exactly the source bytes, whatever
                // the new block started with.
                miscellaneousAudioDataBlock.Payload.Clear();
                foreach (var payloadByte in miscellaneousAudioFields.Payload)
                {
                    miscellaneousAudioDataBlock.Payload.Add(payloadByte);
                }

                _edidContentDTO.CEABlock.DataBlocks.Add(miscellaneousAudioDataBlock);
            }

            return _edidContentDTO;
        }
    }
}
