using System.Collections.Generic;
using System.ComponentModel;
using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    /// <summary>
    /// Represents the view model for the HDMI Audio Data Block
    /// </summary>
    internal class CEAHDMIAudioDataBlockVM : ViewModel, ICEAHDMIAudioDataBlockVM
    {
        #region Variables

        private readonly ICEAHDMIAudioDataBlock _hdmiAudioDataBlock;

        private IList<ICEAShortAudioDescriptorVM> _audioDescriptors3D;
        private ICEAHDMI3DSpeakerAllocationDescriptorVM _speakerAllocationDescriptor;

        #endregion Variables

        #region Localizable Strings

        /// <summary>
        /// localizable string for section header
        /// </summary>
        private string SectionHeader { get { return ResourceLocator.GetResourceString("Fixed_HdmiAudioDataBlockSectionHeader"); } }
        
        /// <summary>
        /// localizable string for multistram audio
        /// </summary>
        private string MultiStreamAudioLabel { get { return ResourceLocator.GetResourceString("Fixed_MultiStreamAudioLabel"); } }

        /// <summary>
        /// localizable string for max stream count
        /// </summary>
        private string MaxStreamCountLabel { get { return ResourceLocator.GetResourceString("Fixed_MaxStreamCountLabel"); } }
        
        /// <summary>
        /// localizable string for non mixed
        /// </summary>
        private string NonMixedLabel { get { return ResourceLocator.GetResourceString("Fixed_NonMixedLabel"); } }

        /// <summary>
        /// localizable string for audio descriptors
        /// </summary>
        private string AudioDescriptor3DLabel { get { return ResourceLocator.GetResourceString("Fixed_AudioDescriptor3DLabel"); } }

        /// <summary>
        /// localizable string for speaker allocation descriptor
        /// </summary>
        private string SpeakerAllocationDescriptor3DLabel { get { return ResourceLocator.GetResourceString("Fixed_SpeakerAllocationDescriptor3DLabel"); } }

        /// <summary>
        /// localizable string for allocation type
        /// </summary>
        private string AllocationTypeLabel { get { return ResourceLocator.GetResourceString("Fixed_AllocationTypeLabel"); } }

        #endregion Localizable Strings

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CEAHDMIAudioDataBlockVM"/> class
        /// </summary>
        ///  <param name="hdmiAudioDataBlock">Model containing HDMI Audio Data Block object.</param>
        public CEAHDMIAudioDataBlockVM(ICEAHDMIAudioDataBlock hdmiAudioDataBlock)
            : base(ResourceLocatorDefault.Instance)
        {
            _hdmiAudioDataBlock = hdmiAudioDataBlock;
        }

        #endregion Constructor

        #region ICEAHDMIAudioDataBlockVM implementation

        /// <summary>
        /// Gets the audio descriptors.
        /// </summary>
        /// <value>The audio descriptors.</value>
        public IList<ICEAShortAudioDescriptorVM> AudioDescriptors3D
        {
            get { return _audioDescriptors3D ?? (_audioDescriptors3D = InitializeAudioDescriptors()); }
        }

        /// <summary>
        /// Gets the max stream count display string.
        /// </summary>
        /// <value>The max stream count display string.</value>
        public string MaxStreamCount
        {
            get { return StringDisplayHelper.GetDisplayString(GetMaxStreamCountDisplayText(_hdmiAudioDataBlock.MaxStreamCount)); }
        }

        /// <summary>
        /// Gets the non mixed support display string.
        /// </summary>
        /// <value>The non mixed support display string.</value>
        public string NonMixed
        {
            get { return StringDisplayHelper.GetSupportedDisplayString(_hdmiAudioDataBlock.NonMixed); }
        }

        /// <summary>
        /// Is 3d audio descriptor present?
        /// </summary>
        /// <value> <c>true</c> if [is 3d audio descriptor present]; otherwise, <c>false</c>. </value>
        private bool Is3DAudioDescriptorPresent
        {
            get { return _hdmiAudioDataBlock.ShortAudioDescriptors.Count > 0; }
        }


        /// <summary>
        /// Gets the Speaker allocation descriptor VM.
        /// </summary>
        /// <value>The Speaker allocation descriptor VM.</value>
        public ICEAHDMI3DSpeakerAllocationDescriptorVM SpeakerAllocationDescriptor
        {
            get
            {
                if (_hdmiAudioDataBlock.ShortAudioDescriptors.Count > 0 && _speakerAllocationDescriptor == null)
                {
                    _speakerAllocationDescriptor = new CEAHDMI3DSpeakerAllocationDescriptorVM(_hdmiAudioDataBlock.HDMI3DSpeakerAllocationDescriptor);
                }
                return _speakerAllocationDescriptor;
            }
        }
        #endregion ICEAHDMIAudioDataBlockVM implementation

        #region IReportRowContent implementation

        /// <summary>
        /// Generates the report row.
        /// </summary>
        /// <returns>List of IReportRowVM.</returns>
        public IList<IReportRowVM> GenerateReportRowContent()
        {

            var reportRows = new List<IReportRowVM>();
            reportRows.Add(new TitleIndentedVM(SectionHeader));
            reportRows.Add(new RowWith1ColumnVM(MultiStreamAudioLabel));
            reportRows.Add(new RowWith2ColumnsLevel2IndentVM(MaxStreamCountLabel, MaxStreamCount));
            reportRows.Add(new RowWith2ColumnsLevel2IndentVM(NonMixedLabel, NonMixed));

            if (Is3DAudioDescriptorPresent)
            {
                reportRows.Add(new RowWith1ColumnVM(AudioDescriptor3DLabel));

                foreach (var audioDescriptor in AudioDescriptors3D)
                {
                    reportRows.Add(new RowWith4ColumnsLevel2IndentVM(audioDescriptor.AudioFormat, audioDescriptor.MaximumChannels, audioDescriptor.AudioFormatSpecificData, audioDescriptor.SupportedFrequencies));
                }

                reportRows.Add(new RowWith1ColumnVM(SpeakerAllocationDescriptor3DLabel));
                reportRows.Add(new RowWith2ColumnsLevel2IndentVM(AllocationTypeLabel, SpeakerAllocationDescriptor.AllocationType));

                foreach (var speakerAllocation in SpeakerAllocationDescriptor.SpeakerAllocations)
                {
                    reportRows.Add(new RowWith2ColumnsLevel2IndentVM(speakerAllocation.ChannelLabel, speakerAllocation.ChannelDescription));
                }

            }

            reportRows.Add(new TitleIndentedVM(string.Empty));

            return reportRows;
        }

        #endregion IReportRowContent implementation

        #region Private helper methods

        /// <summary>
        /// Gets the max stream count display text.
        /// </summary>
        /// <param name="maxStreamCount">The max stream count.</param>
        /// <returns>System.String.</returns>
        private static string GetMaxStreamCountDisplayText(int maxStreamCount)
        {
            switch (maxStreamCount)
            {
                case 0:
                    return "Multi-Stream Not Supported";
                case 1:
                    return "Multi-Stream Supported w/2 Audio Streams";
                case 2:
                    return "Multi-Stream Supported w/2 or 3 Audio Streams";
                case 3:
                    return "Multi-Stream Supported w/2, 3 or 4 Audio Streams";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Initialize Audio Descriptors
        /// </summary>
        /// <returns>The Audio Descriptor</returns>
        private IList<ICEAShortAudioDescriptorVM> InitializeAudioDescriptors()
        {
            var shortAudioDescriptors = new List<ICEAShortAudioDescriptorVM>();
            if (_hdmiAudioDataBlock.ShortAudioDescriptors == null)
            {
                return shortAudioDescriptors;
            }
            foreach (var audioDescriptor in _hdmiAudioDataBlock.ShortAudioDescriptors)
            {

                var shortAudioDescriptor = audioDescriptor.Value as ICEAShortAudioDescriptorLPCM;
                if (shortAudioDescriptor != null)
                {
                    var cEAHdmiAudioDataBlockVm = new CEAShortAudioDescriptorLpcmVM(shortAudioDescriptor);
                    shortAudioDescriptors.Add(cEAHdmiAudioDataBlockVm);
                }

                var descriptor9To13 = audioDescriptor.Value as ICEAShortAudioDescriptor9To13;

                if (descriptor9To13 != null)
                {
                    var cEAShortAudioDescriptor9To13VM = new CEAShortAudioDescriptor9To13VM(descriptor9To13);
                    shortAudioDescriptors.Add(cEAShortAudioDescriptor9To13VM);
                }
            }
            return shortAudioDescriptors;
        }

        #endregion Private helper methods
    }
}
