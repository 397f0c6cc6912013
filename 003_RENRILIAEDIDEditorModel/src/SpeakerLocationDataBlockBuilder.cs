/*
 * Converts each speaker-location data block from the EDID library into the model's
 * SpeakerLocationDataBlock, including its list of speaker location descriptors, and appends it to
 * the CEA block of a shared content DTO. A null array leaves the DTO unchanged, and repeated calls
 * append again rather than replace.
 */
using System;
using Lanterex.EDIDLib;
namespace RENRILIA.EDIDEditor.Model
{
    public class SpeakerLocationDataBlockBuilder : IEDIDContentDTOBuilder
    {
        private readonly Lanterex.EDIDLib.ISpeakerLocationDataBlock[] _speakerLocationDataBlock;
        private readonly IEDIDContentDTO _edidContentDTO;

        public SpeakerLocationDataBlockBuilder(IEDIDContentDTO edidContentDTO, Lanterex.EDIDLib.ISpeakerLocationDataBlock[] speakerLocationDataBlock)
        {
            _edidContentDTO = edidContentDTO;
            _speakerLocationDataBlock = speakerLocationDataBlock;
        }

        public IEDIDContentDTO Build()
        {
            if (_speakerLocationDataBlock == null)
            {
                return _edidContentDTO;
            }

            foreach (Lanterex.EDIDLib.ISpeakerLocationDataBlock dataBlock in _speakerLocationDataBlock)
            {
                var speakerLocationDataBlock = new Model.SpeakerLocationDataBlock();
                
                speakerLocationDataBlock.BlockTypeTag = (Int32)dataBlock.CEADataBlockTagCode;
                speakerLocationDataBlock.ExtendedTag = (Int32)dataBlock.ExtendedTagCode;
                speakerLocationDataBlock.PayloadLength = dataBlock.PayloadLength;

                // Descriptors are copied in list order, so the model keeps the source order of
                // channels.
                foreach (Lanterex.EDIDLib.ISpeakerLocationDescriptor sld in dataBlock.ListOfSLD)
                {
                    var speakerLocationDescriptor = new Model.SpeakerLocationDescriptor();

                    speakerLocationDescriptor.ChannelIndex = sld.ChannelIndex;
                    speakerLocationDescriptor.Active = sld.Active;
                    speakerLocationDescriptor.COORD = sld.COORD;
                    speakerLocationDescriptor.SpeakerID = sld.SpeakerID;

                    // Tested on the copied flag: when COORD is false the X, Y and Z fields keep
                    // the new descriptor's defaults instead of the source values.
                    if (speakerLocationDescriptor.COORD)
                    {
                        speakerLocationDescriptor.Coord_X = sld.Coord_X;
                        speakerLocationDescriptor.Coord_Y = sld.Coord_Y;
                        speakerLocationDescriptor.Coord_Z = sld.Coord_Z;
                    }

                    speakerLocationDataBlock.ListOfSLD.Add(speakerLocationDescriptor);
                }
                
                // The outer block is added only after all its descriptors are in, giving one model
                // block per source block.
                _edidContentDTO.CEABlock.DataBlocks.Add(speakerLocationDataBlock);
            }

            return _edidContentDTO;
        }
    }
}
