/*
 * Holds the parsed content of one EDID: the raw bytes it was built from, the VESA block, an
 * optional CEA block, other extension blocks and summary information. VESABlock,
 * SummaryInformation and the extension list are created empty on first read, so they never come
 * back null. CEABlock stays null until something assigns it.
 */
using System.Collections.Generic;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public class EDIDContentDTO : IEDIDContentDTO
    {
        private readonly byte[] _edidInBuffer;
        private IVESABlock _vesaBlock;
        private ICEABlock _ceaBlock;
        private IList<IExtensionBlock> _unsupportedExtensionBlocks;
        private ISummaryInformation _summaryInformation;

        public EDIDContentDTO(byte[] edidInBuffer)
        {
            _edidInBuffer = edidInBuffer;
        }

        public IList<byte> EDIDBuffer
        {
            get
            {
                // Hands out a new copy on each call, so editing the returned list leaves the
                // stored bytes untouched.
                return new List<byte>(_edidInBuffer);
            }
        }

        public IVESABlock VESABlock
        {
            get
            {
                return _vesaBlock ?? (_vesaBlock = new VESABlock());
            }
            set
            {
                _vesaBlock = value;
            }
        }

        public ICEABlock CEABlock
        {
            get
            {
                return _ceaBlock;
            }
            set
            {
                _ceaBlock = value;
            }
        }

        public IList<IExtensionBlock> UnsupportedExtensionBlocks
        {
            get
            {
                return _unsupportedExtensionBlocks ?? (_unsupportedExtensionBlocks = new List<IExtensionBlock>());
            }
        }

        public ISummaryInformation SummaryInformation
        {
            get
            {
                return _summaryInformation ?? (_summaryInformation = new SummaryInformation());
            }
            set
            {
                _summaryInformation = value;
            }
        }
    }
}
