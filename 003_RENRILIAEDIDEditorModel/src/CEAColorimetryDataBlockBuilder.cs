/*
 * Turns each library colorimetry data block into one editor CEAColorimetryDataBlock and appends
 * it, in array order, to the DTO's existing CEA data blocks.
 */
namespace RENRILIA.EDIDEditor.Model
{
    using Lanterex.EDIDLib;

    public class CEAColorimetryDataBlockBuilder : IEDIDContentDTOBuilder
    {
        private readonly IEDIDContentDTO _edidContentDTO;
        private readonly Lanterex.EDIDLib.ICEAColorimetryDataBlock[] _colorimetryDataBlock;

        public CEAColorimetryDataBlockBuilder(IEDIDContentDTO edidContentDTO, Lanterex.EDIDLib.ICEAColorimetryDataBlock[] colorimetryDataBlock)
        {
            _edidContentDTO = edidContentDTO;
            _colorimetryDataBlock = colorimetryDataBlock;
        }

        public IEDIDContentDTO Build()
        {
            // A null array leaves the DTO unchanged.
            if (_colorimetryDataBlock == null)
            {
                return _edidContentDTO;
            }
            foreach (Lanterex.EDIDLib.ICEAColorimetryDataBlock colorimetryDataBlock in _colorimetryDataBlock)
            {
                // Unlike the audio builder, this copies the payload length from the source rather
                // than computing it, and it hands the source block to the constructor.
                CEAColorimetryDataBlock item = new CEAColorimetryDataBlock(colorimetryDataBlock)
                {
                    BlockTypeTag = (int)colorimetryDataBlock.CEADataBlockTagCode,
                    ExtendedTag = (int)colorimetryDataBlock.ExtendedTagCode,
                    PayloadLength = colorimetryDataBlock.PayloadLength
                };
                // CEABlock must already exist on the DTO.
                _edidContentDTO.CEABlock.DataBlocks.Add(item);
            }
            return _edidContentDTO;
        }
    }
}
