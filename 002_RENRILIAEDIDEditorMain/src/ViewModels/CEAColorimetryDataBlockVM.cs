/*
 * Builds the report rows for an EDID Colorimetry Data Block, turning each colorimetry support flag
 * into a Yes/No display string and the four metadata profile flags into a single "Profile n, m"
 * summary. GenerateReportRowContent is the entry point. It reads the label properties, which
 * resolve resource strings through the ResourceLocator supplied by the base constructor, and the
 * value properties, which all query _colorimetryDataBlock.IsColorimetrySupported. Nothing is
 * cached, so every call rebuilds the rows from the current state of the data block. The three
 * BT.2020 rows are included only when IsHDMIVersion2 or IsDisplayPortVersion12 returns true.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.Generic;
    using System.Text;

    using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
    using RENRILIA.EDIDEditor.Model;
    using RENRILIA.Infrastructure.Contracts.Resources;
    using RENRILIA.Infrastructure.Resources;
    using RENRILIA.Infrastructure.ViewModels;

    /// <summary>
    /// Represents the content of the Colorimetry Data Block for display.
    /// </summary>
    public partial class CEAColorimetryDataBlockVM : ViewModel, ICEAColorimetryDataBlockVM
    {
        #region Fields
        /// <summary>
        /// Sole source of every support flag shown here; each value property and
        /// AppendProfileIfSupported query it per access, and a null block would throw on the first
        /// query.
        /// </summary>
        private readonly ICEAColorimetryDataBlock _colorimetryDataBlock;
        private readonly DetailedVideoFormat _videoFormat;
        #endregion

        /// <summary>
        /// Like the other label properties below, this performs a resource lookup on every access;
        /// the keys must exist in the resource set returned by ResourceLocatorDefault.Instance.
        /// </summary>
        private string SectionHeader
        {
            get
            {
                return this.ResourceLocator.GetResourceString(@"Fixed_ColorimetryDataBlockSectionHeader");
            }
        }

        private string XVYCC601Label
        {
            get
            {
                return this.ResourceLocator.GetResourceString(@"Fixed_xvYCC601Label");
            }
        }

        private string XVYCC709Label
        {
            get
            {
                return this.ResourceLocator.GetResourceString(@"Fixed_xvYCC709Label");
            }
        }

        private string SYCC601Label
        {
            get
            {
                return this.ResourceLocator.GetResourceString(@"Fixed_sYCC601Label");
            }
        }

        private string AdobeYCC601Label
        {
            get
            {
                return this.ResourceLocator.GetResourceString(@"Fixed_AdobeYCC601Label");
            }
        }

        private string AdobeRGBLabel
        {
            get
            {
                return this.ResourceLocator.GetResourceString(@"Fixed_AdobeRGBLabel");
            }
        }

        private string BT2020cYCCLabel
        {
            get
            {
                return this.ResourceLocator.GetResourceString(@"Fixed_BT2020cYCCLabel");
            }
        }

        private string BT2020YCCLabel
        {
            get
            {
                return this.ResourceLocator.GetResourceString(@"Fixed_BT2020YCCLabel");
            }
        }

        private string BT2020RGBLabel
        {
            get
            {
                return this.ResourceLocator.GetResourceString(@"Fixed_BT2020RGBLabel");
            }
        }

        private string MetadataLabel
        {
            get
            {
                return this.ResourceLocator.GetResourceString(@"Fixed_MetadataLabel");
            }
        }

        #region Constructors
        /// <summary>
        /// Passing ResourceLocatorDefault.Instance to the base gives this.ResourceLocator, which
        /// every label property depends on; neither argument is checked for null.
        /// </summary>
        public CEAColorimetryDataBlockVM(ICEAColorimetryDataBlock colorimetryDataBlock, DetailedVideoFormat videoFormat)
            : base(ResourceLocatorDefault.Instance)
        {
            _colorimetryDataBlock = colorimetryDataBlock;
            _videoFormat = videoFormat;
        } 
        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating if Adobe RGB colorimetry is supported.
        /// </summary>
        public string AdobeRGB
        {
            get
            {
                return this.GetDisplayString(Colorimetry.AdobeRGB);
            }
        }

        /// <summary>
        /// Gets a value indicating if Adobe YCC 601 colorimetry is supported.
        /// </summary>
        public string AdobeYCC601
        {
            get
            {
                return this.GetDisplayString(Colorimetry.AdobeYCC601);
            }
        }

        /// <summary>
        /// Gets a value indicating if Metadata colorimetry is supported.
        /// </summary>
        public string Metadata
        {
            get
            {
                // The builder starts empty so that AppendProfileIfSupported can tell the first
                // supported profile, which gets the "Profile " prefix, from later ones, which get
                // ", ".
                StringBuilder metadataProfileBuilder = new StringBuilder();
                // Calling MD0 through MD3 in order keeps the numbers ascending; for example, if
                // only MD1 and MD3 are supported, the text becomes "Profile 1, 3".
                this.AppendProfileIfSupported(Colorimetry.MD0, metadataProfileBuilder);
                this.AppendProfileIfSupported(Colorimetry.MD1, metadataProfileBuilder);
                this.AppendProfileIfSupported(Colorimetry.MD2, metadataProfileBuilder);
                this.AppendProfileIfSupported(Colorimetry.MD3, metadataProfileBuilder);

                // When no metadata profile is supported, an empty string reaches GetDisplayString,
                // and the helper decides what to show for it.
                return StringDisplayHelper.GetDisplayString(metadataProfileBuilder.ToString());
            }
        }

        /// <summary>
        /// Generates report row content to populate the Colorimetry Data Block.
        /// </summary>
        /// <returns>A list of report row content.</returns>
        public IList<IReportRowVM> GenerateReportRowContent()
        {
            // Row order is fixed: section title, the five always-present colorimetries, then the
            // optional BT.2020 rows, then Metadata, and finally a blank spacer.
            var reportRowContentList = new List<IReportRowVM>
                                           {
                                               new TitleIndentedVM(this.SectionHeader),
                                               new RowWith2ColumnsIndentedVM(this.XVYCC601Label, this.XVYCC601),
                                               new RowWith2ColumnsIndentedVM(this.XVYCC709Label, this.XVYCC709),
                                               new RowWith2ColumnsIndentedVM(this.SYCC601Label, this.SYCC601),
                                               new RowWith2ColumnsIndentedVM(this.AdobeYCC601Label, this.AdobeYCC601),
                                               new RowWith2ColumnsIndentedVM(this.AdobeRGBLabel, this.AdobeRGB)
                                           };

            // The BT.2020 rows are appended after AdobeRGB and before Metadata, so they keep their
            // place in the list when this check passes.
            if (this.IsHDMIVersion2() || this.IsDisplayPortVersion12())
            {
                reportRowContentList.Add(new RowWith2ColumnsIndentedVM(this.BT2020cYCCLabel, this.BT2020cYCC));
                reportRowContentList.Add(new RowWith2ColumnsIndentedVM(this.BT2020YCCLabel, this.BT2020YCC));
                reportRowContentList.Add(new RowWith2ColumnsIndentedVM(this.BT2020RGBLabel, this.BT2020RGB));
            }
            
            reportRowContentList.Add(new RowWith2ColumnsIndentedVM(this.MetadataLabel, this.Metadata));
            // An empty indented title acts as a blank separator before whatever section follows in
            // the report.
            reportRowContentList.Add(new TitleIndentedVM(string.Empty));
            return reportRowContentList;
        }

        /// <summary>
        /// Appends one metadata profile number to the shared builder, and only when the data block
        /// reports that profile as supported; unsupported profiles leave the builder untouched.
        /// </summary>
        private void AppendProfileIfSupported(Colorimetry colorimetry, StringBuilder stringBuilder)
        {
            if (!_colorimetryDataBlock.IsColorimetrySupported(colorimetry))
            {
                return;
            }

            // Any colorimetry value other than MD0–MD3 keeps this initial 0; the Metadata getter
            // passes only those four.
            var profileLabel = 0;
            switch (colorimetry)
            {
                case Colorimetry.MD0:
                    profileLabel = 0;
                    break;
                case Colorimetry.MD1:
                    profileLabel = 1;
                    break;
                case Colorimetry.MD2:
                    profileLabel = 2;
                    break;
                case Colorimetry.MD3:
                    profileLabel = 3;
                    break;
            }

            // Builder length decides the format: if MD0 is unsupported and MD2 is the first hit,
            // the builder is empty and receives "Profile 2"; a later MD3 then adds ", 3".
            if (stringBuilder.Length > 0)
            {
                stringBuilder.Append(string.Format(", {0}", profileLabel));
            }
            else
            {
                stringBuilder.Append(string.Format("Profile {0}", profileLabel));
            }
        }

        /// <summary>
        /// Gets a value indicating if SYCC 601 colorimetry is supported.
        /// </summary>
        public string SYCC601
        {
            get
            {
                return this.GetDisplayString(Colorimetry.sYCC601);
            }
        }


        /// <summary>
        /// Gets a value indicating if XvYCC 601 colorimetry is supported
        /// </summary>
        public string XVYCC601
        {
            get
            {
                return this.GetDisplayString(Colorimetry.xvYCC601);
            }
        }

        /// <summary>
        /// Gets a value indicating if XvYCC 709 colorimetry is supported.
        /// </summary>
        public string XVYCC709
        {
            get
            {
                return this.GetDisplayString(Colorimetry.xvYCC709);
            }
        }

        /// <summary>
        /// Gets a value indicating if BT2020cYCC colorimetry is supported.
        /// </summary>
        public string BT2020cYCC
        {
            get
            {
                return this.GetDisplayString(Colorimetry.BT2020cYCC);
            }
        }

        /// <summary>
        /// Gets a value indicating if BT2020RGB colorimetry is supported.
        /// </summary>
        public string BT2020RGB
        {
            get
            {
                return this.GetDisplayString(Colorimetry.BT2020RGB);
            }
        }

        
        /// <summary>
        /// Gets a value indicating if BT2020YCC colorimetry is supported.
        /// </summary>
        public string BT2020YCC
        {
            get
            {
                return this.GetDisplayString(Colorimetry.BT2020YCC);
            }
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Every Yes/No value property funnels through here, so the supported/unsupported wording
        /// comes entirely from StringDisplayHelper.GetSupportedDisplayString.
        /// </summary>
        private string GetDisplayString(Colorimetry colorimetry)
        {
            if (!_colorimetryDataBlock.IsColorimetrySupported(colorimetry))
            {
                return StringDisplayHelper.GetSupportedDisplayString(Supported.No);
            }

            return StringDisplayHelper.GetSupportedDisplayString(Supported.Yes);
        }
        #endregion
    }
}
