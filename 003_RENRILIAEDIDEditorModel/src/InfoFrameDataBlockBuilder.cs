/*
 * Converts each parsed InfoFrame data block into an InfoFrameDataBlock and appends it to the
 * shared DTO's CEA data block list. The copy includes the header length, the SupportedVSIFs value
 * and the short InfoFrame descriptors. Build returns the DTO it received, untouched when the
 * source array is null.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public class InfoFrameDataBlockBuilder : IEDIDContentDTOBuilder
    {
        private readonly Lanterex.EDIDLib.IInfoFrameDataBlock[] _infoFrameDataBlock;
        private readonly IEDIDContentDTO _edidContentDTO;

        public InfoFrameDataBlockBuilder(IEDIDContentDTO edidContentDTO,
            Lanterex.EDIDLib.IInfoFrameDataBlock[] infoFrameDataBlock)
        {
            _edidContentDTO = edidContentDTO;
            _infoFrameDataBlock = infoFrameDataBlock;
        }

        public IEDIDContentDTO Build()
        {
            if (_infoFrameDataBlock == null)
            {
                return _edidContentDTO;
            }

            foreach (var dataBlock in _infoFrameDataBlock)
            {
                var c = new InfoFrameDataBlock();
                c.BlockTypeTag = (int)dataBlock.CEADataBlockTagCode;
                c.ExtendedTag = (int)dataBlock.ExtendedTagCode;
                c.PayloadLength = dataBlock.PayloadLength;
                c.InfoFrameProcessingDescHeaderLength = dataBlock.InfoFrameProcessingDescHeaderLength;
                c.SupportedVSIFs = dataBlock.SupportedVSIFs;
                foreach (var shortInfoFrame in dataBlock.ShortInfoFrameDescriptors)
                {
                    var sIF = new ShortInfoFrameDescriptor();
                    // The cast converts by numeric value, so the VendorSpecific test below depends
                    // on the library's frame type numbers matching InfoFrameType.
                    sIF.FrameType = (InfoFrameType)shortInfoFrame.FrameType;
                    sIF.PayloadLength = shortInfoFrame.PayloadLength;
                    // IEEERegistrationID is copied only for vendor-specific frames; for every
                    // other type it keeps its default.
                    if (sIF.FrameType == InfoFrameType.VendorSpecific)
                    {
                        sIF.IEEERegistrationID = shortInfoFrame.IEEERegistrationID;
                    }
                    // Payload is created only when PayloadLength is above zero; otherwise it is
                    // left unset. When it is created, all source payload bytes are copied without
                    // being cut to PayloadLength.
                    if (sIF.PayloadLength > 0)
                    {
                        sIF.Payload = new List<byte>();
                        sIF.Payload.AddRange(shortInfoFrame.Payload);
                    }
                    c.ShortInfoFrameDescriptors.Add(sIF);
                }

                _edidContentDTO.CEABlock.DataBlocks.Add(c);
            }

            return _edidContentDTO;
        }
    }
}
