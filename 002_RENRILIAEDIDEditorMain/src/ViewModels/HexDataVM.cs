/*
 * Renders a slice of raw bytes as hex report lines of 16 bytes each, followed by a blank spacer
 * row. BitConverter produces the hex text, and its dashes are replaced by spaces. A slice that
 * fails validation yields no rows at all, not even the spacer.
 */
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Main.Interfaces;
using RENRILIA.Infrastructure.ViewModels;
using System;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    internal class HexDataVM : ViewModel, IHexDataVM
    {
        #region Constants

        private const int NumberOfBytePerLine = 16;

        #endregion //Constants

        #region Private Members

        private readonly IList<byte> _hexData;
        private readonly int _startOffset;
        /// <summary>
        /// The end offset is exclusive: the last byte shown is at index endOffset - 1.
        /// </summary>
        private readonly int _endOffset;

        #endregion //Private Members

        #region Constructor

        public HexDataVM(IList<byte> hexData, int startOffset, int endOffset)
        {
            _hexData = hexData;
            _startOffset = startOffset;
            _endOffset = endOffset;
        }

        #endregion //Constructor

        #region IHexDataVM Members

        public IList<byte> HexData
        {
            get { return _hexData; }
        }

        #endregion //IHexDataVM Members

        #region Public Methods

        public IList<IReportRowVM> GenerateReportRowContent()
        {
            var hexDataRow = new List<IReportRowVM>();
            if (!IsHexDataValid())
            {
                return hexDataRow;
            }

            var hexDataArray = new List<byte>();
            // Integer division counts only full lines. Offsets 0 to 128 give 8 lines, while 0 to
            // 40 give 2 lines and the last 8 bytes of the range are not shown.
            int numberOfLines = (_endOffset - _startOffset) / NumberOfBytePerLine;
            for (int lineNo = 0; lineNo < numberOfLines; lineNo++)
            {
                hexDataArray.Clear();
                for (int byteNo = 0; byteNo < NumberOfBytePerLine; byteNo++)
                {
                    int byteToAdd = lineNo * NumberOfBytePerLine + byteNo + _startOffset;
                    hexDataArray.Add(_hexData[byteToAdd]);
                }

                byte[] dataToDisplay = hexDataArray.ToArray();
                // For example, bytes 0x00 and 0xFF become "00-FF" and then "00 FF".
                string stringDisplay = BitConverter.ToString(dataToDisplay).Replace("-", " ");
                hexDataRow.Add(new RowWith1ColumnNoIndentVM(stringDisplay));
            }
            hexDataRow.Add(new TitleIndentedVM(string.Empty));
            return hexDataRow;
        }

        #endregion //Public Methods

        #region Private Methods

        /// <summary>
        /// Rejects null or empty data, a reversed range, an end past the data and a negative start.
        /// Equal offsets pass and produce only the spacer row.
        /// </summary>
        private bool IsHexDataValid()
        {
            if (_hexData == null || _hexData.Count == 0)
            {
                return false;
            }

            if (_startOffset > _endOffset || _hexData.Count < _endOffset || _startOffset < 0)
            {
                return false;
            }

            return true;
        }

        #endregion //Private Methods
    }
}
