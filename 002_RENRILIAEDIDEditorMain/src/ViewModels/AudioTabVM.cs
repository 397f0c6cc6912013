/*
 * Loads the short audio descriptors of every CEA audio data block into two parallel lists: a
 * dirty-tracked model collection and an observable list of descriptor view models. The two lists
 * stay aligned index for index as presets are added and selected entries are removed. Presets are
 * built lazily from a fixed byte table, which is read through the EDID library as if it were an
 * EDID; each preset maps to its parsed descriptor. Applying rewrites the CEA block's audio data
 * blocks from the model list, saves, and calls the owner's callback; discarding only calls the
 * owner's callback.
 */
using RENRILIA.EDIDEditor.Main.Interfaces;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Conditions;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Helpers;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Infrastructure.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    /// <summary>
    /// Edits the short audio descriptors of the CEA audio data blocks (HDMI and DisplayPort formats).
    /// </summary>
    public class AudioTabVM : DirtyableObserverVM, IEdidEditorTabsCommon
    {
        #region Fields

        private readonly DetailedVideoFormat _videoFormat;
        private IEDIDContentDTO _edidContentDTO;
        private Action _applyChanges;
        private Action _discardChanges;
        private readonly ICurrentTabService _currentTabService;
        /// <summary>
        /// Model-side descriptor list. Entry i here always matches entry i of
        /// ShortAudioDescriptors, because removal locates the model entry by the view model's
        /// index.
        /// </summary>
        private readonly DirtyableObserverVM<ICEAShortAudioDescriptor> _shortAudioDescriptors = new DirtyableObserverVM<ICEAShortAudioDescriptor>();
        /// <summary>
        /// Filled as a side effect of the first read of SupportedAudioPresets. AddPreset looks up
        /// the selected preset here, so the preset list must be read before a preset can be added.
        /// </summary>
        private readonly IDictionary<CEAShortAudioDescriptorPreset, ICEAShortAudioDescriptor> _presetDescriptors = new Dictionary<CEAShortAudioDescriptorPreset, ICEAShortAudioDescriptor>();
        /// <summary>
        /// Splits descriptors across blocks when applying. For example, 23 descriptors become
        /// blocks of 10, 10 and 3.
        /// </summary>
        private const int MAX_SADS_IN_ADB = 10;
        private const int ADB_BLOCK_TYPE_TAG_CODE = 1;
        /// <summary>
        /// Each descriptor takes three payload bytes, so a full block of 10 has PayloadLength 30.
        /// </summary>
        private const int SAD_LENGTH = 3;
        /// <summary>
        /// Written to the tab service before apply and discard run, so the audio tab is recorded as
        /// current.
        /// </summary>
        private const int AUDIO_TAB_INDEX = 5;

        /// <summary>
        /// Short audio descriptors (CTA-861 byte layout) offered as presets: LPCM 2 and 8 channels, Dolby Digital,
        /// DTS, Dolby Digital Plus, DTS-HD and Dolby TrueHD.
        /// </summary>
        private static readonly byte[][] PresetDescriptorBytes =
        {
            new byte[] { 0x09, 0x07, 0x07 },
            new byte[] { 0x0F, 0x7F, 0x07 },
            new byte[] { 0x15, 0x07, 0x50 },
            new byte[] { 0x3D, 0x06, 0xC0 },
            new byte[] { 0x57, 0x06, 0x00 },
            new byte[] { 0x5F, 0x7E, 0x00 },
            new byte[] { 0x67, 0x54, 0x00 }
        };

        #endregion Fields

        #region Constructor

        public AudioTabVM(DetailedVideoFormat videoFormat, IEDIDContentDTO edidContentDTO, Action applyChanges, Action discardChanges)
        {
            _videoFormat = videoFormat;
            _edidContentDTO = edidContentDTO;
            _applyChanges = applyChanges;
            _discardChanges = discardChanges;
            ResourceLocator = Infrastructure.Resources.ResourceLocatorDefault.Instance;

            // Attaches the descriptor collection to this observer before it is filled.
            Add(_shortAudioDescriptors);
            // Loading must come before the view model list is used, since that list is built from
            // the collection's contents.
            RetrieveSADsFromAudioDataBlocks();
            SubscribeToEvents();

            _currentTabService = ServiceContainer.Instance.GetService<ICurrentTabService>();
        }

        private void RetrieveSADsFromAudioDataBlocks()
        {
            // With no CEA block, both lists stay empty.
            if (_edidContentDTO.CEABlock == null)
            {
                return;
            }

            foreach (var audioDataBlock in _edidContentDTO.CEABlock.DataBlocks.OfType<ICEAAudioDataBlock>())
            {
                // Descriptors from every audio data block are gathered into one flat list, so
                // block boundaries are not kept.
                _shortAudioDescriptors.AddRange(audioDataBlock.ShortAudioDescriptors.Values);
            }

            // The view models are built only after the collection is full, so both lists line up
            // index for index.
            foreach (var shortAudioDescriptor in _shortAudioDescriptors.DirtyableCollection)
            {
                ShortAudioDescriptors.Add(CreateShortAudioDescriptorVM(shortAudioDescriptor));
            }
        }

        private void SubscribeToEvents()
        {
            this.PropertyChanged += (s, e) =>
            {
                // IsDirty or IsSavable changes re-evaluate the apply and discard enable
                // conditions; otherwise the buttons would keep a stale enabled state.
                if (e.PropertyName == PropertyHelper.GetPropertyName<AudioTabVM>(o => o.IsSavable)
                    || e.PropertyName == PropertyHelper.GetPropertyName<AudioTabVM>(o => o.IsDirty))
                {
                    ApplyChangesCommand.EnableConditions.RaiseConditionsChanged();
                    DiscardChangesCommand.EnableConditions.RaiseConditionsChanged();
                }
            };
        }

        #endregion Constructor

        #region Properties

        private IList<CEAShortAudioDescriptorPreset> _supportedAudioPresets;

        public IList<CEAShortAudioDescriptorPreset> SupportedAudioPresets
        {
            // Built on first read, which also fills the preset-to-descriptor map used by
            // AddPreset.
            get { return _supportedAudioPresets ?? (_supportedAudioPresets = InitializeSupportedAudioPresets()); }
        }

        private CEAShortAudioDescriptorPreset _selectedAudioPreset;

        public CEAShortAudioDescriptorPreset SelectedAudioPreset
        {
            get { return _selectedAudioPreset; }
            set
            {
                if (_selectedAudioPreset != value)
                {
                    _selectedAudioPreset = value;
                    RaisePropertyChanged(() => SelectedAudioPreset);
                    // Adding is enabled only while a preset is selected, so each selection change
                    // re-checks that condition.
                    AddSelectedPresetCommand.EnableConditions.RaiseConditionsChanged();
                }
            }
        }

        private readonly ObservableCollection<ICEAShortAudioDescriptorVM> _shortAudioDescriptorVMs = new ObservableCollection<ICEAShortAudioDescriptorVM>();

        public ObservableCollection<ICEAShortAudioDescriptorVM> ShortAudioDescriptors
        {
            get { return _shortAudioDescriptorVMs; }
        }

        private ICEAShortAudioDescriptorVM _selectedShortAudioDescriptor;

        public ICEAShortAudioDescriptorVM SelectedShortAudioDescriptor
        {
            get { return _selectedShortAudioDescriptor; }
            set
            {
                if (_selectedShortAudioDescriptor != value)
                {
                    _selectedShortAudioDescriptor = value;
                    RaisePropertyChanged(() => SelectedShortAudioDescriptor);
                    // Removal is enabled only while a row is selected.
                    RemoveSelectedPresetCommand.EnableConditions.RaiseConditionsChanged();
                }
            }
        }

        /// <summary>
        /// Consulted only when there is no CEA block, to decide whether applying may create one.
        /// </summary>
        private bool IsDP11Or12Or14
        {
            get
            {
                return _videoFormat == DetailedVideoFormat.DisplayPortVersion11 || _videoFormat == DetailedVideoFormat.DisplayPortVersion12
                    || _videoFormat == DetailedVideoFormat.DisplayPortVersion14;
            }
        }

        #endregion Properties

        #region AddSelectedPreset

        private CommandControl _addSelectedPresetCommand;

        public CommandControl AddSelectedPresetCommand
        {
            get
            {
                return _addSelectedPresetCommand ?? (_addSelectedPresetCommand = InitializeAddSelectedPresetCommand());
            }
        }

        private CommandControl InitializeAddSelectedPresetCommand()
        {
            var command = new CommandControl();
            command.CommandReceiver = new CommandReceiverDelegate(AddPreset);

            command.EnableConditions.AddCondition(new ConditionDelegate(() => SelectedAudioPreset != null));

            return command;
        }

        public void AddPreset(object o)
        {
            // Repeats the command's enable condition for direct calls.
            if (SelectedAudioPreset == null)
            {
                return;
            }

            // The same descriptor object is looked up each time a preset is added.
            var shortAudioDescriptor = _presetDescriptors[SelectedAudioPreset];
            _shortAudioDescriptors.DirtyAdd(shortAudioDescriptor);
            ShortAudioDescriptors.Add(CreateShortAudioDescriptorVM(shortAudioDescriptor));
            // Clearing the selection also disables the add command through the setter.
            SelectedAudioPreset = null;
        }

        #endregion AddSelectedPreset

        #region RemoveSelectedPreset

        private CommandControl _removeSelectedPresetCommand;

        public CommandControl RemoveSelectedPresetCommand
        {
            get
            {
                return _removeSelectedPresetCommand ?? (_removeSelectedPresetCommand = InitializeRemoveSelectedPresetCommand());
            }
        }

        private CommandControl InitializeRemoveSelectedPresetCommand()
        {
            var command = new CommandControl();
            command.CommandReceiver = new CommandReceiverDelegate(RemoveSelectedPresetHandler);

            command.EnableConditions.AddCondition(new ConditionDelegate(() => SelectedShortAudioDescriptor != null));

            return command;
        }

        public void RemoveSelectedPresetHandler(object o)
        {
            // IndexOf gives -1 when nothing is selected or the selection is not in the list.
            int index = ShortAudioDescriptors.IndexOf(SelectedShortAudioDescriptor);
            if (index < 0)
            {
                return;
            }

            // Removing the model entry at the view model's index keeps the two lists aligned.
            _shortAudioDescriptors.DirtyRemoveIdx(index);
            ShortAudioDescriptors.RemoveAt(index);
            SelectedShortAudioDescriptor = null;
        }

        #endregion RemoveSelectedPreset

        #region IEdidEditorTabsCommon Implementation

        public void ApplyChanges(object o)
        {
            // Blocks are rewritten before Save and before the owner's callback, so both see the
            // new audio data blocks.
            ApplyChangesToAudioDataBlocks();
            Save();

            _applyChanges?.Invoke();
        }

        private void ApplyChangesAndUpdateTabIndex(object obj)
        {
            _currentTabService.IndexOfCurrentTab = AUDIO_TAB_INDEX;
            ApplyChanges(obj);
        }

        /// <summary>
        /// Replaces the audio data blocks of the CEA block by blocks holding the edited descriptors, where the first stood.
        /// </summary>
        private void ApplyChangesToAudioDataBlocks()
        {
            // A snapshot of the edited descriptors, taken before the data block list is changed.
            var shortAudioDescriptors = _shortAudioDescriptors.DirtyableCollection.ToList();
            if (_edidContentDTO.CEABlock == null)
            {
                // Without a CEA block, nothing is written when there are no descriptors or when
                // the format is not DisplayPort 1.1, 1.2 or 1.4. Otherwise a CEA block is first
                // built from the DisplayPort template.
                if (shortAudioDescriptors.Count == 0 || !IsDP11Or12Or14)
                {
                    return;
                }
                new CEABlockDpTemplate(_edidContentDTO).Build();
            }

            var dataBlocks = _edidContentDTO.CEABlock.DataBlocks;
            var audioDataBlocksInFile = dataBlocks.OfType<ICEAAudioDataBlock>().ToList();
            // New blocks go where the first old audio block stood, or at the end if there was
            // none. For example, with [Video, Audio, Speaker, Audio] and 12 descriptors,
            // insertIndex is 1. After the audio blocks are removed the list is [Video, Speaker],
            // and inserting gives [Video, Audio(10), Audio(2), Speaker].
            int insertIndex = audioDataBlocksInFile.Count > 0 ? dataBlocks.IndexOf(audioDataBlocksInFile[0]) : dataBlocks.Count;
            foreach (var audioDataBlock in audioDataBlocksInFile)
            {
                dataBlocks.Remove(audioDataBlock);
            }

            for (int first = 0; first < shortAudioDescriptors.Count; first += MAX_SADS_IN_ADB)
            {
                var audioDataBlock = new CEAAudioDataBlock { BlockTypeTag = ADB_BLOCK_TYPE_TAG_CODE };
                foreach (var shortAudioDescriptor in shortAudioDescriptors.Skip(first).Take(MAX_SADS_IN_ADB))
                {
                    // Keys run 0, 1, 2… within each new block.
                    audioDataBlock.ShortAudioDescriptors.Add(audioDataBlock.ShortAudioDescriptors.Count, shortAudioDescriptor);
                }
                audioDataBlock.PayloadLength = audioDataBlock.ShortAudioDescriptors.Count * SAD_LENGTH;
                dataBlocks.Insert(insertIndex++, audioDataBlock);
            }

            // Basic audio support is set to Yes exactly when at least one descriptor remains.
            _edidContentDTO.CEABlock.DisplaySupport.BasicAudio = shortAudioDescriptors.Count > 0 ? Supported.Yes : Supported.No;
        }

        private CommandControl _applyChangesCommand;

        public CommandControl ApplyChangesCommand
        {
            get
            {
                return _applyChangesCommand ?? (_applyChangesCommand = InitializeApplyChangesCommand());
            }
        }

        private CommandControl InitializeApplyChangesCommand()
        {
            var command = new CommandControl();
            command.CommandReceiver = new CommandReceiverDelegate(ApplyChangesAndUpdateTabIndex);

            // Apply is enabled only while there are unapplied edits.
            command.EnableConditions.AddCondition(new ConditionDelegate(() => IsDirty));

            return command;
        }

        private CommandControl _discardChangesCommand;

        public CommandControl DiscardChangesCommand
        {
            get
            {
                return _discardChangesCommand ?? (_discardChangesCommand = InitializeDiscardChangesCommand());
            }
        }

        private CommandControl InitializeDiscardChangesCommand()
        {
            var command = new CommandControl();
            command.CommandReceiver = new CommandReceiverDelegate(DiscardChanges);

            command.EnableConditions.AddCondition(new ConditionDelegate(() => IsDirty));

            return command;
        }

        private void DiscardChanges(object obj)
        {
            _currentTabService.IndexOfCurrentTab = AUDIO_TAB_INDEX;
            // Resetting the lists is left to the owner's callback; this method changes no local
            // state besides the tab index.
            _discardChanges?.Invoke();
        }

        #endregion IEdidEditorTabsCommon Implementation

        #region Private Methods

        /// <summary>
        /// Creates the view model the report shows for the descriptor.
        /// </summary>
        private static ICEAShortAudioDescriptorVM CreateShortAudioDescriptorVM(ICEAShortAudioDescriptor shortAudioDescriptor)
        {
            // Wraps the descriptor in a throwaway block at key 0, so the block view model builds
            // the descriptor view model; First() takes that single one.
            var audioDataBlock = new CEAAudioDataBlock();
            audioDataBlock.ShortAudioDescriptors.Add(0, shortAudioDescriptor);
            return new CEAAudioDataBlockVM(audioDataBlock).ShortAudioDescriptorsVM.First();
        }

        private IList<CEAShortAudioDescriptorPreset> InitializeSupportedAudioPresets()
        {
            var presets = new List<CEAShortAudioDescriptorPreset>();
            foreach (var shortAudioDescriptor in ReadPresetDescriptors())
            {
                var shortAudioDescriptorVM = CreateShortAudioDescriptorVM(shortAudioDescriptor);
                // A preset copies the descriptor's displayed fields from its view model.
                var preset = new CEAShortAudioDescriptorPreset
                {
                    AudioFormat = shortAudioDescriptorVM.AudioFormat,
                    MaximumChannels = shortAudioDescriptorVM.MaximumChannels,
                    SupportedFrequencies = shortAudioDescriptorVM.SupportedFrequencies,
                    AudioFormatSpecificData = shortAudioDescriptorVM.AudioFormatSpecificData
                };
                // The map ties each preset object to its parsed descriptor, for AddPreset.
                _presetDescriptors.Add(preset, shortAudioDescriptor);
                presets.Add(preset);
            }

            return presets;
        }

        /// <summary>
        /// Reads the preset descriptors the way an EDID's are read: an EDID whose CEA block holds one audio data block
        /// with the preset bytes goes through the EDID library and the audio data block builder.
        /// </summary>
        private static IEnumerable<ICEAShortAudioDescriptor> ReadPresetDescriptors()
        {
            const int blockSize = 128;
            // With seven three-byte presets this is 21. It must stay at or below 31 to fit the
            // 5-bit length field, which allows up to ten presets.
            int payloadLength = PresetDescriptorBytes.Length * SAD_LENGTH;
            // A base block plus one extension block, each 128 bytes.
            var buffer = new byte[2 * blockSize];
            // Offset 126 of the base block holds the extension count, set here to one.
            buffer[blockSize - 2] = 1;
            buffer[blockSize] = 0x02;
            buffer[blockSize + 1] = 0x03;
            // Detailed timings would start just past the one data block: 4 header bytes, plus 1
            // block header, plus 21 payload bytes, gives 26.
            buffer[blockSize + 2] = (byte)(5 + payloadLength);
            // The block header puts the tag in bits 5 to 7 and the length in bits 0 to 4. For
            // example, (1 << 5) | 21 = 53.
            buffer[blockSize + 4] = (byte)((ADB_BLOCK_TYPE_TAG_CODE << 5) | payloadLength);
            for (int i = 0; i < PresetDescriptorBytes.Length; i++)
            {
                // Preset i starts at byte 133 + 3i, right after the block header.
                PresetDescriptorBytes[i].CopyTo(buffer, blockSize + 5 + i * SAD_LENGTH);
            }

            var edid = new Lanterex.EDIDLib.EDID(Lanterex.EDIDLib.EDIDSource.File);
            edid.CreateEDID(buffer);
            // A fresh CEA block gives the builder a place to add the parsed audio data block.
            var presetContent = new EDIDContentDTO(buffer) { CEABlock = new CEABlock() };
            new CEAAudioDataBlockBuilder(presetContent, edid.Blocks.CEA861Blocks[0].Segments.CEAAudioDataBlock).Build();

            // Returns the descriptors exactly as the builder produced them from the parsed block.
            return presetContent.CEABlock.DataBlocks.OfType<ICEAAudioDataBlock>().SelectMany(x => x.ShortAudioDescriptors.Values);
        }

        #endregion Private Methods

        #region CleanUp And Dispose

        protected override void CleanUp()
        {
            base.CleanUp();
            // After base cleanup, the references to the EDID content and the owner's callbacks are
            // dropped.
            _edidContentDTO = null;
            _applyChanges = null;
            _discardChanges = null;
        }

        #endregion CleanUp And Dispose
    }
}
