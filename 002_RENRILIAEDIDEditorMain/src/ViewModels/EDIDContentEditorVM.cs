/*
 * Builds and runs the tab set of an EDID content editor. There are always summary/video-format,
 * detailed timings, IT timings and options tabs, and CE timings and audio tabs are added only for
 * HDMI or DisplayPort formats. Each tab's presenter and view model is created lazily on first
 * access, mostly registered for disposal, and given callbacks that raise this class's change and
 * discard events. When the user leaves a dirty tab, the selection-changing handler asks
 * Apply/Discard/Cancel and writes the destination index into a shared current-tab service, which
 * the tab builder reads to choose the initially selected tab.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using Lanterex.Windows.Controls;
    using RENRILIA.EDIDEditor.Facade;
    using RENRILIA.EDIDEditor.Main.Interfaces;
    using RENRILIA.EDIDEditor.Main.Presenters;
    using RENRILIA.EDIDEditor.Model;
    using RENRILIA.Infrastructure.Control;
    using RENRILIA.Infrastructure.Presenters;
    using RENRILIA.Infrastructure.Resources;
    using RENRILIA.Infrastructure.ViewModels;
    using RENRILIA.Infrastructure.Services;

    /// <summary>
    /// Tab host view model; the tab view models share its DTO and report back only through the two
    /// Action callbacks they receive.
    /// </summary>
    internal class EDIDContentEditorVM : ViewModel, IEDIDContentEditorVM
    {
        #region Private Fields

        /// <summary>
        /// Shared by every tab view model and by the lazily built preset facade; cleared in
        /// CleanUp.
        /// </summary>
        private IEDIDContentDTO edidContentDTO;
        /// <summary>
        /// Captured once in the constructor; it decides IsHdmiOrDp and is passed to the CE, options
        /// and audio tab view models.
        /// </summary>
        private readonly DetailedVideoFormat videoFormat;
        /// <summary>
        /// Shared service that holds the selected tab as a fixed index from 0 to 5, read when the
        /// tabs are built and written when a dirty tab is left.
        /// </summary>
        private ICurrentTabService currentTabService;
        private ICommandContentGroup edidEditorTabs;
        IPresenter videoFormatSelectionPresenter;
        IPresenter detailedTimingsTabPresenter;
        IPresenter itTimingsTabPresenter;
        IPresenter ceTimingsTabPresenter;
        /// <summary>
        /// Lazily created backing fields; the getters below fill them on first use, so each tab
        /// gets at most one view model and one presenter.
        /// </summary>
        ICETimingsTabVM cETimingsTabVM;
        IPresenter optionsTabPresenter;
        OptionsTabVM optionsTabVM;
        IPresenter audioTabPresenter;
        AudioTabVM audioTabVM;
        IDetailedTimingsTabVM detailedTimingsTabVM;
        IITTimingsTabVM itTimingsTabVM;
        IPresetFacade presetFacade;

        #endregion //Private Fields

        #region Ctor

        /// <summary>
        /// The order of steps matters: the DTO and video format must be set before
        /// InitializeEdidTabs, because tab construction reads both.
        /// </summary>
        public EDIDContentEditorVM(IEDIDContentDTO edidContentDTO,
            IPresenter videoFormatSelectionPresenter)
            : base(ResourceLocatorDefault.Instance)
        {
            // Initialize the DTOs from the argument. Specialized DTO is retrieved by the specific View Models.
            this.edidContentDTO = edidContentDTO;
            this.videoFormatSelectionPresenter = videoFormatSelectionPresenter;

            // Set here because the field is readonly; IsHdmiOrDp and the tab view models depend on
            // it.
            this.videoFormat = this.edidContentDTO.SummaryInformation.DetailedVideoFormat;

            //INSTANTIATE CURRENT TAB SERVICE
            this.currentTabService = ServiceContainer.Instance.GetService<ICurrentTabService>();

            //INITIALIZE EDID TABS
            this.InitializeEdidTabs();
        }

        /// <summary>
        /// True only for the three DisplayPort and four HDMI enum values listed; any other format
        /// yields false and hides the CE timings and audio tabs.
        /// </summary>
        public bool IsHdmiOrDp
        {
            get
            {
                if ((this.videoFormat == DetailedVideoFormat.HDMIv13) ||
                    (this.videoFormat == DetailedVideoFormat.HDMIv14) ||
                    (this.videoFormat == DetailedVideoFormat.HDMIv20) ||
                    (this.videoFormat == DetailedVideoFormat.HDMIv21) ||
                    (this.videoFormat == DetailedVideoFormat.DisplayPortVersion11) ||
                    (this.videoFormat == DetailedVideoFormat.DisplayPortVersion12) ||
                    (this.videoFormat == DetailedVideoFormat.DisplayPortVersion14))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>Gets or sets the properties tabs collection.</summary>
        public ICommandContentGroup EdidEditorTabs
        {
            get { return this.edidEditorTabs; }
            // Only a new group reference triggers the subscription and notification, so assigning
            // the same group twice does not attach the handler twice.
            set
            {
                if (!ReferenceEquals(edidEditorTabs, value))
                {
                    this.edidEditorTabs = value;
                    this.InitializeOptions();
                    this.RaisePropertyChanged(() => this.EdidEditorTabs);
                }
            }
        }

        private void InitializeOptions()
        {
            // Attaches the dirty-check prompt, so every tab switch in this group goes through
            // EdidEditorTabs_OnSelectionChanging.
            this.EdidEditorTabs.OnSelectionChanging += this.EdidEditorTabs_OnSelectionChanging;
        }

        /// <summary>
        /// Runs before the selection moves, so SelectedOption is still the tab being left and
        /// e.NewOptionItem is the destination.
        /// </summary>
        private void EdidEditorTabs_OnSelectionChanging(object sender, CommandContentOptionChangingEventArgs e)
        {
            var currentTab = (sender as ICommandContentGroup).SelectedOption;
            // A clean tab switches without a prompt, and this handler does not write the shared
            // index in that case.
            if (this.EvaluateIfCurrentTabDirty(currentTab))
            {
                // Without a registered message box service the switch goes ahead with no prompt
                // and the pending edits stay in the tab.
                if (ServiceContainer.Instance.IsServiceAvailable<Infrastructure.Services.IMessageBoxService>())
                {
                    var languageConfigSettings = new Lanterex.Windows.Controls.MessageBox.AdvancedMessageBoxSettings(System.Windows.Visibility.Hidden);

                    // Relabels the Yes and No buttons as Apply and Discard, so Yes means apply and
                    // No means discard below.
                    languageConfigSettings.CustomButtonCaptions[System.Windows.MessageBoxResult.Yes] = this.ResourceLocator.GetResourceString("Fixed_Apply");
                    languageConfigSettings.CustomButtonCaptions[System.Windows.MessageBoxResult.No] = this.ResourceLocator.GetResourceString("Fixed_Discard");

                    // The prompt text is formatted with the header of the tab being left; Yes is
                    // the default button.
                    var result = Infrastructure.Services.ServiceContainer.Instance.GetService<Infrastructure.Services.IMessageBoxService>()
                        .Show(string.Format(this.ResourceLocator.GetResourceString("Fixed_TabSwitchText"), (sender as ICommandContentGroup).SelectedOption.Header),
                        this.ResourceLocator.GetResourceString("Fixed_ApplyChanges"),
                        System.Windows.MessageBoxButton.YesNoCancel,
                        System.Windows.MessageBoxImage.None,
                        System.Windows.MessageBoxResult.Yes,
                        languageConfigSettings);

                    // Cancel vetoes the switch and leaves the dirty tab selected with its edits
                    // intact.
                    if (result == System.Windows.MessageBoxResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                    else if (result == System.Windows.MessageBoxResult.Yes)
                    {
                        try
                        {
                            // The destination index is recorded before ApplyChanges, so if
                            // applying throws, the catch block must restore the index to the tab
                            // being left.
                            this.UpdateDestinationTabIndex((e.NewOptionItem as ICommandContentItem).Header);
                            ((sender as ICommandContentGroup).SelectedOption.Presenter.ViewModel as IEdidEditorTabsCommon).ApplyChanges(null);
                        }
                        catch (Exception ex)
                        {
                            // A failed apply cancels the switch and shows the exception message in
                            // the same dialog style, keeping the user on the tab with the invalid
                            // edits.
                            e.Cancel = true;
                            this.UpdateDestinationTabIndex(currentTab.Header);
                            Infrastructure.Services.ServiceContainer.Instance.GetService<Infrastructure.Services.IMessageBoxService>()
                                .Show(ex.Message,
                                this.ResourceLocator.GetResourceString("Fixed_ApplyChanges"),
                                System.Windows.MessageBoxButton.OK,
                                System.Windows.MessageBoxImage.Error,
                                System.Windows.MessageBoxResult.OK,
                                languageConfigSettings);
                        }
                    }
                    else if (result == System.Windows.MessageBoxResult.No)
                    {
                        // Discard records the destination and raises DiscardChanges; this handler
                        // does not touch the tab's own data.
                        this.UpdateDestinationTabIndex((e.NewOptionItem as ICommandContentItem).Header);
                        this.RaiseDicardEvent();
                    }
                }
            }
        }

        /// <summary>
        /// Maps a localized tab header to its position in the full HDMI/DP layout (summary 0,
        /// detailed 1, IT 2, CE 3, options 4, audio 5). For example, Options always maps to 4, even
        /// when it sits at position 3 in a non-HDMI list; InitializeEdidTabs corrects that. An
        /// unmatched header leaves the index unchanged.
        /// </summary>
        private void UpdateDestinationTabIndex(string formatHeader)
        {
            if (formatHeader.Equals(this.ResourceLocator.GetResourceString("Fixed_SummaryVideoFormatLabel")))
            {
                this.currentTabService.IndexOfCurrentTab = 0;
            }
            else if (formatHeader.Equals(this.ResourceLocator.GetResourceString("TabHeader_DetailedTimings")))
            {
                this.currentTabService.IndexOfCurrentTab = 1;
            }
            else if (formatHeader.Equals(this.ResourceLocator.GetResourceString("TabHeader_ITTimings")))
            {
                this.currentTabService.IndexOfCurrentTab = 2;
            }
            else if (formatHeader.Equals(this.ResourceLocator.GetResourceString("TabHeader_CETimings")))
            {
                this.currentTabService.IndexOfCurrentTab = 3;
            }
            else if (formatHeader.Equals(this.ResourceLocator.GetResourceString("TabHeader_Options")))
            {
                this.currentTabService.IndexOfCurrentTab = 4;
            }
            else if (formatHeader.Equals(this.ResourceLocator.GetResourceString("TabHeader_Audio")))
            {
                this.currentTabService.IndexOfCurrentTab = 5;
            }
        }

        /// <summary>
        /// Requires each tab view model to derive from the type cast here: the summary tab's
        /// VideoFormatEditorVM, the detailed tab's DirtyableObserverVM of DetailedTimingEntryVM,
        /// and DirtyableObserverVM for all others.
        /// </summary>
        private bool EvaluateIfCurrentTabDirty(ICommandContentItem currentTab)
        {
            if (currentTab.Header.Equals(this.ResourceLocator.GetResourceString("Fixed_SummaryVideoFormatLabel")))
            {
                return (currentTab.Presenter.ViewModel as VideoFormatEditorVM).IsDirty;
            }
            else if (currentTab.Header.Equals(this.ResourceLocator.GetResourceString("TabHeader_DetailedTimings")))
            {
                return (currentTab.Presenter.ViewModel as DirtyableObserverVM<DetailedTimingEntryVM>).IsDirty;
            }

            return (currentTab.Presenter.ViewModel as DirtyableObserverVM).IsDirty;
        }

        /// <summary>
        /// Does nothing when no one has subscribed; tab view models call it through the discard
        /// callback they receive.
        /// </summary>
        private void RaiseDicardEvent()
        {
            if (this.DiscardChanges != null)
            {
                this.DiscardChanges(this, null);
            }
        }

        /// <summary>Initializes the edid tabs.</summary>
        private void InitializeEdidTabs()
        {
            // Add Video Format Selection tab
            var tabList = new ObservableCollection<ICommandContentItem>
            {
                new CommandContentItemVM() { Header = this.ResourceLocator.GetResourceString("Fixed_SummaryVideoFormatLabel"), Presenter = this.Disposable(this.VideoFormatSelectionPresenter) },

                new CommandContentItemVM() { Header = this.ResourceLocator.GetResourceString("TabHeader_DetailedTimings"), Presenter = this.Disposable(this.DetailedTimingsTabPresenter) },
                new CommandContentItemVM() { Header = this.ResourceLocator.GetResourceString("TabHeader_ITTimings"), Presenter = this.Disposable(this.ITTimingsTabPresenter) }
            };

            // Add tabs only for HDMI/DP formats
            if (this.IsHdmiOrDp)
            {
                // The CE timings tab goes between IT timings and options, so the list order
                // matches the indices used by UpdateDestinationTabIndex.
                tabList.Add(new CommandContentItemVM() { Header = this.ResourceLocator.GetResourceString("TabHeader_CETimings"), Presenter = this.Disposable(this.CETimingsTabPresenter) });
            }

            // Options is always present, at position 4 for HDMI/DP formats and 3 otherwise.
            tabList.Add(new CommandContentItemVM() { Header = this.ResourceLocator.GetResourceString("TabHeader_Options"), Presenter = this.Disposable(this.OptionsTabPresenter) });

            // Add tabs only for HDMI/DP formats
            if (this.IsHdmiOrDp)
            {
                tabList.Add(new CommandContentItemVM() { Header = this.ResourceLocator.GetResourceString("TabHeader_Audio"), Presenter = this.Disposable(this.AudioTabPresenter) });
            }

            // A non-HDMI/DP list has only four tabs (0 summary, 1 detailed, 2 IT, 3 options), so a
            // stored index from the full layout is remapped. A stored 3 or 5 refers to an absent
            // tab and becomes 0, and a stored 4 (options) becomes 3.
            if (!this.IsHdmiOrDp)
            {
                if ((currentTabService.IndexOfCurrentTab == 3) || (currentTabService.IndexOfCurrentTab == 5))
                {
                    currentTabService.IndexOfCurrentTab = 0;
                }
                else if (currentTabService.IndexOfCurrentTab == 4)
                {
                    currentTabService.IndexOfCurrentTab -= 1;
                }
            }

            // Set the tab collection, selecting the current tab
            this.EdidEditorTabs = new CommandContentGroupVM("Edid Tabs", tabList, tabList[currentTabService.IndexOfCurrentTab]);
        }

        #endregion //Ctor

        #region Properties (Public)

        /// <summary>Gets the video format selection presenter.</summary>
        public IPresenter VideoFormatSelectionPresenter
        {
            get { return this.videoFormatSelectionPresenter; }
        }

        /// <summary>
        /// Gets the Detailed Timings Tab Presenter
        /// </summary>
        public IPresenter DetailedTimingsTabPresenter
        {
            get
            {
                if (this.detailedTimingsTabPresenter == null)
                {
                    // Reading DetailedTimingsTabVM here also creates that view model if needed, so
                    // the presenter and view model are built together.
                    this.detailedTimingsTabPresenter = new DetailedTimingsTabPresenter() { ViewModel = this.DetailedTimingsTabVM };
                }
                return this.detailedTimingsTabPresenter;
            }
        }

        /// <summary>
        /// Gets the IT Timings Tab Presenter
        /// </summary>
        public IPresenter ITTimingsTabPresenter
        {
            get
            {
                if (this.itTimingsTabPresenter == null)
                {
                    // Same lazy pattern; the IT timings view model is created on demand through
                    // ITTimingsTabVM.
                    this.itTimingsTabPresenter = new ITTimingsTabPresenter() { ViewModel = this.ITTimingsTabVM };
                }
                return this.itTimingsTabPresenter;
            }
        }

        /// <summary>
        /// Gets the CE Timings Tab Presenter
        /// </summary>
        public IPresenter CETimingsTabPresenter
        {
            get
            {
                if (this.ceTimingsTabPresenter == null)
                {
                    // Only reached when IsHdmiOrDp is true, since only then is this presenter
                    // requested by the tab builder.
                    this.ceTimingsTabPresenter = new CETimingsTabPresenter() { ViewModel = this.CETimingsTabVM };
                }

                return this.ceTimingsTabPresenter;
            }
        }

        /// <summary>
        /// Gets the CE Timings Tab ViewModel
        /// </summary>
        public ICETimingsTabVM CETimingsTabVM
        {
            get
            {
                // Created on first access and registered for disposal with this view model; the
                // callbacks let the tab raise EDIDContentChanged and DiscardChanges here.
                return this.cETimingsTabVM ?? (this.cETimingsTabVM = this.Disposable(new CETimingsTabVM(this.videoFormat, this.edidContentDTO,
                    new Action(this.RaiseEDIDContentChanged), new Action(this.RaiseDicardEvent))));
            }
        }

        /// <summary>Gets the Options Tab Presenter</summary>
        public IPresenter OptionsTabPresenter
        {
            get
            {
                if (this.optionsTabPresenter == null)
                {
                    // The options presenter is built for every format, because the options tab is
                    // always in the list.
                    this.optionsTabPresenter = new OptionsTabPresenter() { ViewModel = this.OptionsTabVM };
                }

                return this.optionsTabPresenter;
            }
        }

        /// <summary>
        /// Gets the Options Tab ViewModel
        /// </summary>
        public OptionsTabVM OptionsTabVM
        {
            get
            {
                // Receives the video format, the shared DTO and the same pair of change and
                // discard callbacks as the other tabs.
                return this.optionsTabVM ?? (this.optionsTabVM = this.Disposable(new OptionsTabVM(this.videoFormat, this.edidContentDTO,
                    new Action(this.RaiseEDIDContentChanged), new Action(this.RaiseDicardEvent))));
            }
        }

        /// <summary>
        /// Gets the Audio Tab Presenter
        /// </summary>
        public IPresenter AudioTabPresenter
        {
            get
            {
                if (this.audioTabPresenter == null)
                {
                    // Like the CE presenter, only built when the tab builder adds the audio tab
                    // for HDMI/DP formats.
                    this.audioTabPresenter = new AudioTabPresenter() { ViewModel = this.AudioTabVM };
                }

                return this.audioTabPresenter;
            }
        }

        /// <summary>Gets the Audio Tab VM.</summary>
        public AudioTabVM AudioTabVM
        {
            get
            {
                // Lazily created audio view model sharing the DTO and callbacks, registered for
                // disposal with this view model.
                return this.audioTabVM ?? (this.audioTabVM = this.Disposable(new AudioTabVM(this.videoFormat, this.edidContentDTO,
                    new Action(this.RaiseEDIDContentChanged), new Action(this.RaiseDicardEvent))));
            }
        }

        #endregion //Properties (Public)

        #region IEDIDContentEditorVM

        /// <summary>Event to signal that the EDID Content has been changed.</summary>
        public event EventHandler EDIDContentChanged;
        /// <summary>
        /// Raised when the user picks Discard on a tab switch and when a tab view model invokes its
        /// discard callback.
        /// </summary>
        public event EventHandler DiscardChanges;

        /// <summary>
        /// Gets the Detailed Timings Tab ViewModel.
        /// </summary>
        public IDetailedTimingsTabVM DetailedTimingsTabVM
        {
            get
            {
                // The detailed timings tab also gets the lazily built preset facade, which it
                // shares with the IT timings tab.
                return this.detailedTimingsTabVM ?? (this.detailedTimingsTabVM = this.Disposable(new DetailedTimingsTabVM(this.edidContentDTO, this.PresetFacade,
                    new Action(this.RaiseEDIDContentChanged),new Action(this.RaiseDicardEvent))));
            }
        }

        /// <summary>
        /// Gets the IT Timings Tab ViewModel.
        /// </summary>
        public IITTimingsTabVM ITTimingsTabVM
        {
            get
            {
                // Unlike the others, this view model receives only the established and standard
                // timings from the VESA block rather than the whole DTO, and it is not wrapped in
                // Disposable.
                return this.itTimingsTabVM ?? (this.itTimingsTabVM = new ITTimingsTabVM(this.edidContentDTO.VESABlock.EstablishedTimings, this.edidContentDTO.VESABlock.StandardTimings,
                    this.PresetFacade, new Action(this.RaiseEDIDContentChanged), new Action(this.RaiseDicardEvent)));
            }
        }

        #endregion //IEDIDContentEditorVM

        #region ViewModelBase

        /// <summary>
        /// Base cleanup runs first, while the DTO is still set; afterwards the DTO reference is
        /// dropped.
        /// </summary>
        protected override void CleanUp()
        {
            base.CleanUp();

            this.edidContentDTO = null;
        }

        #endregion //ViewModelBase

        #region Methods (Private)

        /// <summary>Raises the EDID content changed event.</summary>
        private void RaiseEDIDContentChanged()
        {
            // Before subscribers are notified, a manufacturer ID of "EXN" forces the serial number
            // to "1" on every content change.
            if (this.edidContentDTO.VESABlock.VendorProductInformation.ManufacturerID.Equals("EXN"))
            {
                this.edidContentDTO.VESABlock.VendorProductInformation.SerialNumber = "1";
            }

            // Does nothing when no one has subscribed; the event carries no arguments.
            if (this.EDIDContentChanged != null)
            {
                this.EDIDContentChanged(this, null);
            }
        }

        #endregion //Methods

        #region Properties(Private)

        /// <summary>
        /// Created once from the summary's detailed video format on first use and then reused by
        /// the detailed and IT timings tabs.
        /// </summary>
        private IPresetFacade PresetFacade { get { return this.presetFacade ?? (this.presetFacade = new PresetFacade(this.edidContentDTO.SummaryInformation.DetailedVideoFormat)); } }

        #endregion
    }
}
