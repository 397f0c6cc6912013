/*
 * Wraps one serial number descriptor for the report. It formats a section header from the
 * descriptor number, runs the serial number through StringDisplayHelper, and emits the two as a
 * short block of rows.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.EDIDEditor.Model;
    using RENRILIA.Infrastructure.Resources;
    using RENRILIA.Infrastructure.ViewModels;
    using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;

    public class SerialNumberDescriptorVM : ViewModel, ISerialNumberVM
    {
        private readonly ISerialNumberDescriptor _serialNumberDescriptor;
        private readonly int _descriptorNumber;

        private string SerialNumberLabel => ResourceLocator.GetResourceString("Fixed_SerialNumberLabel");

        /// <summary>
        /// The base receives the default resource locator, which the header and label lookups then
        /// use.
        /// </summary>
        public SerialNumberDescriptorVM(ISerialNumberDescriptor descriptor, int descriptorNumber)
            : base(ResourceLocatorDefault.Instance)
        {
            _serialNumberDescriptor = descriptor;
            _descriptorNumber = descriptorNumber;
        }

        /// <summary>
        /// The resource string is a format pattern whose first placeholder receives the descriptor
        /// number.
        /// </summary>
        public string DescriptorHeader => string.Format(ResourceLocator.GetResourceString("Fixed_SerialNumberDescriptorSectionHeader"), _descriptorNumber);

        private string SectionHeader => DescriptorHeader;
        
        public string SerialNumber => StringDisplayHelper.GetDisplayString(_serialNumberDescriptor.SerialNumber);
        
        /// <summary>
        /// Produces the header title, one label-and-value row, and an empty title that acts as a
        /// spacer after the section.
        /// </summary>
        public IList<IReportRowVM> GenerateReportRowContent()
        {
            return new List<IReportRowVM>
            {
                new TitleIndentedVM(SectionHeader),
                new RowWith2ColumnsIndentedVM(SerialNumberLabel, SerialNumber),
                new TitleIndentedVM(string.Empty)
            };
        }
    }
}
