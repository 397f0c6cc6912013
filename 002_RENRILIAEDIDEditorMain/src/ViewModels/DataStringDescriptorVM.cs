/*
 * Presents a data string descriptor as a three-row report section: a header carrying the
 * descriptor number, a label/value row with the data string, and a closing blank title row.
 */
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Contracts.Resources;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public class DataStringDescriptorVM : ViewModel, IDataStringDescriptorVM
    {
        private readonly IDataStringDescriptor _dataStringDescriptor;
        /// <summary>
        /// Substituted into the localized header format, so several data string descriptors can be
        /// told apart.
        /// </summary>
        private readonly int _descriptorNumber;

        private string DataStringLabel { get { return ResourceLocator.GetResourceString("Fixed_DataStringLabel"); } }

        public DataStringDescriptorVM(IDataStringDescriptor descriptor, int descriptorNumber)
            : base(ResourceLocatorDefault.Instance)
        {
            _dataStringDescriptor = descriptor;
            _descriptorNumber = descriptorNumber;
        }

        public string DescriptorHeader
        {
            get { return string.Format(ResourceLocator.GetResourceString("Fixed_DataStringDescriptorHeader"), _descriptorNumber); }
        }
        private string SectionHeader { get{ return DescriptorHeader; } }

        public string DataString
        {
            get 
            {
                // A null descriptor yields an empty string instead of failing, so the report still
                // renders the row. A non-null descriptor's own DataString is returned unchanged.
                if (_dataStringDescriptor != null)
                {
                    return _dataStringDescriptor.DataString;
                }
                return string.Empty;
            }
        }

        public IList<IReportRowVM> GenerateReportRowContent()
        {
            return new List<IReportRowVM>
            {
                new TitleIndentedVM(SectionHeader),
                new RowWith2ColumnsIndentedVM(DataStringLabel, DataString),
                new TitleIndentedVM(string.Empty)
            };
        }
    }
}
