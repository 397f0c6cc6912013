/*
 * Converts each video-format-preference data block from the EDID library into the model's
 * VideoFormatPreferenceDataBlock and appends it to the CEA block of a shared content DTO. A null
 * array returns the DTO unchanged.
 */
using System;
using System.Collections.Generic;
using Lanterex.EDIDLib;
namespace RENRILIA.EDIDEditor.Model
{
    public class VideoFormatPreferenceDataBlockBuilder : IEDIDContentDTOBuilder
    {
        private readonly Lanterex.EDIDLib.IVideoFormatPreferenceDataBlock[] _videoFormatPreferenceDataBlock;
        private readonly IEDIDContentDTO _edidContentDTO;

        public VideoFormatPreferenceDataBlockBuilder(IEDIDContentDTO edidContentDTO, Lanterex.EDIDLib.IVideoFormatPreferenceDataBlock[] videoFormatPreferenceDataBlock)
        {
            _edidContentDTO = edidContentDTO;
            _videoFormatPreferenceDataBlock = videoFormatPreferenceDataBlock;
        }

        public IEDIDContentDTO Build()
        {
            if (_videoFormatPreferenceDataBlock == null)
            {
                return _edidContentDTO;
            }

            foreach (Lanterex.EDIDLib.IVideoFormatPreferenceDataBlock dataBlock in _videoFormatPreferenceDataBlock)
            {
                var videoFormatPreferenceDataBlock = new Model.VideoFormatPreferenceDataBlock();

                videoFormatPreferenceDataBlock.BlockTypeTag = (Int32)dataBlock.CEADataBlockTagCode;
                videoFormatPreferenceDataBlock.ExtendedTag = (Int32)dataBlock.ExtendedTagCode;
                videoFormatPreferenceDataBlock.PayloadLength = dataBlock.PayloadLength;
                // The SVR entries are added in their source order onto the new block's list.
                videoFormatPreferenceDataBlock.ListOfSVR.AddRange(dataBlock.ListOfSVR);

                // Blocks are appended, so calling Build twice on the same DTO adds each block
                // twice.
                _edidContentDTO.CEABlock.DataBlocks.Add(videoFormatPreferenceDataBlock);
            }

            return _edidContentDTO;
        }
    }
}
