/*
 * View model for the CE timings tab. It loads short video descriptors from the CEA extension's
 * video data blocks, YCbCr 4:2:0 video and capability-map blocks and HDMI vendor-specific block
 * into one EditableCETimingsVM, and keeps a reference to each block it found. The view adds,
 * removes and reorders presets through lazily built commands, whose enabled state is re-checked
 * when the selection, IsDirty or IsSavable changes. ApplyChanges writes the edited lists back into
 * those blocks in a fixed order, creating or removing blocks as needed. It then may drop an empty
 * DisplayPort CEA block, calls the base Save and invokes the caller's apply callback.
 */
using RENRILIA.EDIDEditor.Main.Interfaces;
using RENRILIA.EDIDEditor.Main.ViewModels.EditingTabs;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.EDIDEditor.Service;
using RENRILIA.Infrastructure.Conditions;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Helpers;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Infrastructure.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public class CETimingsTabVM : DirtyableObserverVM, ICETimingsTabVM
    {
        #region Fields

        /// <summary>
        /// Presets for the current video format. EditableCETimings is built from this list on first
        /// access, so the constructor must set it before anything reads EditableCETimings.
        /// </summary>
        private readonly IList<CEAShortVideoDescriptorPreset> _supportedCEPresets;
        /// <summary>
        /// Video data blocks found on load, plus any created on apply. They are refilled in list
        /// order, so the first block gets the first 31 descriptors, the second the next 31, and so
        /// on.
        /// </summary>
        private IList<ICEAVideoDataBlock> _videoDataBlocksInFile = new List<ICEAVideoDataBlock>();
        /// <summary>
        /// The capability-map block found on load (the last one wins if several exist), or the one
        /// created on apply; null when the file has none.
        /// </summary>
        private ICEAYCbCr420CapabilityMapDataBlock _420CapabilityMapDataBlock;
        /// <summary>
        /// The YCbCr 4:2:0 video data block found on load, or the one created on apply; null when
        /// the file has none.
        /// </summary>
        private ICEAYCbCr420VideoDataBlock _420VideoDataBlock;
        /// <summary>
        /// The HDMI vendor-specific block found on load. Apply never creates one, so HDMI-only
        /// descriptors are written back only when the file already had this block.
        /// </summary>
        private ICEAHDMIVendorSpecificDataBlock _hdmiVendorSpecificDataBlock;
        private DetailedVideoFormat _videoFormat;
        private IEDIDContentDTO _edidContentDTO;
        /// <summary>
        /// Caller callbacks run at the end of ApplyChanges and DiscardChanges.
        /// </summary>
        private Action _applyChanges;
        private Action _discardChanges;
        /// <summary>
        /// Each descriptor adds one byte to a block's payload, and a CEA data block header's length
        /// field holds at most 31, so no video data block gets more than 31 descriptors.
        /// </summary>
        private const int MAX_SVDS_IN_VDB = 31;
        /// <summary>
        /// Tag code 2 marks a Video Data Block in the CEA data block header; it is set on every
        /// video data block this class creates.
        /// </summary>
        private const int VDB_BLOCK_TYPE_TAG_CODE = 2;
        private const int VDB_EXTENDED_TAG_CODE = 33;

        #endregion Fields

        #region Commands

        private CommandControl _applyChangesCommand;
        private CommandControl _discardChangesCommand;
        /// <summary>
        /// Resolved from ServiceContainer in the constructor; apply and discard both set its tab
        /// index to 3.
        /// </summary>
        private ICurrentTabService _currentTabService;

        #endregion Commands

        #region Constructor

        /// <summary>
        /// Statement order matters here. The presets must exist before
        /// RetrieveSVDsFromVideoDataBlock first touches EditableCETimings. _selectedCondition must
        /// be assigned before the remove and move commands are first read, because they add it as
        /// their enable condition.
        /// </summary>
        public CETimingsTabVM(DetailedVideoFormat videoFormat, IEDIDContentDTO edidContentDTO,
            Action applyChanges, Action discardChanges)
        {
            _videoFormat = videoFormat;
            _edidContentDTO = edidContentDTO;
            _applyChanges = applyChanges;
            _discardChanges = discardChanges;
            var cePresetService = new CETimingPresetService(_videoFormat);
            _supportedCEPresets = cePresetService.GetSupportedPresets;
            _supportedCEPresets420 = cePresetService.GetSupportedPresets420;
            RetrieveSVDsFromVideoDataBlock();
            // Hands the filled EditableCETimings to the base class's Add.
            Add(EditableCETimings);
            SubscribeToEvents();
            _currentTabService = ServiceContainer.Instance.GetService<ICurrentTabService>();

            // This one condition object is shared by the remove, move-up and move-down commands,
            // so raising it once updates all three.
            _selectedCondition = new ConditionDelegate(() => SelectedPresetInSVDList != null);
        }

        /// <summary>
        /// Loads the editable lists only for DisplayPort 1.1/1.2/1.4 and HDMI 1.3–2.1 formats with
        /// a CEA block. For any other format the editor starts empty. A block is tested against
        /// every interface, so it can feed more than one list.
        /// </summary>
        private void RetrieveSVDsFromVideoDataBlock()
        {
            if (IsHdmiOrDp && _edidContentDTO.CEABlock != null
                && _edidContentDTO.CEABlock.DataBlocks != null)
            {
                foreach (ICEADataBlock block in _edidContentDTO.CEABlock.DataBlocks)
                {
                    var videoDataBlock = block as ICEAVideoDataBlock;
                    if (videoDataBlock != null)
                    {
                        EditableCETimings.AddVideoDescriptors(videoDataBlock);
                        _videoDataBlocksInFile.Add(videoDataBlock);
                    }
                    var yuv420CapabilityMapBlock = block as ICEAYCbCr420CapabilityMapDataBlock;
                    if (yuv420CapabilityMapBlock != null)
                    {
                        // The capability map holds indexes into the SVD list rather than
                        // descriptors, so they go to the compatible-index list.
                        IList<int> svds = yuv420CapabilityMapBlock.ShortVideoDescriptorIndexes;
                        EditableCETimings.AddCompatibleSVDs(svds);
                        _420CapabilityMapDataBlock = yuv420CapabilityMapBlock;
                    }
                    var yuv420VideoBlock = block as ICEAYCbCr420VideoDataBlock;
                    if (yuv420VideoBlock != null)
                    {
                        EditableCETimings.AddVideoDescriptors(yuv420VideoBlock);
                        _420VideoDataBlock = yuv420VideoBlock;
                    }
                    var hdmivsdb = block as ICEAHDMIVendorSpecificDataBlock;
                    if (hdmivsdb != null)
                    {
                        EditableCETimings.AddVideoDescriptors(hdmivsdb);
                        _hdmiVendorSpecificDataBlock = hdmivsdb;
                    }
                }
            }
        }

        /// <summary>
        /// For DisplayPort formats with no CEA extension, a template CEA block is built. This lets
        /// the later apply steps add data blocks to it; for HDMI formats CEABlock is used as-is.
        /// </summary>
        private void CheckIfCEANeedsToBeAdded()
        {
            if (_edidContentDTO.CEABlock == null && IsDP11Or12Or14)
            {
                new CEABlockDpTemplate(_edidContentDTO).Build();
            }
        }

        /// <summary>
        /// Runs only when the main SVD list is dirty. With descriptors present it refills existing
        /// blocks, then adds blocks for any overflow. With none it removes every video data block.
        /// In both cases it finishes by deleting any video data block left with no descriptors. It
        /// relies on CEABlock being non-null when descriptors exist.
        /// </summary>
        private void ApplyChangesToVideoDataBlock()
        {
            bool shouldSkipRemovalOfBlocks = false;
            if (EditableCETimings.ShortVideoDescriptorsOrigIsDirty)
            {
                int svdCount = EditableCETimings.ShortVideoDescriptorsOrig.Count();
                if (svdCount != 0)
                {
                    // With no blocks in the file, svdCount / 31 + 1 blocks are created. For 40
                    // SVDs that is 2 blocks (31 + 9). For 31 SVDs it is also 2, and the second
                    // stays empty, so the empty-block sweep below removes it.
                    if (_videoDataBlocksInFile.Count == 0)
                    {
                        shouldSkipRemovalOfBlocks = true;
                        int numOfBlocksNeeded = (svdCount / MAX_SVDS_IN_VDB) + 1;
                        for (int blockCount = 0; blockCount < numOfBlocksNeeded; blockCount++)
                        {
                            var newBlock = new CEAVideoDataBlock();
                            newBlock.BlockTypeTag = VDB_BLOCK_TYPE_TAG_CODE;
                            newBlock.ExtendedTag = VDB_EXTENDED_TAG_CODE;
                            _videoDataBlocksInFile.Add(newBlock);
                            _edidContentDTO.CEABlock.DataBlocks.Add(newBlock);
                        }
                    }
                    var svdCounter = 0;

                    //add up to MAX_SVDS_IN_VDB svds to each block
                    // and update that block's payload length
                    foreach (var vdb in _videoDataBlocksInFile)
                    {
                        vdb.ShortVideoDescriptors.Clear();
                        vdb.PayloadLength = 0;

                        for (var svdCount2 = 0; svdCount2 < MAX_SVDS_IN_VDB; svdCount2++)
                        {
                            if (svdCounter == svdCount)
                            {
                                break;
                            }
                            vdb.ShortVideoDescriptors.Add(EditableCETimings.ShortVideoDescriptorsOrig.ElementAt(svdCounter++));
                            vdb.PayloadLength++;
                        }
                    }

                    // Handles descriptors that did not fit into the existing blocks. With one
                    // existing block and 45 SVDs, the block takes 31 and this loop appends one new
                    // block holding the remaining 14.
                    while (svdCounter < svdCount)
                    {
                        ICEAVideoDataBlock block = new CEAVideoDataBlock();
                        block.BlockTypeTag = VDB_BLOCK_TYPE_TAG_CODE;
                        block.ExtendedTag = VDB_EXTENDED_TAG_CODE;

                        for (int remainderDex = 0; remainderDex < MAX_SVDS_IN_VDB && svdCounter < svdCount; remainderDex++)
                        {
                            block.ShortVideoDescriptors.Add(EditableCETimings.ShortVideoDescriptorsOrig.ElementAt(svdCounter));
                            svdCounter++;
                            block.PayloadLength++;
                        }

                        _videoDataBlocksInFile.Add(block);

                        _edidContentDTO.CEABlock.DataBlocks.Add(block);
                    }
                }
                else if (_videoDataBlocksInFile.Count != 0)
                {
                    if (!shouldSkipRemovalOfBlocks)
                    {
                        // ToList takes a copy so blocks can be removed from DataBlocks while
                        // iterating.
                        foreach (var block in _edidContentDTO.CEABlock.DataBlocks.OfType<ICEAVideoDataBlock>().ToList())
                        {
                            _edidContentDTO.CEABlock.DataBlocks.Remove(block);
                        }
                    }
                }

                //Remove all CEA Datablocks with empty SVDs:
                foreach (var block in _edidContentDTO.CEABlock.DataBlocks.OfType<ICEAVideoDataBlock>().ToList())
                {
                    if (block.ShortVideoDescriptors.Count == 0)
                    {
                        _edidContentDTO.CEABlock.DataBlocks.Remove(block);
                    }
                }
            }
        }

        /// <summary>
        /// Runs when the compatible-index list changed, or when the SVD list changed while any
        /// indexes exist, since those indexes point at SVD positions. It creates the block if
        /// needed and rewrites its indexes. When the list is empty, it removes the first
        /// capability-map block from DataBlocks.
        /// </summary>
        private void ApplyChangesTo420CapabilityMapDataBlock()
        {
            bool isNew = false;
            if (EditableCETimings.CompatSvdsOrigIsDirty || (EditableCETimings.ShortVideoDescriptorsOrigIsDirty && EditableCETimings.CompatSvdsOrig.Any()))
            {
                if (EditableCETimings.CompatSvdsOrig.Count() != 0)
                {
                    if (_420CapabilityMapDataBlock == null)
                    {
                        isNew = true;
                        _420CapabilityMapDataBlock = new CEAYCbCr420CapabilityMapDataBlock();
                        // Tag code 7 is the CEA "use extended tag" code; 15 is the extended tag
                        // written for this block type.
                        _420CapabilityMapDataBlock.BlockTypeTag = 7;
                        _420CapabilityMapDataBlock.ExtendedTag = 15;
                        _edidContentDTO.CEABlock.DataBlocks.Add(_420CapabilityMapDataBlock);
                    }
                    _420CapabilityMapDataBlock.ShortVideoDescriptorIndexes.Clear();
                    // Payload length counts two bytes plus one more for every eight in the last
                    // index. For a last index of 10 that is 2 + 10 / 8 = 3. This assumes the last
                    // element is the largest index; ApplyChanges calls ReorderCompatibleSVDs
                    // before this runs.
                    _420CapabilityMapDataBlock.PayloadLength = 2 + (EditableCETimings.CompatSvdsOrig.Last() / 8);
                    foreach (int svdIndex in EditableCETimings.CompatSvdsOrig)
                    {
                        _420CapabilityMapDataBlock.ShortVideoDescriptorIndexes.Add(svdIndex);
                    }
                }
                else if (_420CapabilityMapDataBlock != null)
                {
                    if (!isNew)
                    {
                        // The first capability-map block in DataBlocks is removed, found by type
                        // rather than by the stored reference.
                        var target = _edidContentDTO.CEABlock.DataBlocks.OfType<ICEAYCbCr420CapabilityMapDataBlock>().First();
                        int rep = _edidContentDTO.CEABlock.DataBlocks.IndexOf(target);
                        _edidContentDTO.CEABlock.DataBlocks.RemoveAt(rep);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the capability-map logic for the 4:2:0 video data block, but only reacts to
        /// changes in the 4:2:0 descriptor list.
        /// </summary>
        private void ApplyChangesTo420VideoDataBlock()
        {
            bool isNew = false;
            if (EditableCETimings.ShortVideoDescriptors420OrigIsDirty)
            {
                if (EditableCETimings.ShortVideoDescriptors420Orig.Count() != 0)
                {
                    if (_420VideoDataBlock == null)
                    {
                        isNew = true;
                        _420VideoDataBlock = new CEAYCbCr420VideoDataBlock();
                        _420VideoDataBlock.BlockTypeTag = 7;
                        _420VideoDataBlock.ExtendedTag = 14;
                        _edidContentDTO.CEABlock.DataBlocks.Add(_420VideoDataBlock);
                    }
                    _420VideoDataBlock.ShortVideoDescriptors.Clear();
                    // One byte per descriptor plus one extra byte, so three descriptors give a
                    // payload length of 4.
                    _420VideoDataBlock.PayloadLength = EditableCETimings.ShortVideoDescriptors420Orig.Count() + 1;
                    foreach (IShortVideoDescriptor svd in EditableCETimings.ShortVideoDescriptors420Orig)
                    {
                        _420VideoDataBlock.ShortVideoDescriptors.Add(svd);
                    }
                }
                else if (_420VideoDataBlock != null)
                {
                    if (!isNew)
                    {
                        var target = _edidContentDTO.CEABlock.DataBlocks.Where(x => x is ICEAYCbCr420VideoDataBlock).First();
                        int rep = _edidContentDTO.CEABlock.DataBlocks.IndexOf(target);
                        _edidContentDTO.CEABlock.DataBlocks.RemoveAt(rep);
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the HDMI video descriptors of an existing vendor-specific block and adjusts its
        /// payload length by the change in descriptor count. When descriptors are added and the
        /// block had no HDMI video section, header bytes are also counted.
        /// </summary>
        private void ApplyChangesToHdmiVendorSpecificVideoDataBlock()
        {
            if (_hdmiVendorSpecificDataBlock != null)
            {
                var svdCountBefore = _hdmiVendorSpecificDataBlock.HDMIVideoDescriptors.Count;

                if (EditableCETimings.ShortVideoDescriptorsHdmiHsdb.Count() != 0)
                {
                    // The list is reordered before it is copied, so the block receives descriptors
                    // in the order ReorderHdmiHsdb leaves them.
                    EditableCETimings.ReorderHdmiHsdb();
                    _hdmiVendorSpecificDataBlock.HDMIVideoDescriptors.Clear();
                    if (!_hdmiVendorSpecificDataBlock.IsHdmiVideoPresent && _hdmiVendorSpecificDataBlock.PayloadLength > 7)
                    { // The flags byte exists; add the 3D flags and VIC length header bytes
                        _hdmiVendorSpecificDataBlock.PayloadLength += 2;
                    }
                    _hdmiVendorSpecificDataBlock.IsHdmiVideoPresent = true;
                    foreach (IShortVideoDescriptor svd in EditableCETimings.ShortVideoDescriptorsHdmiHsdb)
                    {
                        _hdmiVendorSpecificDataBlock.HDMIVideoDescriptors.Add(svd);
                    }
                    // A 7-byte payload gets 3 extra bytes before the count change is added.
                    // Tracing it: payload 7, flag off, 0 descriptors before and 2 after gives 7 +
                    // 3 + 2 = 12. Payload 9, flag off, gives 9 + 2 + 2 = 13.
                    if (_hdmiVendorSpecificDataBlock.PayloadLength == 7)
                    {
                        _hdmiVendorSpecificDataBlock.PayloadLength += 3;
                    }
                }
                else
                {
                    // Clearing leaves IsHdmiVideoPresent and the header bytes as they were. The
                    // payload shrinks only by the number of removed descriptors.
                    _hdmiVendorSpecificDataBlock.HDMIVideoDescriptors.Clear();
                }

                // The difference is taken after the list is rewritten, so it is negative when
                // descriptors were removed.
                var payloadChange = _hdmiVendorSpecificDataBlock.HDMIVideoDescriptors.Count - svdCountBefore;
                _hdmiVendorSpecificDataBlock.PayloadLength += payloadChange;
            }
        }

        /// <summary>
        /// For HDMI 2.1 only: when both 4:2:0 lists are empty, the 30-, 36- and 48-bit 4:2:0 deep
        /// colour flags on every HDMI Forum vendor-specific block are set to No. Other fields of
        /// that block are left alone.
        /// </summary>
        private void ApplyChangesToHdmiForumVsdb()
        {
            if (_videoFormat == DetailedVideoFormat.HDMIv21)
            {
                if (EditableCETimings.ShortVideoDescriptors420Orig.Count() == 0
                    && EditableCETimings.CompatSvdsOrig.Count() == 0)
                {
                    if (_edidContentDTO.CEABlock != null && _edidContentDTO.CEABlock.DataBlocks != null)
                    {
                        foreach (ICEADataBlock block in _edidContentDTO.CEABlock.DataBlocks)
                        {
                            var hdmiforumVsdb = block as ICEAHDMIForumVendorSpecificDataBlock;
                            if (hdmiforumVsdb != null)
                            {
                                hdmiforumVsdb.DC30Bit420 = Supported.No;
                                hdmiforumVsdb.DC36Bit420 = Supported.No;
                                hdmiforumVsdb.DC48Bit420 = Supported.No;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on every apply whether or not anything changed, and removes only the first Video
        /// Format Preference data block found.
        /// </summary>
        private void FindAndDeleteVideoFormatPreferenceDataBlockIfItExists()
        {
            int indexOfVFPDB = -1;
            if (_edidContentDTO.CEABlock != null)
            {
                if (_edidContentDTO.CEABlock.DataBlocks.Any(x => x is IVideoFormatPreferenceDataBlock))
                {
                    var approprateBlock = _edidContentDTO.CEABlock.DataBlocks.First(x => x is IVideoFormatPreferenceDataBlock);
                    indexOfVFPDB = _edidContentDTO.CEABlock.DataBlocks.IndexOf(approprateBlock);
                }
            }
            if (indexOfVFPDB != -1)
            {
                _edidContentDTO.CEABlock.DataBlocks.RemoveAt(indexOfVFPDB);
            }
        }

        /// <summary>
        /// CEA creation comes first so the later steps have a block to add to. The video data block
        /// step runs before the capability-map step, which checks the SVD list's dirty state.
        /// </summary>
        private void ApplyChangesToBlocks()
        {
            CheckIfCEANeedsToBeAdded();
            ApplyChangesToVideoDataBlock();
            ApplyChangesTo420CapabilityMapDataBlock();
            ApplyChangesTo420VideoDataBlock();
            ApplyChangesToHdmiVendorSpecificVideoDataBlock();
            ApplyChangesToHdmiForumVsdb();
            FindAndDeleteVideoFormatPreferenceDataBlockIfItExists();
        }

        /// <summary>
        /// For DisplayPort formats only: a CEA block with no detailed timings, no data blocks and
        /// basic audio set to No is dropped. The VESA block's extension count is lowered by one to
        /// match.
        /// </summary>
        private void RemoveCeaBlockIfEmpty()
        {
            if (IsDP11Or12Or14)
            {
                if (_edidContentDTO.CEABlock != null)
                {
                    if (_edidContentDTO.CEABlock.DetailedTimingDescriptors == null
                        || _edidContentDTO.CEABlock.DetailedTimingDescriptors.Count == 0)
                    {
                        if (_edidContentDTO.CEABlock.DataBlocks == null
                        || _edidContentDTO.CEABlock.DataBlocks.Count == 0)
                        {
                            if (_edidContentDTO.CEABlock.DisplaySupport.BasicAudio == Supported.No)
                            {
                                _edidContentDTO.CEABlock = null;
                                _edidContentDTO.VESABlock.ExtensionBlock -= 1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the current tab index to 3 before applying; this is the command's receiver, while
        /// ApplyChanges can also be called directly.
        /// </summary>
        private void ApplyChangesAndUpdateTabIndex(object obj)
        {
            _currentTabService.IndexOfCurrentTab = 3;
            ApplyChanges(obj);
        }

        /// <summary>
        /// ReorderCompatibleSVDs must run before the blocks are rebuilt, because the capability-map
        /// payload length reads the last index. RemoveCeaBlockIfEmpty runs after the block steps so
        /// that their removals are counted. Save runs before the callback.
        /// </summary>
        public void ApplyChanges(object o)
        {
            EditableCETimings.ReorderCompatibleSVDs();
            ApplyChangesToBlocks();
            RaisePropertyChanged(() => EditableCETimings);
            RemoveCeaBlockIfEmpty();
            Save();

            _applyChanges?.Invoke();
        }

        /// <summary>
        /// Built on first read; the enable condition makes Apply available only while the view
        /// model is dirty.
        /// </summary>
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

            // This condition is checked again whenever SubscribeToEvents sees IsDirty or IsSavable
            // change.
            command.EnableConditions.AddCondition(new ConditionDelegate(() => IsDirty));

            return command;
        }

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

        /// <summary>
        /// Only sets the tab index and calls the caller's discard callback; no block is touched
        /// here.
        /// </summary>
        private void DiscardChanges(object obj)
        {
            _currentTabService.IndexOfCurrentTab = 3;
            _discardChanges?.Invoke();
        }

        /// <summary>
        /// Apply and Discard enable conditions do not track IsDirty themselves. This handler
        /// re-raises them whenever IsDirty or IsSavable reports a change.
        /// </summary>
        private void SubscribeToEvents()
        {
            this.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == PropertyHelper.GetPropertyName<CETimingsTabVM>(o => o.IsSavable)
                    || e.PropertyName == PropertyHelper.GetPropertyName<CETimingsTabVM>(o => o.IsDirty))
                {
                    ApplyChangesCommand.EnableConditions.RaiseConditionsChanged();
                    DiscardChangesCommand.EnableConditions.RaiseConditionsChanged();
                }
            };
        }

        #endregion Constructor

        #region Public Functions

        /// <summary>
        /// True for HDMI 1.4, 2.0 and 2.1; HDMI 1.3 and all DisplayPort formats give false.
        /// </summary>
        public bool SupportsYUV420Block
        {
            get
            {
                return _videoFormat == DetailedVideoFormat.HDMIv14 ||
                    _videoFormat == DetailedVideoFormat.HDMIv21 ||
                    _videoFormat == DetailedVideoFormat.HDMIv20;
            }
        }

        /// <summary>
        /// Gates loading in RetrieveSVDsFromVideoDataBlock; formats outside DisplayPort 1.1/1.2/1.4
        /// and HDMI 1.3–2.1 give false.
        /// </summary>
        private bool IsHdmiOrDp
        {
            get
            {
                if (!(_videoFormat == DetailedVideoFormat.DisplayPortVersion11
                    || _videoFormat == DetailedVideoFormat.DisplayPortVersion12
                    || _videoFormat == DetailedVideoFormat.DisplayPortVersion14
                    || _videoFormat == DetailedVideoFormat.HDMIv13
                    || _videoFormat == DetailedVideoFormat.HDMIv14
                    || _videoFormat == DetailedVideoFormat.HDMIv21
                    || _videoFormat == DetailedVideoFormat.HDMIv20))
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsDP11Or12Or14
        {
            get
            {
                return _videoFormat == DetailedVideoFormat.DisplayPortVersion11 || _videoFormat == DetailedVideoFormat.DisplayPortVersion12
                    || _videoFormat == DetailedVideoFormat.DisplayPortVersion14;
            }
        }

        #region Properties
        private EditableCETimingsVM _editableCETimingsVM;

        /// <summary>
        /// Created on first read from _supportedCEPresets.
        /// </summary>
        public EditableCETimingsVM EditableCETimings
        {
            get { return _editableCETimingsVM ?? (_editableCETimingsVM = new EditableCETimingsVM(_supportedCEPresets)); }
        }

        public IList<CEAShortVideoDescriptorPreset> SupportedCEPresets
        {
            get { return _supportedCEPresets; }
        }

        private readonly IList<CEAYUV420Preset> _supportedCEPresets420;
        public IList<CEAYUV420Preset> SupportedCEPresets420
        {
            get { return _supportedCEPresets420; }
        }

        public static int PresetItemHeight
        {
            get { return 18; }
        }

        /// <summary>
        /// The preset drop-down is sized for 21 rows of 18 units, 18 × 21 = 378.
        /// </summary>
        public static int MaxPresetSelectionHeight
        {
            get { return PresetItemHeight * 21; }
        }

        private CEAShortVideoDescriptorVM _selectedPresetInSVDList;

        /// <summary>
        /// Setting a new value re-raises the condition shared by the remove, move-up and move-down
        /// commands.
        /// </summary>
        public CEAShortVideoDescriptorVM SelectedPresetInSVDList
        {
            get { return _selectedPresetInSVDList; }
            set
            {
                if (_selectedPresetInSVDList != value)
                {
                    _selectedPresetInSVDList = value;
                    RaisePropertyChanged(() => SelectedPresetInSVDList);
                    _selectedCondition.RaiseConditionChanged();
                    
                }
            }
        }

        private CEAShortVideoDescriptorVM _selectedPresetInSVDList420;

        public CEAShortVideoDescriptorVM SelectedPresetInSVDList420
        {
            get { return _selectedPresetInSVDList420; }
            set
            {
                if (_selectedPresetInSVDList420 != value)
                {
                    _selectedPresetInSVDList420 = value;
                    RaisePropertyChanged(() => SelectedPresetInSVDList420);
                    RemoveSelectedPreset420Command.EnableConditions.RaiseConditionsChanged();
                    
                }
            }
        }

        private CEAShortVideoDescriptorPreset _selectedCETimingPreset;

        /// <summary>
        /// No equality check, so every assignment raises PropertyChanged. IsNativeAvailable follows
        /// the preset's CanBeNative only for non-null values; assigning null leaves it unchanged,
        /// which is why AddPreset resets it explicitly.
        /// </summary>
        public CEAShortVideoDescriptorPreset SelectedCETimingPreset
        {
            get { return _selectedCETimingPreset; }
            set
            {
                _selectedCETimingPreset = value;
                if (_selectedCETimingPreset != null)
                {
                    IsNativeAvailable = _selectedCETimingPreset.CanBeNative;
                }
                RaisePropertyChanged(() => SelectedCETimingPreset);
                AddSelectedPresetCommand.EnableConditions.RaiseConditionsChanged();
            }
        }

        private CEAYUV420Preset _selectedCETimingPreset420;

        public CEAYUV420Preset SelectedCETimingPreset420
        {
            get { return _selectedCETimingPreset420; }
            set
            {
                if (_selectedCETimingPreset420 != value)
                {
                    _selectedCETimingPreset420 = value;
                    RaisePropertyChanged(() => SelectedCETimingPreset420);
                    AddSelectedPreset420Command.EnableConditions.RaiseConditionsChanged();
                    
                }
            }
        }

        private bool _isNativeAvailable;

        public bool IsNativeAvailable
        {
            get { return _isNativeAvailable; }
            set
            {
                if (_isNativeAvailable != value)
                {
                    _isNativeAvailable = value;
                    RaisePropertyChanged(() => IsNativeAvailable);
                }
            }
        }

        private bool _isNativeChecked;

        public bool IsNativeChecked
        {
            get { return _isNativeChecked; }
            set
            {
                if (_isNativeChecked != value)
                {
                    _isNativeChecked = value;
                    RaisePropertyChanged(() => IsNativeChecked);
                }
            }
        }

        #endregion Properties

        #region AddSelectedPreset

        private CommandControl _addSelectedPreset;

        public CommandControl AddSelectedPresetCommand
        {
            get
            {
                return _addSelectedPreset ?? (_addSelectedPreset = InitializeAddSelectedPresetCommand());
            }
        }

        private CommandControl InitializeAddSelectedPresetCommand()
        {
            var command = new CommandControl();
            command.CommandReceiver = new CommandReceiverDelegate(AddPreset);

            command.EnableConditions.AddCondition(new ConditionDelegate(() => SelectedCETimingPreset != null));

            return command;
        }

        /// <summary>
        /// Writes Native on the selected preset object itself, then hands it to AddPresetToList and
        /// resets the selection and native checkbox state.
        /// </summary>
        public void AddPreset(object o)
        {
            if (SelectedCETimingPreset == null)
            {
                return;
            }
            // Native becomes 1 only when the box is checked and the VIC is at most 64. A checked
            // VIC 97 still gets 0, as do all unchecked presets.
            SelectedCETimingPreset.Native = IsNativeChecked && SelectedCETimingPreset.VideoIdentificationCode <= 64 ? 1 : 0;

            EditableCETimings.AddPresetToList(SelectedCETimingPreset);
            SelectedCETimingPreset = null;
            IsNativeChecked = false;
            IsNativeAvailable = false;
            RaisePropertyChanged(() => EditableCETimings);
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

            command.EnableConditions.AddCondition(_selectedCondition);

            return command;
        }

        public void RemoveSelectedPresetHandler(object o)
        {
            if (SelectedPresetInSVDList == null)
            {
                return;
            }

            EditableCETimings.RemovePresetFromList(SelectedPresetInSVDList);
            SelectedPresetInSVDList = null;
            RaisePropertyChanged(() => EditableCETimings);
        }

        #endregion RemoveSelectedPreset

        #region MoveUpSelectedPreset
        private CommandControl _moveUpSelectedPreset;
        private ConditionDelegate _selectedCondition;

        public CommandControl MoveUpSelectedPreset
        {
            get
            {
                return _moveUpSelectedPreset ?? (_moveUpSelectedPreset = InitializeMoveUpSelectedPresetCommand());
            }
        }

        private CommandControl InitializeMoveUpSelectedPresetCommand()
        {
            var command = new CommandControl();
            command.CommandReceiver = new CommandReceiverDelegate(MoveUpPreset);

            command.EnableConditions.AddCondition(_selectedCondition);

            return command;
        }

        /// <summary>
        /// The VIC is saved first so the selection can be found again after the move; the same view
        /// model is not assumed to still be in the list.
        /// </summary>
        public void MoveUpPreset(object o)
        {
            if (SelectedPresetInSVDList == null)
            {
                return;
            }
            int vicRetained = SelectedPresetInSVDList.VIC;
            EditableCETimings.MovePresetUp(SelectedPresetInSVDList);
            RaisePropertyChanged(() => EditableCETimings);
            // Re-selecting also re-raises the shared condition. If no entry has that VIC, the
            // selection becomes null and the three commands disable.
            SelectedPresetInSVDList = FindCEAShortVideoDescriptorVM(vicRetained);
        }

        /// <summary>
        /// Linear search over the editable SVD list; returns the first entry with the VIC, or null
        /// when none matches.
        /// </summary>
        private CEAShortVideoDescriptorVM FindCEAShortVideoDescriptorVM(int vic)
        {
            foreach (CEAShortVideoDescriptorVM candidate in EditableCETimings.ShortVideoDescriptors)
            {
                if (candidate.VIC == vic)
                {
                    return candidate;
                }
            }
            return null;
        }
        #endregion MoveUpSelectedPreset

        #region MoveDownSelectedPreset

        private CommandControl _moveDownSelectedPreset;

        public CommandControl MoveDownSelectedPreset
        {
            get
            {
                return _moveDownSelectedPreset ?? (_moveDownSelectedPreset = InitializeMoveDownSelectedPresetCommand());
            }
        }

        private CommandControl InitializeMoveDownSelectedPresetCommand()
        {
            var command = new CommandControl();
            command.CommandReceiver = new CommandReceiverDelegate(MoveDownPreset);

            command.EnableConditions.AddCondition(_selectedCondition);

            return command;
        }

        public void MoveDownPreset(object o)
        {
            if (SelectedPresetInSVDList == null)
            {
                return;
            }
            int vicRetained = SelectedPresetInSVDList.VIC;
            EditableCETimings.MovePresetDown(SelectedPresetInSVDList);
            RaisePropertyChanged(() => EditableCETimings);
            SelectedPresetInSVDList = FindCEAShortVideoDescriptorVM(vicRetained);
        }
        #endregion MoveDownSelectedPreset

        #region AddSelectedPreset420
        private CommandControl _addSelectedPreset420;

        public CommandControl AddSelectedPreset420Command
        {
            get
            {
                return _addSelectedPreset420 ?? (_addSelectedPreset420 = InitializeAddSelectedPresetCommand420());
            }
        }

        private CommandControl InitializeAddSelectedPresetCommand420()
        {
            var command = new CommandControl();
            command.CommandReceiver = new CommandReceiverDelegate(AddPreset420Handler);

            command.EnableConditions.AddCondition(new ConditionDelegate(() => SelectedCETimingPreset420 != null));

            return command;
        }

        /// <summary>
        /// Unlike AddPreset, this sets no Native value and only clears the selected 4:2:0 preset
        /// after adding it.
        /// </summary>
        public void AddPreset420Handler(object o)
        {
            if (SelectedCETimingPreset420 == null)
            {
                return;
            }

            EditableCETimings.AddPresetToList420(SelectedCETimingPreset420);
            SelectedCETimingPreset420 = null;
            RaisePropertyChanged(() => EditableCETimings);
        }
        #endregion

        #region RemoveSelectedPreset420

        private CommandControl _removeSelectedPreset420;

        public CommandControl RemoveSelectedPreset420Command
        {
            get
            {
                return _removeSelectedPreset420 ?? (_removeSelectedPreset420 = InitializeRemoveSelectedPresetCommand420());
            }
        }

        private CommandControl InitializeRemoveSelectedPresetCommand420()
        {
            var command = new CommandControl();
            command.CommandReceiver = new CommandReceiverDelegate(RemovePreset420Handler);

            command.EnableConditions.AddCondition(new ConditionDelegate(() => SelectedPresetInSVDList420 != null));

            return command;
        }

        /// <summary>
        /// Clearing the selection afterwards disables this command again through the selection
        /// setter.
        /// </summary>
        public void RemovePreset420Handler(object o)
        {
            if (SelectedPresetInSVDList420 == null)
            {
                return;
            }

            EditableCETimings.RemovePresetFromList420(SelectedPresetInSVDList420);
            SelectedPresetInSVDList420 = null;
            RaisePropertyChanged(() => EditableCETimings);
        }
        #endregion RemoveSelectedPreset420
        #endregion Public Functions

        #region CleanUp And Dispose

        /// <summary>
        /// After the base cleanup, drops the references to the EDID content and the apply callback.
        /// </summary>
        protected override void CleanUp()
        {
            base.CleanUp();
            _edidContentDTO = null;
            _applyChanges = null;
        }

        #endregion CleanUp And Dispose
    }
}
