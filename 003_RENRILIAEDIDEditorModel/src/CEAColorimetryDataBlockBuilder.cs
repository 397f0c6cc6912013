namespace RENRILIA.EDIDEditor.Model
{
    using Lanterex.EDIDLib;

    public class CEAColorimetryDataBlockBuilder : IEDIDContentDTOBuilder
    {
        private readonly IEDIDContentDTO _edidContentDTO;
        private readonly ICEAColorimetryDataBlock[] _colorimetryDataBlock;

        public CEAColorimetryDataBlockBuilder(IEDIDContentDTO edidContentDTO, ICEAColorimetryDataBlock[] colorimetryDataBlock)
        {
            _edidContentDTO = edidContentDTO;
            _colorimetryDataBlock = colorimetryDataBlock;
        }

        public IEDIDContentDTO Build()
        {
            if (_colorimetryDataBlock == null)
            {
                return _edidContentDTO;
            }
            foreach (ICEAColorimetryDataBlock colorimetryDataBlock in _colorimetryDataBlock)
            {
                CEAColorimetryDataBlock item = new CEAColorimetryDataBlock(colorimetryDataBlock)
                {
                    BlockTypeTag = (int)colorimetryDataBlock.CEADataBlockTagCode,
                    ExtendedTag = (int)colorimetryDataBlock.ExtendedTagCode,
                    PayloadLength = colorimetryDataBlock.PayloadLength
                };
                _edidContentDTO.CEABlock.DataBlocks.Add(item);
            }
            return _edidContentDTO;
        }
    }
}
