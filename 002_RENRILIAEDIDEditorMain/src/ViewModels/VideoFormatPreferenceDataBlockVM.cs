/*
 * Builds the report section for a video format preference block by turning each short video
 * reference value into a readable line. The constructor gathers the CE timing presets supported by
 * the display's detailed video format. GenerateReportRowContent then classifies every value. Video
 * identification codes are looked up in those presets. DTD references are resolved against the
 * detailed timing descriptors of the VESA block first and the CEA block after it. Each resolved
 * string is returned as a report row and also appended to ListOfSVR.
 */
using RENRILIA.EDIDEditor.Model;
using RENRILIA.EDIDEditor.Service;
using System.Collections.Generic;
using System;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public class VideoFormatPreferenceDataBlockVM : RENRILIA.Infrastructure.ViewModels.ViewModel, IVideoFormatPreferenceDataBlockVM
    {
        /// <summary>
        /// Created on first access and only ever appended to, so every call of
        /// GenerateReportRowContent adds another full set of strings to it.
        /// </summary>
        public List<string> ListOfSVR { get { return _listOfSVR ?? (_listOfSVR = new List<string>()); } }

        private readonly IVideoFormatPreferenceDataBlock _videoFormatPreferenceDataBlockVM;
        private IEDIDContentDTO _edidContentDTO;
        private List<string> _listOfSVR;
        private IList<CEAShortVideoDescriptorPreset> _supportedCEPresets;

        private IList<CEAShortVideoDescriptorPreset> SupportedCEPresets { get { return _supportedCEPresets; } }

        private string SectionHeader { get { return this.ResourceLocator.GetResourceString("Fixed_VideoFormatPreferenceDataBlockSectionHeader"); } }

        public VideoFormatPreferenceDataBlockVM(IVideoFormatPreferenceDataBlock videoFormatPreferenceDataBlockVM, IEDIDContentDTO edidContentDTO)
            : base(RENRILIA.Infrastructure.Resources.ResourceLocatorDefault.Instance)
        {
            this._videoFormatPreferenceDataBlockVM = videoFormatPreferenceDataBlockVM;
            this._edidContentDTO = edidContentDTO;

            CETimingPresetService cePresetService = new CETimingPresetService(_edidContentDTO.SummaryInformation.DetailedVideoFormat);

            // The preset list is read once here, so every lookup made by FindVICInPresetList uses
            // the presets known at construction.
            _supportedCEPresets = cePresetService.GetSupportedPresets;
        }

        public IList<IReportRowVM> GenerateReportRowContent()
        {
            List<IReportRowVM> reportRows = new List<IReportRowVM>();
            reportRows.Add(new TitleIndentedVM(SectionHeader));

            foreach (int shortVideoFieldValue in this._videoFormatPreferenceDataBlockVM.ListOfSVR)
            {
                string referenceShortVideoDescriptorString = string.Empty;

                // A value outside 0 to 0xFF matches no case and produces an empty row.
                switch (shortVideoFieldValue)
                {
                    case 0x00:
                    case 0x80:
                    case var i when (i >= 0x91 && i <= 0xC0):
                    case 0xFE:
                    case 0xFF:
                        referenceShortVideoDescriptorString = this.ResourceLocator.GetResourceString("Fixed_Reserved");
                        break;

                    case var i when (i >= 0x01 && i <= 0x7F) || (i >= 0xC1 && i <= 0xFD):
                        referenceShortVideoDescriptorString = FindVICInPresetList(shortVideoFieldValue);
                        break;

                    case var i when (i >= 0x81 && i <= 0x90):
                        const int KMaskToGetKFromShortVideoFieldValue = 0x80;
                        // Removing the 0x80 offset gives k from 1 to 16; for example 0x83 gives k
                        // = 3, the third DTD.
                        int kOfSVR = shortVideoFieldValue - KMaskToGetKFromShortVideoFieldValue;
                        referenceShortVideoDescriptorString = FindKthDTD(kOfSVR);
                        break;
                }

                this.ListOfSVR.Add(referenceShortVideoDescriptorString);
                reportRows.Add(new RowWith1ColumnVM(referenceShortVideoDescriptorString));
            }

            // An empty indented title adds a blank spacer row after the section.
            reportRows.Add(new TitleIndentedVM(string.Empty));

            return reportRows;
        }

        /// <summary>
        /// Interprets a given SVR to
        /// 1. Check if the SVR value matches with any of the entry for VideoIdentificationCode in the list of preset.
        /// 2. Updates the VIC string if a match is found, else returns an empty string.
        /// </summary>
        /// <param name="svr">SVR value to check</param>
        /// <returns>Returns the updated string containing specific video timings.</returns>
        private string FindVICInPresetList(int svr)
        {
            // Stays empty unless a preset matches, so an unknown code produces an empty report
            // row.
            string videoTiming = string.Empty;

            foreach (CEAShortVideoDescriptorPreset cePreset in this.SupportedCEPresets)
            {
                // The loop does not stop at a match, so if several presets share a code the last
                // one wins.
                if (cePreset.VideoIdentificationCode == svr)
                {
                    // The label is right-padded to 10 characters for codes below 100 and to 9 for
                    // three-digit codes; PadRight leaves longer strings unchanged. The final text
                    // is the padded label followed by the horizontal and vertical resolution and
                    // the preset's frequency in parentheses.
                    int paddingLength = svr >= 100 ? 9 : 10;
                    string formattedVIC = string.Format("{0} {1}", this.ResourceLocator.GetResourceString("Fixed_VIC"), cePreset.VideoIdentificationCode).PadRight(paddingLength, ' ');
                    string resolution = string.Format("{0} x {1}", cePreset.Resolution.Horizontal, cePreset.Resolution.Vertical);

                    videoTiming = string.Format("{0}({1} {2})", formattedVIC, resolution, cePreset.DisplayFrequency);
                }
            }

            return videoTiming;
        }

        /// <summary>
        /// Returns the Kth DTD string from the list of DTDs present in the VESA and CEA blocks of EDID.
        /// </summary>
        /// <param name="k">'K'th DTD</param>
        /// <returns>Returns the updated string contaning DTD timing.</returns>
        private string FindKthDTD(int k)
        {
            string ktDTD = string.Empty;

            // DTD numbering counts the VESA block's descriptors first. DTD 1 is the first VESA
            // descriptor. DTD 2 is the second VESA descriptor when that is a detailed timing,
            // otherwise the first CEA one.
            if (k == 1)
            {
                ktDTD = ConstructDTDString(this._edidContentDTO.VESABlock.Descriptors[0] as IDetailedTimingDescriptor, k);
            }
            else if (k == 2)
            {
                if (CheckIfSecondDTDIsPresentInVesaBlock())
                {
                    ktDTD = ConstructDTDString(this._edidContentDTO.VESABlock.Descriptors[1] as IDetailedTimingDescriptor, k);
                }
                else if (this._edidContentDTO.CEABlock != null && this._edidContentDTO.CEABlock.DetailedTimingDescriptors != null && this._edidContentDTO.CEABlock.DetailedTimingDescriptors.Count > 0)
                {
                    ktDTD = ConstructDTDString(this._edidContentDTO.CEABlock.DetailedTimingDescriptors[0], k);
                }
            }
            else if (k > 2)
            {
                // Maps k onto the CEA DTD list. With a second VESA DTD, k = 3 gives position 1 and
                // index 0. Without it, k = 3 gives position 2 and index 1, because only one VESA
                // DTD comes before the CEA ones. If the CEA block or its DTD list is null, the
                // result stays empty.
                int ceaDTDPosition = k - 1;

                if (CheckIfSecondDTDIsPresentInVesaBlock())
                    ceaDTDPosition = ceaDTDPosition - 1;

                if (this._edidContentDTO.CEABlock != null && this._edidContentDTO.CEABlock.DetailedTimingDescriptors != null && ceaDTDPosition - 1 < this._edidContentDTO.CEABlock.DetailedTimingDescriptors.Count)
                {
                    ktDTD = ConstructDTDString(this._edidContentDTO.CEABlock.DetailedTimingDescriptors[ceaDTDPosition - 1], k);
                }
            }
            else
            {
                // Only reached for k of zero or less, which the caller's 0x81 to 0x90 range never
                // produces.
                throw new ArgumentOutOfRangeException(string.Format("DTD {0} does not exist", k));
            }

            return ktDTD;
        }

        private string ConstructDTDString(IDetailedTimingDescriptor dtd, int descriptorNumber)
        {
            // The DTD number follows the label directly, and the vertical frequency is shown as
            // the refresh rate, giving for example the label, "2  (1920 x 1080 @60 " and the Hz
            // label.
            string dtdString = string.Format("{0}{1}  ({2} x {3} @{4} {5})",
                this.ResourceLocator.GetResourceString("Fixed_DTD"), descriptorNumber,
                dtd.ActiveTime[Orientation.Horizontal], dtd.ActiveTime[Orientation.Vertical], dtd.Frequency[Orientation.Vertical],
                this.ResourceLocator.GetResourceString("Fixed_Hz"));

            return dtdString;
        }

        /// <summary>
        /// Checks to see if the DTD at the second position in the VESA block is of the type "Detailed Timing Descriptor".
        /// </summary>
        /// <returns>Returns true if the second position DTD in VESA block is of type "Detailed Timing Descriptor", else false.</returns>
        private bool CheckIfSecondDTDIsPresentInVesaBlock()
        {
            bool isDTDPresentInVesaBlock = false;

            // True only when the second VESA descriptor slot holds a detailed timing descriptor
            // rather than another kind of descriptor.
            if (this._edidContentDTO.VESABlock.Descriptors[1] is IDetailedTimingDescriptor)
            {
                isDTDPresentInVesaBlock = true;
            }

            return isDTDPresentInVesaBlock;
        }
    }
}
