/*
 * Presents one monitor name descriptor as a report section. The header comes from a localized
 * format string filled with the descriptor's number. The single row shows the monitor name, or a
 * not-applicable message when no descriptor was given, and is followed by a blank spacer row.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RENRILIA.EDIDEditor.Main.Interfaces;
using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    [Export(typeof(IMonitorDescriptorVM))]
    internal class MonitorDescriptorVM : ViewModel, IMonitorDescriptorVM
    {
        #region Private Members

        private readonly IMonitorDescriptor _monitorDescriptor;
        /// <summary>
        /// Substituted into the localized header format string so the section title carries this
        /// number.
        /// </summary>
        private readonly int _descriptorNumber;

        #endregion //Private Members

        #region Private References

        private string MonitorNameLabel
        {
            get { return ResourceLocator.GetResourceString("Fixed_MonitorNameLabel"); }
        }

        #endregion //Private References

        #region Constructor

        public MonitorDescriptorVM(IMonitorDescriptor descriptor, int descriptorNumber)
            : base(ResourceLocatorDefault.Instance)
        {
            _monitorDescriptor = descriptor;
            _descriptorNumber = descriptorNumber;
        }

        #endregion //Constructor

        #region IDescriptorVM

        public string DescriptorHeader
        {
            get
            {
                // The localized resource text is used as the format string. If it contains no
                // placeholder, the number is simply left out of the header.
                return string.Format(
                    ResourceLocator.GetResourceString("Fixed_MonitorDescriptorSectionHeader"), _descriptorNumber);
            }
        }

        #endregion //IDescriptorVM

        #region Private References

        /// <summary>
        /// Returns the same text as DescriptorHeader, so the section title and the interface header
        /// always match.
        /// </summary>
        private string SectionHeader
        {
            get { return DescriptorHeader; }
        }

        #endregion //Private References

        #region Public Properties

        public string MonitorName
        {
            get
            {
                // A null descriptor is accepted and shown as not applicable; otherwise
                // StringDisplayHelper formats the stored name for display.
                return (_monitorDescriptor == null)
                    ? ResourceLocator.GetResourceString("Fixed_NotApplicable")
                    : StringDisplayHelper.GetDisplayString(_monitorDescriptor.MonitorName);
            }
        }

        #endregion //Public Properties

        #region Public ReportRow Methods

        public IList<IReportRowVM> GenerateReportRowContent()
        {
            IList<IReportRowVM> contents = new List<IReportRowVM>()
            {
                new TitleIndentedVM(SectionHeader),
                new RowWith2ColumnsIndentedVM(MonitorNameLabel, MonitorName),
                new TitleIndentedVM(string.Empty)
            };
            return contents;
        }

        #endregion //Public ReportRow Methods
    }
}
