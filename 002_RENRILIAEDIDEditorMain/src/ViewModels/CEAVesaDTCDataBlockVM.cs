/*
 * Formats a VESA display transfer characteristic data block for the report. The payload integers
 * become a hex string, and GenerateReportRowContent places it under a section header, followed by
 * a blank spacer row. The payload is read from the model each time it is needed; nothing is
 * cached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Text;
using RENRILIA.EDIDEditor.Main.Interfaces;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    [Export(typeof(ICEAVesaDTCDataBlockVM))]
    public class CEAVesaDTCDataBlockVM : ViewModel, ICEAVesaDTCDataBlockVM
    {
        #region Private Members

        private readonly ICEAVesaDTCDataBlock _vesaDTCDataBlock;

        #endregion //Private Members

        #region Private References

        private string SectionHeader { get { return ResourceLocator.GetResourceString("Fixed_VESADTCDataBlockSectionHeader"); } }
        private string PayloadDataLabel { get { return ResourceLocator.GetResourceString("Fixed_PayloadDataLabel"); } }

        #endregion //Private References

        #region Constructor

        public CEAVesaDTCDataBlockVM(ICEAVesaDTCDataBlock vesaDTCDataBlock)
            : base(ResourceLocatorDefault.Instance)
        {
            _vesaDTCDataBlock = vesaDTCDataBlock;
        }

        #endregion //Constructor

        #region Public Properties

        /// <summary>
        /// Rebuilt from the model's payload on every read, so repeated reads repeat the formatting
        /// work.
        /// </summary>
        public string Payload { get { return GetPayloadDisplayString(_vesaDTCDataBlock.Payload); } }

        #endregion //Public Properties

        #region Public ReportRow Methods

        public IList<IReportRowVM> GenerateReportRowContent()
        {
            // The last row has an empty title and separates this section from whatever rows the
            // report adds next.
            IList<IReportRowVM> contents = new List<IReportRowVM>()
            {
                new TitleIndentedVM(SectionHeader),
                new RowWith2ColumnsIndentedVM(PayloadDataLabel, Payload),
                new TitleIndentedVM(string.Empty)
            };
            return contents;
        }

        #endregion //Public ReportRow Methods

        #region Private Methods

        /// <summary>
        /// Each value becomes at least two uppercase hex digits followed by a space. For example,
        /// [1, 255] gives "01 FF " with a trailing space, 256 gives "100 ", and an empty list gives
        /// an empty string.
        /// </summary>
        private static string GetPayloadDisplayString(IList<int> payload)
        {
            var payloadStringBuilder = new StringBuilder();
            foreach (int data in payload)
            {
                payloadStringBuilder.Append(String.Format("{0:X02} ", data));
            }
            return payloadStringBuilder.ToString();
        }

        #endregion //Private Methods
    }
}
