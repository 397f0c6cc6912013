/*
 * Turns a color point descriptor model into a numbered report section. ColorPointVMs wraps each
 * color point in a ColorPointVM on first read and caches the list. GenerateReportRowContent then
 * emits three rows per point, between a header carrying the descriptor number and a closing blank
 * title row.
 */
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Contracts.Resources;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    internal class ColorPointDescriptorVM : ViewModel, IColorPointDescriptorVM
    {
        private readonly IColorPointDescriptor _colorPointDescriptor;
        /// <summary>
        /// Substituted into the localized header format string, so several descriptors can be told
        /// apart in the report.
        /// </summary>
        private readonly int _descriptorNumber;
        private const string ChromaDisplayFormat = "({0}, {1})";
        /// <summary>
        /// Filled on the first read of ColorPointVMs and kept afterwards.
        /// </summary>
        private IList<IColorPointVM> _colorPointVMs;

        private string WhitePointIndexLabel { get { return ResourceLocator.GetResourceString("Fixed_WhitePointIndexLabel"); } }
        private string WhiteChromaticityLabel { get { return ResourceLocator.GetResourceString("Fixed_WhiteChromaticityLabel"); } }
        private string WhiteGammaLabel { get { return ResourceLocator.GetResourceString("Fixed_WhiteGammaLabel"); } }
        public ColorPointDescriptorVM(IColorPointDescriptor descriptor, int descriptorNumber)
            : base(ResourceLocatorDefault.Instance)
        {
            _colorPointDescriptor = descriptor;
            _descriptorNumber = descriptorNumber;
        }
        public string DescriptorHeader 
        {
            get { return string.Format(ResourceLocator.GetResourceString("Fixed_ColorPointDescriptorSectionHeader"), _descriptorNumber); }
        }

        private string SectionHeader { get { return DescriptorHeader; } }

        public IList<IColorPointVM> ColorPointVMs
        {
            get {return _colorPointVMs ?? (_colorPointVMs = InitializeColorPointVMs()); }
        }

        public IList<IReportRowVM> GenerateReportRowContent()
        {
            IList<IReportRowVM> lstRes = new List<IReportRowVM>();

            lstRes.Add(new TitleIndentedVM(SectionHeader));

            foreach (var colorPointVM in ColorPointVMs)
            {
                // WhiteChromaticity must contain both X and Y keys. Each is shown with three
                // decimals, so 0.3127 and 0.329 give "(0.313, 0.329)".
                var whiteChromaticity = string.Format(ChromaDisplayFormat,
                    colorPointVM.WhiteChromaticity[ChromaAxis.X].ToString("F3"),
                    colorPointVM.WhiteChromaticity[ChromaAxis.Y].ToString("F3"));

                // The index row shows the model's WhitePointIndex, not the 1-based counter
                // assigned in InitializeColorPointVMs.
                lstRes.Add(new RowWith2ColumnsIndentedVM(WhitePointIndexLabel, colorPointVM.ColorPointIndex.ToString()));
                lstRes.Add(new RowWith2ColumnsIndentedVM(WhiteChromaticityLabel, whiteChromaticity.ToString()));
                lstRes.Add(new RowWith2ColumnsIndentedVM(WhiteGammaLabel, colorPointVM.ColorPointGamma.ToString("F3")));
            }

            lstRes.Add(new TitleIndentedVM(string.Empty));

            return lstRes;
        }

        /// <summary>
        /// Numbers the points from 1 in the enumeration order of the model's ColorPoints. An empty
        /// collection gives an empty list, and the report then has only its two title rows.
        /// </summary>
        private IList<IColorPointVM> InitializeColorPointVMs()
        {
            IList<IColorPointVM> lstRes = new List<IColorPointVM>();
                
            var i = 1;
            foreach (var model in _colorPointDescriptor.ColorPoints)
            {
                lstRes.Add(new ColorPointVM(model, i));
                ++i;
            }
            return lstRes;
        }
    }
}
