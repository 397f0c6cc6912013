/*
 * Presents a display's color characteristics model as formatted strings and as a report section.
 * Chroma formats the four chromaticity points on first read and caches them, while
 * DefaultColorspace and Gamma pass model values straight through. GenerateReportRowContent
 * combines these with localized labels into a header, six label/value rows and a closing blank
 * title row.
 */
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Contracts.Resources;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    internal class ColorCharacteristicsVM : ViewModel, IColorCharacteristicsVM
    {
        private readonly IColorCharacteristics _colorCharacteristics;
        /// <summary>
        /// Joins an x and a y value as "(x, y)".
        /// </summary>
        private const string ChromaDisplayFormat = "({0}, {1})";
        /// <summary>
        /// Default and NotDefault are compared against the model's DefaultColorSpace text and are
        /// not shown to the user; the displayed wording comes from resources.
        /// </summary>
        private const string Default = "Default";
        private const string NotDefault = "Not Default";
        /// <summary>
        /// Filled by InitializeChromaValue on the first read of Chroma and not refreshed
        /// afterwards.
        /// </summary>
        private IDictionary<ChromaColor, string> _chroma;

        #region Constructors
        private string sRGBLabel { get { return ResourceLocator.GetResourceString("Fixed_sRGBLabel"); } }
        private string DisplayGammaLabel { get { return ResourceLocator.GetResourceString("Fixed_DisplayGammaLabel"); } }
        private string RedChromaLabel { get { return ResourceLocator.GetResourceString("Fixed_RedChromaLabel"); } }
        private string GreenChromaLabel { get { return ResourceLocator.GetResourceString("Fixed_GreenChromaLabel"); } }
        private string BlueChromaLabel { get { return ResourceLocator.GetResourceString("Fixed_BlueChromaLabel"); } }
        private string WhitePointLabel { get { return ResourceLocator.GetResourceString("Fixed_WhitePointLabel"); } }
        public ColorCharacteristicsVM(IColorCharacteristics colorCharacteristics)
            : base(ResourceLocatorDefault.Instance)
        {
            _colorCharacteristics = colorCharacteristics;
        }
        private string SectionHeader { get { return ResourceLocator.GetResourceString("Fixed_ColorCharacteristicsSectionHeader"); } }
        #endregion

        public IDictionary<ChromaColor, string> Chroma
        {
            get { return _chroma ?? (_chroma = InitializeChromaValue()); }
        }

        /// <summary>
        /// Reads each color's X and Y from the model and formats them with three decimals in the
        /// current culture. For example, X 0.64 and Y 0.33 give "(0.640, 0.330)". The model's
        /// Chroma must hold Red, Green, Blue and White, since each is looked up by key.
        /// </summary>
        private IDictionary<ChromaColor, string> InitializeChromaValue()
        {
            return new Dictionary<ChromaColor, string>
            {
                {ChromaColor.Red, string.Format(ChromaDisplayFormat, _colorCharacteristics.Chroma[ChromaColor.Red].X.ToString("F3"), _colorCharacteristics.Chroma[ChromaColor.Red].Y.ToString("F3"))},
                {ChromaColor.Green, string.Format(ChromaDisplayFormat, _colorCharacteristics.Chroma[ChromaColor.Green].X.ToString("F3"), _colorCharacteristics.Chroma[ChromaColor.Green].Y.ToString("F3"))},
                {ChromaColor.Blue, string.Format(ChromaDisplayFormat, _colorCharacteristics.Chroma[ChromaColor.Blue].X.ToString("F3"), _colorCharacteristics.Chroma[ChromaColor.Blue].Y.ToString("F3"))},
                {ChromaColor.White, string.Format(ChromaDisplayFormat, _colorCharacteristics.Chroma[ChromaColor.White].X.ToString("F3"), _colorCharacteristics.Chroma[ChromaColor.White].Y.ToString("F3"))}
            };
        }

        public string DefaultColorspace
        {
            get { return _colorCharacteristics.DefaultColorSpace; }
        }

        public double Gamma
        {
            get { return _colorCharacteristics.Gamma; }
        }

        /// <summary>
        /// DefaultColorspace must not be null, because Equals is called on it. The comparison is
        /// exact and case-sensitive: "Not Default" and "Default" map to localized text, and any
        /// other value leaves the sRGB row's value empty.
        /// </summary>
        public IList<IReportRowVM> GenerateReportRowContent()
        {
            string s1 = string.Empty;
            if (DefaultColorspace.Equals(NotDefault))
            {
                s1 = ResourceLocator.GetResourceString("Fixed_NotDefault");
            }
            else if (DefaultColorspace.Equals(Default))
            {
                s1 = ResourceLocator.GetResourceString("Fixed_Default");
            }

            // Gamma is shown with two decimals, so 2.2 becomes "2.20". The chroma rows reuse the
            // cached strings.
            var retList = new List<IReportRowVM>
            {
                new TitleIndentedVM(SectionHeader),
                new RowWith2ColumnsIndentedVM(sRGBLabel, s1),
                new RowWith2ColumnsIndentedVM(DisplayGammaLabel, Gamma.ToString("F2")),
                new RowWith2ColumnsIndentedVM(RedChromaLabel, Chroma[ChromaColor.Red]),
                new RowWith2ColumnsIndentedVM(GreenChromaLabel, Chroma[ChromaColor.Green]),
                new RowWith2ColumnsIndentedVM(BlueChromaLabel, Chroma[ChromaColor.Blue]),
                new RowWith2ColumnsIndentedVM(WhitePointLabel, Chroma[ChromaColor.White]),
                new TitleIndentedVM(string.Empty)
            };

            return retList;
        }

    }
}
