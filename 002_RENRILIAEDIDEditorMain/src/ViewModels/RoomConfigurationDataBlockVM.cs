/*
 * Wraps a room configuration data block and presents it as localized report rows. The constructor
 * formats the count, the Yes/No flags and the conditional coordinates into strings. The speaker
 * presence dictionary is built lazily from the model the first time it is read.
 * GenerateReportRowContent lists the supported channels in enum order, then the location and
 * display coordinates. It checks the same SLD and Display conditions on the model that the
 * constructor used, so it only reads coordinate strings that were set.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.EDIDEditor.Model;
    using RENRILIA.Infrastructure.Resources;
    using RENRILIA.Infrastructure.ViewModels;
    using System;
    using System.Collections.Generic;

    public class RoomConfigurationDataBlockVM : ViewModel, IRoomConfigurationDataBlockVM
    {
        #region Private Fields
        private readonly IRoomConfigurationDataBlock _roomConfigurationDataBlock;
        private string _speakerCount;
        private string _sld;
        private string _speaker;
        private string _display;
        private string _xmax;
        private string _ymax;
        private string _zmax;
        private string _displayX;
        private string _displayY;
        private string _displayZ;
        /// <summary>
        /// Left null until RCSpeakerAllocationChannels is first read; see
        /// InitializeSpeakerAllocationValues.
        /// </summary>
        private IDictionary<RCSpeakerAllocationChannelVM, Supported> _rcSpeakerAllocationChannels;

        #endregion
        #region Maps
        /// <summary>
        /// Gives each channel its abbreviation (Item1) and full name (Item2) for report rows. The
        /// report indexes this map for every supported channel, so a channel added to the presence
        /// dictionary but not here would throw KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<RCSpeakerAllocationChannelVM, Tuple<string, string>> SpeakerAllocationDescriptorTextMap = new Dictionary<RCSpeakerAllocationChannelVM, Tuple<string, string>>
        {
            {RCSpeakerAllocationChannelVM.BC, new Tuple<string, string>("BC", "Back Center") },
            {RCSpeakerAllocationChannelVM.BLBR, new Tuple<string, string>("BL/BR", "Back Left/Back Right") },
            {RCSpeakerAllocationChannelVM.BtFC, new Tuple<string, string>("BtFC", "Bottom Front Center") },
            {RCSpeakerAllocationChannelVM.BtFLBtFR, new Tuple<string, string>("BtFL/BtFR", "Bottom Front Left/Bottom Front Right") },
            {RCSpeakerAllocationChannelVM.FC, new Tuple<string, string>("FC", "Front Center") },
            {RCSpeakerAllocationChannelVM.FLCFRC, new Tuple<string, string>("FLC/FRC", "Front Left Center/Front Right Center") },
            {RCSpeakerAllocationChannelVM.FLFR, new Tuple<string, string>("FL/FR", "Front Left/Front Right") },
            {RCSpeakerAllocationChannelVM.FLWFRW, new Tuple<string, string>("FLW/FRW", "Front Left Wide/Front Right Wide") },
            {RCSpeakerAllocationChannelVM.LFE1, new Tuple<string, string>("LFE1", "Low Frequency Effect 1") },
            {RCSpeakerAllocationChannelVM.LFE2, new Tuple<string, string>("LFE2", "Low Frequency Effect 2") },
            {RCSpeakerAllocationChannelVM.RLCRRC, new Tuple<string, string>("RLC/RRC", "Rear Left Center/Rear Right Center") },
            {RCSpeakerAllocationChannelVM.LSRS, new Tuple<string, string>("LS/RS", "Left Surround/Right Surround") },
            {RCSpeakerAllocationChannelVM.SiLSiR, new Tuple<string, string>("SiL/SiR", "Side Left/Side Right") },
            {RCSpeakerAllocationChannelVM.TpBC, new Tuple<string, string>("TpBC", "Top Back Center") },
            {RCSpeakerAllocationChannelVM.TpBLTpBR, new Tuple<string, string>("TpBL/TpBR", "Top Back Left/Top Back Right") },
            {RCSpeakerAllocationChannelVM.TpC, new Tuple<string, string>("TpC", "Top Center") },
            {RCSpeakerAllocationChannelVM.TpFC, new Tuple<string, string>("TpFC", "Top Front Center") },
            {RCSpeakerAllocationChannelVM.TpFLTpFR, new Tuple<string, string>("TpFL/TpFR", "Top Front Left/Top Front Right") },
            {RCSpeakerAllocationChannelVM.TpLSTpRS, new Tuple<string, string>("TpLS/TpRS", "Top Left Surround/Top Right Surround")},
            {RCSpeakerAllocationChannelVM.TpSiLTpSiR, new Tuple<string, string>("TpSiL/TpSiR", "Top Side Left/Top Side Right") },
        };

        #endregion

        #region Fixed Text

        private string SectionHeader => ResourceLocator.GetResourceString("Fixed_RoomConfigurationDataBlockSectionHeader");

        private string SpeakerPresenceMaskLabel => ResourceLocator.GetResourceString("Fixed_SpeakerPresenceMask");

        private string SpeakerCountLabel => ResourceLocator.GetResourceString("Fixed_SpeakerCount");

        private string SpeakerLocationDescriptorsPresentLabel => ResourceLocator.GetResourceString("Fixed_SpeakerLocationDescriptorsPresent");

        private string DisplayCoordinatesPresentLabel => ResourceLocator.GetResourceString("Fixed_DisplayCoordinatesPresent");

        #endregion

        #region Constructors 
        public RoomConfigurationDataBlockVM(IRoomConfigurationDataBlock roomConfigurationDataBlock) : base(ResourceLocatorDefault.Instance)
        {
            _roomConfigurationDataBlock = roomConfigurationDataBlock;

            _speakerCount = roomConfigurationDataBlock.SpeakerCount.ToString();
            // Any model value other than Yes is shown as the localized No.
            _sld = roomConfigurationDataBlock.SLD == Model.SLD.Yes ? ResourceLocator.GetResourceString("Fixed_Yes") : ResourceLocator.GetResourceString("Fixed_No");
            _speaker = roomConfigurationDataBlock.Speaker == Model.Speaker.Yes ? ResourceLocator.GetResourceString("Fixed_Yes") : ResourceLocator.GetResourceString("Fixed_No");
            _display = roomConfigurationDataBlock.Display == Model.Display.Yes ? ResourceLocator.GetResourceString("Fixed_Yes") : ResourceLocator.GetResourceString("Fixed_No");

            // The maxima are filled only when SLD is Yes, and the display coordinates only when
            // SLD and Display are both Yes. In every other case these fields stay null.
            if (roomConfigurationDataBlock.SLD == Model.SLD.Yes)
            {
                _xmax = roomConfigurationDataBlock.Xmax.ToString();
                _ymax = roomConfigurationDataBlock.Ymax.ToString();
                _zmax = roomConfigurationDataBlock.Zmax.ToString();
                if (roomConfigurationDataBlock.Display == Model.Display.Yes)
                {
                    _displayX = roomConfigurationDataBlock.DisplayX.ToString();
                    _displayY = roomConfigurationDataBlock.DisplayY.ToString();
                    _displayZ = roomConfigurationDataBlock.DisplayZ.ToString();
                }
            }
        }
        #endregion

        #region Public Properties
        public string SpeakerCount => _speakerCount;

        public string SLD => _sld;

        public string Speaker => _speaker;

        public string Display => _display;

        public string Xmax => _xmax;

        public string Ymax => _ymax;

        public string Zmax => _zmax;

        public string DisplayX => _displayX;

        public string DisplayY => _displayY;

        public string DisplayZ => _displayZ;

        /// <summary>
        /// Built on first access, not in the constructor, so it reflects the model's flags at that
        /// moment; after that the cached dictionary is reused.
        /// </summary>
        public IDictionary<RCSpeakerAllocationChannelVM, Supported> RCSpeakerAllocationChannels => (_rcSpeakerAllocationChannels ?? (_rcSpeakerAllocationChannels = InitializeSpeakerAllocationValues()));

        #endregion

        #region Public Methods
        public IList<IReportRowVM> GenerateReportRowContent()
        {
            var reportRows = new List<IReportRowVM>();

            reportRows.Add(new TitleIndentedVM(SectionHeader));

            //Speaker Presence Mask
            reportRows.Add(new RowWith1ColumnVM(SpeakerPresenceMaskLabel));
            // Enum.GetValues returns members ordered by their underlying values, so rows follow
            // the enum's order, not the dictionary's. The ContainsKey check skips any enum member
            // that has no dictionary entry.
            foreach (RCSpeakerAllocationChannelVM foo in Enum.GetValues(typeof(RCSpeakerAllocationChannelVM)))
            {
                if (RCSpeakerAllocationChannels.ContainsKey(foo))
                {
                    // Only channels marked as supported are listed, each as abbreviation and full
                    // name. For example, a model with BC set to Yes adds the row "BC" / "Back
                    // Center".
                    if (!RCSpeakerAllocationChannels[foo].Equals(Supported.No))
                    {
                        reportRows.Add(new RowWith2ColumnsLevel2IndentVM(SpeakerAllocationDescriptorTextMap[foo].Item1, SpeakerAllocationDescriptorTextMap[foo].Item2));
                    }
                }
            }
            reportRows.Add(new RowWith2ColumnsIndentedVM(SpeakerCountLabel, SpeakerCount));

            //Speaker Location Descriptor
            reportRows.Add(new RowWith1ColumnVM($"{SpeakerLocationDescriptorsPresentLabel}  {SLD}"));

            // Reads the model directly, using the same condition under which the constructor
            // filled Xmax, Ymax and Zmax, so these rows never read null fields.
            if(_roomConfigurationDataBlock.SLD == Model.SLD.Yes)
            {
                reportRows.Add(new RowWith2ColumnsLevel2IndentVM("Xmax:", Xmax));
                reportRows.Add(new RowWith2ColumnsLevel2IndentVM("Ymax:", Ymax));
                reportRows.Add(new RowWith2ColumnsLevel2IndentVM("Zmax:", Zmax));

                // The display-present row sits inside the SLD branch, so when SLD is No it is not
                // shown, even if Display is Yes.
                reportRows.Add(new RowWith2ColumnsIndentedVM(DisplayCoordinatesPresentLabel, Display));

                // Matches the constructor's nested condition for filling DisplayX, DisplayY and
                // DisplayZ.
                if (_roomConfigurationDataBlock.Display == Model.Display.Yes)
                {
                    reportRows.Add(new RowWith2ColumnsLevel2IndentVM("X:", DisplayX));
                    reportRows.Add(new RowWith2ColumnsLevel2IndentVM("Y:", DisplayY));
                    reportRows.Add(new RowWith2ColumnsLevel2IndentVM("Z:", DisplayZ));
                }
            }

            // An empty title row acts as a spacer that closes the section.
            reportRows.Add(new TitleIndentedVM(string.Empty));

            return reportRows;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Maps each of the model's twenty channel flags to Supported.Yes when it equals that
        /// flag's Yes value, and to Supported.No otherwise. This gives one entry per key of
        /// SpeakerAllocationDescriptorTextMap.
        /// </summary>
        private IDictionary<RCSpeakerAllocationChannelVM, Supported> InitializeSpeakerAllocationValues()
        {
            return new Dictionary<RCSpeakerAllocationChannelVM, Supported>()
            {
                { RCSpeakerAllocationChannelVM.BC, _roomConfigurationDataBlock.BC.Equals(BC.Yes) ? Supported.Yes : Supported.No},
                { RCSpeakerAllocationChannelVM.BLBR, _roomConfigurationDataBlock.BL_BR.Equals(BL_BR.Yes) ? Supported.Yes : Supported.No},
                { RCSpeakerAllocationChannelVM.BtFC, _roomConfigurationDataBlock.BtFC.Equals(BtFC.Yes) ? Supported.Yes : Supported.No},
                { RCSpeakerAllocationChannelVM.BtFLBtFR, _roomConfigurationDataBlock.BtFL_BtFR.Equals(BtFL_BtFR.Yes) ? Supported.Yes : Supported.No},
                { RCSpeakerAllocationChannelVM.FC, _roomConfigurationDataBlock.FC.Equals(Model.FC.Yes) ? Supported.Yes : Supported.No},
                { RCSpeakerAllocationChannelVM.FLCFRC, _roomConfigurationDataBlock.FLC_FRC.Equals(FLC_FRC.Yes) ? Supported.Yes : Supported.No},
                { RCSpeakerAllocationChannelVM.FLFR, _roomConfigurationDataBlock.FL_FR.Equals(FL_FR.Yes) ? Supported.Yes : Supported.No},
                { RCSpeakerAllocationChannelVM.FLWFRW, _roomConfigurationDataBlock.FLW_FRW.Equals(FLW_FRW.Yes) ? Supported.Yes : Supported.No},
                { RCSpeakerAllocationChannelVM.LFE1, _roomConfigurationDataBlock.LFE1.Equals(Model.LFE1.Yes) ? Supported.Yes : Supported.No},
                { RCSpeakerAllocationChannelVM.LFE2, _roomConfigurationDataBlock.LFE2.Equals(Model.LFE2.Yes) ? Supported.Yes : Supported.No},
                { RCSpeakerAllocationChannelVM.RLCRRC, _roomConfigurationDataBlock.RLC_RRC.Equals(RLC_RRC.Yes) ? Supported.Yes : Supported.No},
                { RCSpeakerAllocationChannelVM.LSRS, _roomConfigurationDataBlock.LS_RS.Equals(LS_RS.Yes) ? Supported.Yes : Supported.No},
                { RCSpeakerAllocationChannelVM.SiLSiR, _roomConfigurationDataBlock.SiL_SiR.Equals(SiL_SiR.Yes) ? Supported.Yes : Supported.No},
                { RCSpeakerAllocationChannelVM.TpBC, _roomConfigurationDataBlock.TpBC.Equals(TpBC.Yes) ? Supported.Yes : Supported.No},
                { RCSpeakerAllocationChannelVM.TpBLTpBR, _roomConfigurationDataBlock.TpBL_TpBR.Equals(TpBL_TpBR.Yes) ? Supported.Yes : Supported.No},
                { RCSpeakerAllocationChannelVM.TpC, _roomConfigurationDataBlock.TpC.Equals(Model.TpC.Yes) ? Supported.Yes : Supported.No},
                { RCSpeakerAllocationChannelVM.TpFC, _roomConfigurationDataBlock.TpFC.Equals(Model.TpFC.Yes) ? Supported.Yes : Supported.No},
                { RCSpeakerAllocationChannelVM.TpFLTpFR, _roomConfigurationDataBlock.TpFL_TpFR.Equals(TpFL_TpFR.Yes) ? Supported.Yes : Supported.No},
                { RCSpeakerAllocationChannelVM.TpLSTpRS, _roomConfigurationDataBlock.TpLS_TpRS.Equals(TpLS_TpRS.Yes) ? Supported.Yes : Supported.No},
                { RCSpeakerAllocationChannelVM.TpSiLTpSiR, _roomConfigurationDataBlock.TpSiL_TpSiR.Equals(TpSiL_TpSiR.Yes) ? Supported.Yes : Supported.No},
            };
        }
        #endregion
    }
}
