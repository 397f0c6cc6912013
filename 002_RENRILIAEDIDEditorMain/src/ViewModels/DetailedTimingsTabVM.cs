/*
 * Presents every detailed timing descriptor of an EDID as an editable list: base-block (VESA)
 * descriptors first, then those in the CEA extension, numbered from 1. A blank entry follows when
 * another descriptor still fits. Each entry gets callbacks into this view model: adding writes a
 * template descriptor into a free VESA slot or the CEA block and swaps the blank entry for a real
 * one, while removing edits the EDID DTO and rebuilds the whole list. The apply and discard
 * commands are enabled from the base class's IsDirty and IsSavable state. Applying removes any
 * video format preference data block, may drop an empty DP CEA block, saves, then calls the
 * owner's callback.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using RENRILIA.EDIDEditor.Facade;
using RENRILIA.EDIDEditor.Main.Interfaces;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.EDIDEditor.Service;
using RENRILIA.Infrastructure;
using RENRILIA.Infrastructure.Conditions;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Helpers;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public class DetailedTimingsTabVM : DirtyableObserverVM<DetailedTimingEntryVM>, IDetailedTimingsTabVM
    {
        private readonly IEDIDContentDTO _edidContentDTO;
        private readonly IPresetFacade _presetFacade;
        private readonly System.Action _applyChanges;
        private readonly System.Action _discardChanges;
        /// <summary>
        /// Read once in the constructor; it decides where a new timing may go and whether the CEA
        /// block may be created or removed.
        /// </summary>
        private readonly DetailedVideoFormat _videoFormat;

        #region Private Fields
        private ICurrentTabService _currentTabService;
        /// <summary>
        /// Shown list including the trailing blank entry; removal replaces the instance instead of
        /// clearing it, which is why a change notification for DetailedTimings is raised.
        /// </summary>
        private ObservableCollection<IDetailedTimingEntryVM> _detailedTimings;
        private ObservableCollection<IDetailedTimingPreset> _detailedTimingPresets;
        private CommandControl _applyChangesCommand;
        private CommandControl _discardChangesCommand;
        #endregion Private Fields

        #region Constructors
        /// <summary>
        /// applyChanges and discardChanges may be null; both are null-checked before being invoked.
        /// </summary>
        public DetailedTimingsTabVM(IEDIDContentDTO edidContentDTO, IPresetFacade presetFacade, System.Action applyChanges, System.Action discardChanges)
        {
            _edidContentDTO = edidContentDTO;
            _presetFacade = presetFacade;
            _applyChanges = applyChanges;
            _discardChanges = discardChanges;
            // The video format must be set before the list is built, because
            // IsNewDetailedTimingPossible reads it to decide on the blank entry.
            if (edidContentDTO != null)
            {
                _videoFormat = edidContentDTO.SummaryInformation.DetailedVideoFormat;
            }
            _detailedTimings = GetAllAvailableDetailedTimings();
            ResourceLocator = ResourceLocatorDefault.Instance;
            SubscribeToEvents();
            // Fetched after the list is built; only the apply and discard handlers use it.
            _currentTabService = ServiceContainer.Instance.GetService<ICurrentTabService>();
            
        }
        #endregion Constructors

        #region Public Properties
        public ObservableCollection<IDetailedTimingEntryVM> DetailedTimings
        {
            get { return _detailedTimings; }
        }
        public ObservableCollection<IDetailedTimingPreset> DetailedTimingPresets
        {
            get
            {
                // Built on first use as a copy of the facade's presets; every entry argument
                // receives this same instance.
                return _detailedTimingPresets ?? (_detailedTimingPresets = new ObservableCollection<IDetailedTimingPreset>(_presetFacade.Presets));
            }
        }

        #endregion Public Properties
        #region Commands
        private void ApplyChangesAndUpdateTabIndex(object obj)
        {
            _currentTabService.IndexOfCurrentTab = 1;
            // Every apply from this tab removes the video format preference data block, and it
            // does so before ApplyChanges saves.
            FindAndDeleteVideoFormatPreferenceDataBlockIfItExists();
            ApplyChanges(obj);
        }

        private void FindAndDeleteVideoFormatPreferenceDataBlockIfItExists()
        {
            // Only the first matching data block is removed; -1 means none was found or there is
            // no CEA block.
            int i = -1;
            if (_edidContentDTO.CEABlock != null)
            {
                if (_edidContentDTO.CEABlock.DataBlocks.Any(x => x is IVideoFormatPreferenceDataBlock))
                {
                    var preferenceBlock = _edidContentDTO.CEABlock.DataBlocks.First(x => x is IVideoFormatPreferenceDataBlock);
                    i = _edidContentDTO.CEABlock.DataBlocks.IndexOf(preferenceBlock);
                }
            }
            if (i != -1)
            {
                _edidContentDTO.CEABlock.DataBlocks.RemoveAt(i);
            }
        }

        public void ApplyChanges(object o)
        {
            // Runs before Save and before the owner's callback, so an emptied CEA block is already
            // detached when they run.
            RemoveCeaBlockIfEmpty();
            Save();
            if (_applyChanges != null)
            {
                _applyChanges.Invoke();
            }
        }

        

        private void RemoveCeaBlockIfEmpty()
        {
            // The CEA block is dropped only for DisplayPort 1.1/1.2, only when it holds no DTDs
            // and no data blocks, and only when basic audio is not supported. The VESA extension
            // count is then lowered by one to match.
            if (IsDP11Or12)
            {
                if (_edidContentDTO.CEABlock != null)
                {
                    if (_edidContentDTO.CEABlock.DetailedTimingDescriptors == null || _edidContentDTO.CEABlock.DetailedTimingDescriptors.Count == 0)
                    {
                        if (_edidContentDTO.CEABlock.DataBlocks == null || _edidContentDTO.CEABlock.DataBlocks.Count == 0)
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

        public CommandControl ApplyChangesCommand
        {
            get { return _applyChangesCommand ?? (_applyChangesCommand = InitializeApplyChangesCommand()); }

        }

        /// <summary>
        /// Enabled only while the content is savable and something has changed; SubscribeToEvents
        /// re-evaluates these conditions.
        /// </summary>
        private CommandControl InitializeApplyChangesCommand()
        {
            var temp = new CommandControl()
            {
                CommandReceiver = new CommandReceiverDelegate(ApplyChangesAndUpdateTabIndex)
            };
            temp.EnableConditions.AddCondition(new ConditionDelegate(() => IsSavable));
            temp.EnableConditions.AddCondition(new ConditionDelegate(() => IsDirty));
            return temp;
        }


        public CommandControl DiscardChangesCommand
        {
            get { return _discardChangesCommand ?? (_discardChangesCommand = InitializeDiscardChangesCommand()); }

        }

        private CommandControl InitializeDiscardChangesCommand()
        {
            var temp = new CommandControl()
            {
                CommandReceiver = new CommandReceiverDelegate(DiscardChanges)
            };
            // Discard needs only a change, not savable content.
            temp.EnableConditions.AddCondition(new ConditionDelegate(() => IsDirty));
            return temp;
        }

        private void DiscardChanges(object obj)
        {
            // Same tab switch as on apply, then the owner's discard callback; this view model
            // restores nothing itself.
            _currentTabService.IndexOfCurrentTab = 1;
            if (_discardChanges != null)
            {
                _discardChanges.Invoke();
            }
        }

        #endregion Commands

        private ObservableCollection<IDetailedTimingEntryVM> GetAllAvailableDetailedTimings()
        {
            var detailedTimings = new ObservableCollection<IDetailedTimingEntryVM>();
            int dtdOneBaseIndex = 1;
            // Numbering example: with two VESA and three CEA timings the entries are 1-2 and 3-5,
            // and the blank entry, if allowed, gets 6.
            dtdOneBaseIndex = AddVESADetailedTimings(detailedTimings, dtdOneBaseIndex);
            dtdOneBaseIndex = AddCEADetailedTimings(detailedTimings, dtdOneBaseIndex);
            DTDLocation dtdLocation;
            if (IsNewDetailedTimingPossible(out dtdLocation))
            {
                // The blank entry goes only into the shown list; unlike the real entries it is not
                // registered with the base class through Add.
                AddBlankDetailedTiming(detailedTimings, dtdOneBaseIndex, dtdLocation);
            }
            return detailedTimings;
        }

        private bool IsNewDetailedTimingPossible(out DTDLocation dtdLocation)
        {
            // A VESA slot is used while the base block holds fewer than two DTDs and still has a
            // dummy descriptor to replace.
            if (_edidContentDTO.VESABlock.Descriptors.Count(x => x is IDetailedTimingDescriptor) < 2
                && _edidContentDTO.VESABlock.Descriptors.Any(x => x is IDummyDescriptor))
            {
                dtdLocation = DTDLocation.VESA;
                return true;
            }
            dtdLocation = DTDLocation.CEA;
            // Without a CEA block, VGA and DVI formats get no blank entry. DP 1.1/1.2 may get one,
            // because AddDetailedTiming creates the block for them. Any other format is treated as
            // an error.
            if (_edidContentDTO.CEABlock == null)
            {

                if (_videoFormat == DetailedVideoFormat.VGA
                   || _videoFormat == DetailedVideoFormat.SingleLinkDVI
                   || _videoFormat == DetailedVideoFormat.DualLinkDVI)
                {
                    return false;
                }
                if (IsDP11Or12)
                {
                    return true;
                }
                throw new EDIDReadWriteException("HDMI formats must have a CEA extension");
            }
            // Each DTD takes 18 bytes of the 128-byte block. With DTDBeginOffset 4, five DTDs give
            // 4+90+18=112, so one more fits; six give 4+108+18=130, so none does.
            int dtdCount = _edidContentDTO.CEABlock.DetailedTimingDescriptors.Count;
            //new dtd would total up to more than 127
            bool newDtdWouldTotalMoreThan127 = _edidContentDTO.CEABlock.CEAHeader.DTDBeginOffset + dtdCount * 18 + 18 >= 128;
            return !newDtdWouldTotalMoreThan127;
        }

        public bool IsDP11Or12
        {
            // True only for DisplayPort 1.1 and 1.2, the formats whose CEA block this tab may
            // create and remove.
            get { return _videoFormat == DetailedVideoFormat.DisplayPortVersion11 ||_videoFormat == DetailedVideoFormat.DisplayPortVersion12; }
        }

        private int AddVESADetailedTimings(ObservableCollection<IDetailedTimingEntryVM> detailedTimings, int dtdOneBaseIndex)
        {
            // A null or empty descriptor list leaves the counter unchanged, so CEA numbering still
            // starts at the given index.
            if (_edidContentDTO.VESABlock.Descriptors == null || _edidContentDTO.VESABlock.Descriptors.Count == 0)
            {
                return dtdOneBaseIndex;
            }
            var allAvailableDTD = _edidContentDTO.VESABlock.Descriptors.Where(x => x is IDetailedTimingDescriptor);
            if (allAvailableDTD.Any())
            {
                // Each entry goes both into the shown list and into the base class's tracked
                // collection, and the counter advances once per DTD, in descriptor order.
                foreach (var descriptor in allAvailableDTD)
                {
                    var detailedTimingDescriptor = descriptor as IDetailedTimingDescriptor;
                    var detailedTimingEntryVM = new DetailedTimingEntryVM(CreateArguments(detailedTimingDescriptor, dtdOneBaseIndex, DTDLocation.VESA));
                    detailedTimings.Add(detailedTimingEntryVM);
                    Add(detailedTimingEntryVM);
                    dtdOneBaseIndex++;
                }
            }
            return dtdOneBaseIndex;
        }

        private int AddCEADetailedTimings(ObservableCollection<IDetailedTimingEntryVM> detailedTimings, int dtdOneBaseIndex)
        {
            if (_edidContentDTO.CEABlock == null || _edidContentDTO.CEABlock.DetailedTimingDescriptors == null || _edidContentDTO.CEABlock.DetailedTimingDescriptors.Count == 0)
            {
                return dtdOneBaseIndex;
            }

            // CEA DTDs keep their list order and continue the numbering after the VESA ones.
            foreach (var detailedTimingDescriptor in _edidContentDTO.CEABlock.DetailedTimingDescriptors)
            {
                var detailedTimingEntryVM = new DetailedTimingEntryVM(CreateArguments(detailedTimingDescriptor, dtdOneBaseIndex, DTDLocation.CEA));
                detailedTimings.Add(detailedTimingEntryVM);
                Add(detailedTimingEntryVM);
                dtdOneBaseIndex++;
            }

            return dtdOneBaseIndex;
        }

        private int AddBlankDetailedTiming(ObservableCollection<IDetailedTimingEntryVM> detailedTimings, int dtdOneBaseIndex, DTDLocation dtdLocation)
        {
            // A null descriptor is passed for the blank entry.
            var argument = CreateArguments(null, dtdOneBaseIndex, dtdLocation);
            detailedTimings.Add(new BlankDetailedTimingEntryVM(argument));
            dtdOneBaseIndex++;
            return dtdOneBaseIndex;
        }

        private IDetailedTimingEntryArgument CreateArguments(IDetailedTimingDescriptor detailedTimingDescriptor, int oneBaseIndex, DTDLocation dtdLocation)
        {
            // The remove lambda captures this entry's descriptor and location so removal can later
            // find it by reference. The video format is read again from the summary information,
            // not from _videoFormat.
            return new DetailedTimingEntryArgument(detailedTimingDescriptor, oneBaseIndex, dtdLocation, DetailedTimingPresets,
                () => RemoveDetailedTiming(detailedTimingDescriptor, dtdLocation),
                () => AddDetailedTiming(),
                _edidContentDTO.SummaryInformation.DetailedVideoFormat);
        }

        private void AddDetailedTiming()
        {
            //detailed timing descriptor template

            IDetailedTimingDescriptor newDTD = CreateNewDetailedTimingDescriptor();
            // A new timing goes into VESA index 1 (Descriptor2) when the base block has fewer than
            // two DTDs and a dummy slot; otherwise it is appended to the CEA block.
            if (_edidContentDTO.VESABlock.Descriptors.Count(x => x is IDetailedTimingDescriptor) < 2)
            {
                if (_edidContentDTO.VESABlock.Descriptors.Any(x => x is IDummyDescriptor))
                {
                    var dummyDescriptor = _edidContentDTO.VESABlock.Descriptors.Where(x => x is IDummyDescriptor).First();
                    int index = _edidContentDTO.VESABlock.Descriptors.IndexOf(dummyDescriptor);
                    // If the first dummy is at index 2 or 3, the descriptor at index 1 moves into
                    // the dummy's slot and takes that slot's address, freeing index 1. Example: a
                    // dummy at index 3 turns index 1's descriptor into Descriptor4.
                    if (index > 1)
                    {
                        _edidContentDTO.VESABlock.Descriptors[index] = _edidContentDTO.VESABlock.Descriptors[1];
                        switch (index)
                        {
                            case 2:
                                _edidContentDTO.VESABlock.Descriptors[index].DescriptorAddress = DescriptorAddress.Descriptor3;
                                break;
                            case 3:
                                _edidContentDTO.VESABlock.Descriptors[index].DescriptorAddress = DescriptorAddress.Descriptor4;
                                break;
                        }
                    }
                    newDTD.DescriptorAddress = DescriptorAddress.Descriptor2;
                    _edidContentDTO.VESABlock.Descriptors[1] = newDTD;
                    RefreshAvailableDetailedTimingsAdd(newDTD, DTDLocation.VESA);
                    return;
                }
            }
            // For DP 1.1/1.2 with no CEA block, the add below relies on Build leaving a CEA block
            // on the DTO.
            if (_edidContentDTO.CEABlock == null && IsDP11Or12)
            {
                var cEABlockDpTemplate = new CEABlockDpTemplate(_edidContentDTO);
                cEABlockDpTemplate.Build();
            }
            _edidContentDTO.CEABlock.DetailedTimingDescriptors.Add(newDTD);
            RefreshAvailableDetailedTimingsAdd(newDTD, DTDLocation.CEA);
        }

        private void RefreshAvailableDetailedTimingsAdd(IDetailedTimingDescriptor newDTD, DTDLocation location)
        {
            //remove blank DTD (the last one)
            int lastIndex = _detailedTimings.Count;
            // Assumes the last shown entry is the blank one. Example: three timings plus the blank
            // give count 4. The blank is removed, the new entry takes number 4, and a new blank,
            // if allowed, gets 5.
            if (lastIndex > 0)
            {
                _detailedTimings.RemoveAt(lastIndex - 1);
            }
            var newDetailedTimingEntryVM = new DetailedTimingEntryVM(CreateArguments(newDTD, lastIndex, location));
            _detailedTimings.Add(newDetailedTimingEntryVM);
            DirtyAdd(newDetailedTimingEntryVM);
            CheckAddNewDetailedTimingTemplate(lastIndex);
        }

        private void RemoveDetailedTiming(IDetailedTimingDescriptor detailedTimingDescriptor, DTDLocation dtdLocation)
        {
            if (dtdLocation == DTDLocation.VESA)
            {
                // Matching is by reference, against the descriptor captured when the entry's
                // arguments were made.
                var dtdInVesa = _edidContentDTO.VESABlock.Descriptors.Where(x => x == detailedTimingDescriptor);
                if (dtdInVesa.Any())
                {
                    int index = _edidContentDTO.VESABlock.Descriptors.IndexOf(dtdInVesa.First());
                    // The freed VESA slot is refilled with the first CEA DTD if there is one,
                    // which is then removed from the CEA list. Otherwise a dummy descriptor takes
                    // the slot. Either way, the slot's address is then set from its index.
                    if (_edidContentDTO.CEABlock != null && _edidContentDTO.CEABlock.DetailedTimingDescriptors != null && _edidContentDTO.CEABlock.DetailedTimingDescriptors.Count != 0)
                    {
                        _edidContentDTO.VESABlock.Descriptors[index] = _edidContentDTO.CEABlock.DetailedTimingDescriptors[0];
                        _edidContentDTO.CEABlock.DetailedTimingDescriptors.RemoveAt(0);
                    }
                    else
                    {
                        _edidContentDTO.VESABlock.Descriptors[index] = new DummyDescriptor();
                    }

                    switch (index)
                    {
                        case 1:
                            _edidContentDTO.VESABlock.Descriptors[index].DescriptorAddress = DescriptorAddress.Descriptor2;
                            break;
                        case 2:
                            _edidContentDTO.VESABlock.Descriptors[index].DescriptorAddress = DescriptorAddress.Descriptor3;
                            break;
                        case 3:
                            _edidContentDTO.VESABlock.Descriptors[index].DescriptorAddress = DescriptorAddress.Descriptor4;
                            break;
                    }
                }
            }
            else
            {
                // Only the first reference-equal CEA descriptor is removed.
                var dtdInCea = _edidContentDTO.CEABlock.DetailedTimingDescriptors.Where(x => x == detailedTimingDescriptor);
                if (dtdInCea.Any())
                {
                    _edidContentDTO.CEABlock.DetailedTimingDescriptors.Remove(dtdInCea.First());
                }
            }

            // All entries are rebuilt below, so dirty entries that are savable are saved first to
            // keep their edits; dirty entries that are not savable are not saved.
            foreach (DetailedTimingEntryVM value in DirtyableCollection)
            {
                if (value.IsDirty && value.IsSavable)
                {
                    value.Save();
                }
            }

            // Clears the base's tracked entries and rebuilds from the changed DTO, which renumbers
            // every entry and re-decides the blank entry. A new collection instance is assigned,
            // so the property change must be raised.
            RemoveAll();
            _detailedTimings = GetAllAvailableDetailedTimings();
            RaisePropertyChanged(() => DetailedTimings);
            // The EDID content changed, so the tab is marked dirty, which is an enable condition
            // of both commands.
            MarkDirty();
        }

        private void CheckAddNewDetailedTimingTemplate(int dtdOneBaseIndex)
        {
            //decide if new can be added
            DTDLocation location;
            if (IsNewDetailedTimingPossible(out location))
            {
                // The blank entry is numbered one after the index passed in.
                AddBlankDetailedTiming(_detailedTimings, dtdOneBaseIndex + 1, location);
            }
            RaisePropertyChanged(() => DetailedTimings);
        }

        private static IDetailedTimingDescriptor CreateNewDetailedTimingDescriptor()
        {
            // Template: pixel clock 1.0, every size, time, offset, width and frequency 0, both
            // polarities positive. The nested initializers add to the dictionaries the new
            // descriptor already has instead of replacing them.
            return new DetailedTimingDescriptor(){
                PixelClock = 1.0,
                ActiveTime = { { Orientation.Horizontal, 0}, { Orientation.Vertical, 0} },
                BlankingTime = { { Orientation.Horizontal, 0}, { Orientation.Vertical, 0} },
                Border = { { Orientation.Horizontal, 0}, { Orientation.Vertical, 0} },
                Frequency = { { Orientation.Horizontal, 0.0}, { Orientation.Vertical, 0.0} },
                ImageSize = { { Orientation.Horizontal, 0}, { Orientation.Vertical, 0} },
                Polarity = { { Orientation.Horizontal, Polarity.Positive }, { Orientation.Vertical, Polarity.Positive } },
                SyncOffset = { { Orientation.Horizontal, 0}, { Orientation.Vertical, 0} },
                SyncPulseWidth = { { Orientation.Horizontal, 0}, { Orientation.Vertical, 0} }
            };
        }
        #region Subscriptions
        private void SubscribeToEvents()
        {
            // Only IsSavable and IsDirty changes re-evaluate the two commands' enable conditions.
            // Reading the command properties here also creates the commands if they don't exist
            // yet.
            PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == PropertyHelper.GetPropertyName<DetailedTimingsTabVM>(o => o.IsSavable)
                    || e.PropertyName == PropertyHelper.GetPropertyName<DetailedTimingsTabVM>(o => o.IsDirty))
                {
                    ApplyChangesCommand.EnableConditions.RaiseConditionsChanged();
                    DiscardChangesCommand.EnableConditions.RaiseConditionsChanged();
                }
            };
        }
        #endregion Subscriptions
    }
}
