/*
 * Converts a speaker location data block into localized display strings in the constructor and
 * later emits them as numbered report rows. BuildSpeakerLocationDataBlockVM makes one
 * SpeakerLocationDescriptorVM per model descriptor, keeping their order. It turns flags into
 * Yes/No text, speaker IDs into names and raw coordinates into scaled decimals.
 * GenerateReportRowContent decides whether to show coordinates by comparing the stored COORD text
 * with the localized Yes, so both methods must use the same resource.
 */
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.Infrastructure.Resources;
    using RENRILIA.Infrastructure.ViewModels;
    using System;
    using System.Collections.Generic;

    internal class SpeakerLocationDataBlockVM : ViewModel, ISpeakerLocationDataBlockVM
    {
        #region Private Fields
        private readonly ISpeakerLocationDataBlock _speakerLocationDataBlock;
        /// <summary>
        /// Created lazily by ListOfSLD, so the property is never null.
        /// </summary>
        private List<ISpeakerLocationDescriptorVM> _listOfSLD;
        /// <summary>
        /// Equals exactly 1/64: each raw coordinate step is 1/64 of a unit, so a raw value of 32 is
        /// shown as 0.5.
        /// </summary>
        private const Double STEP_FACTOR = 0.015625;
        #endregion

        #region Fixed Text
        private string SectionHeader => ResourceLocator.GetResourceString("Fixed_SpeakerLocationDataBlockSectionHeader");
        #endregion

        #region Private Maps
        /// <summary>
        /// Keys 0 to 27 name speakers, and key 28, "Reserved", doubles as the fallback for any ID
        /// not in the map.
        /// </summary>
        private readonly IDictionary<Int32, string> SpeakerIDMap = new Dictionary<int, string>
        {
            {0, "FL (Front Left)" },
            {1, "FR (Front Right)" },
            {2, "FC (Front Center)" },
            {3, "LFE1 (Low Frequency Effects 1)" },
            {4, "BL (Back Left)" },
            {5, "BR (Back Right)" },
            {6, "FLc (Front Left of Center)" },
            {7, "FRc (Front Right of Center)" },
            {8, "BC (Back Center)" },
            {9, "LFE2 (Low Frequency Effects 2)" },
            {10, "SiL (Side Left)" },
            {11, "SiR (Side Right)" },
            {12, "TpFL (Top Front Left)" },
            {13, "TpFR (Top Front Right)" },
            {14, "TpFC (Top Front Center)" },
            {15, "TpC (Top Center)" },
            {16, "TpBL (Top Back Left)" },
            {17, "TpBR (Top Back Right)" },
            {18, "TpSiL (Top Side Left)" },
            {19, "TpSiR (Top Side Right)" },
            {20, "TpBC (Top Back Center)" },
            {21, "BtFC (Bottom Front Center)" },
            {22, "BtFL (Bottom Front Left)" },
            {23, "BtFR (Bottom Front Right)" },
            {24, "FLw (Front Left Wide)" },
            {25, "FRw (Front Right Wide)" },
            {26, "LS (Left Surround)" },
            {27, "RS (Right Surround)" },
            {28, "Reserved" },
        };
        #endregion


        #region Constructors
        public SpeakerLocationDataBlockVM(ISpeakerLocationDataBlock speakerLocationDataBlock) : base(ResourceLocatorDefault.Instance)
        {
            _speakerLocationDataBlock = speakerLocationDataBlock;

            BuildSpeakerLocationDataBlockVM();
        }
        #endregion
        #region Public Properties
        public List<ISpeakerLocationDescriptorVM> ListOfSLD => (_listOfSLD ?? (_listOfSLD = new List<ISpeakerLocationDescriptorVM>()));
        #endregion

        #region Public Methods
        public IList<IReportRowVM> GenerateReportRowContent()
        {
            var reportRows = new List<IReportRowVM>();
            reportRows.Add(new TitleIndentedVM(SectionHeader));

            // Descriptors are numbered from 1, and the number is the argument passed to the
            // localized format string.
            var SpeakerLocationDescriptorCount = 1;
            foreach (var speakerLocationDescriptor in ListOfSLD)
            {
                reportRows.Add(new RowWith1ColumnVM(string.Format(ResourceLocator.GetResourceString("Fixed_SpeakerLocationDescriptor"), SpeakerLocationDescriptorCount++)));
                reportRows.Add(new RowWith2ColumnsLevel2IndentVM(ResourceLocator.GetResourceString("Fixed_ChannelIndex"), speakerLocationDescriptor.ChannelIndex));
                reportRows.Add(new RowWith2ColumnsLevel2IndentVM(ResourceLocator.GetResourceString("Fixed_SpeakerID"), speakerLocationDescriptor.SpeakerID));
                reportRows.Add(new RowWith2ColumnsLevel2IndentVM(ResourceLocator.GetResourceString("Fixed_Active"), speakerLocationDescriptor.Active));
                reportRows.Add(new RowWith2ColumnsLevel2IndentVM(ResourceLocator.GetResourceString("Fixed_CoordinatesPresent"), speakerLocationDescriptor.COORD));
                // Works only because the build stored this same localized Yes text in COORD.
                if (speakerLocationDescriptor.COORD.Equals(ResourceLocator.GetResourceString("Fixed_Yes")))
                {
                    reportRows.Add(new RowWith2ColumnsLevel3IndentVM("X:", speakerLocationDescriptor.Coord_X));
                    reportRows.Add(new RowWith2ColumnsLevel3IndentVM("Y:", speakerLocationDescriptor.Coord_Y));
                    reportRows.Add(new RowWith2ColumnsLevel3IndentVM("Z:", speakerLocationDescriptor.Coord_Z));
                }
            }

            reportRows.Add(new TitleIndentedVM(string.Empty));

            return reportRows;
        }
        #endregion

        #region Private Methods
        private void BuildSpeakerLocationDataBlockVM()
        {
            foreach (var sld in this._speakerLocationDataBlock.ListOfSLD)
            {
                var speakerLocationDescriptor = new SpeakerLocationDescriptorVM();

                speakerLocationDescriptor.ChannelIndex = sld.ChannelIndex.ToString();
                speakerLocationDescriptor.Active = sld.Active ? ResourceLocator.GetResourceString("Fixed_Yes") : ResourceLocator.GetResourceString("Fixed_No");
                speakerLocationDescriptor.COORD = sld.COORD ? ResourceLocator.GetResourceString("Fixed_Yes") : ResourceLocator.GetResourceString("Fixed_No");
                string speakerIDText;
                // An ID outside the map, for example 40, falls back to the entry at key 28,
                // "Reserved".
                speakerLocationDescriptor.SpeakerID = SpeakerIDMap.TryGetValue(sld.SpeakerID, out speakerIDText) ? speakerIDText : SpeakerIDMap[28];

                // Without the flag, the Coord_ properties stay null, and the report skips them
                // using the same flag.
                if (sld.COORD)
                {
                    // The cast to Double keeps the fraction. N6 gives six decimals with the
                    // current culture's separators, so a raw 100 becomes 1.5625 and shows as
                    // "1.562500".
                    speakerLocationDescriptor.Coord_X = $"{((Double)sld.Coord_X * STEP_FACTOR):N6}";
                    speakerLocationDescriptor.Coord_Y = $"{((Double)sld.Coord_Y * STEP_FACTOR):N6}";
                    speakerLocationDescriptor.Coord_Z = $"{((Double)sld.Coord_Z * STEP_FACTOR):N6}";
                }

                ListOfSLD.Add(speakerLocationDescriptor);
            }
        }

        #endregion
    }
}
