/*
 * Lets the user choose a detailed video format for the loaded EDID, and then apply or discard that
 * choice. The list of choices is built lazily from every DetailedVideoFormat value except
 * DisplayPortVersion14, each paired with its display text. While nothing is dirty,
 * SelectedVideoFormat re-reads the format stored in the DTO's summary information. Setting the
 * selection compares it with that stored value to decide the dirty flag, then refreshes the
 * description and the enabled state of both commands. Apply sets the current tab index to 0 and
 * raises VideoFormatChanged with the chosen key; Discard resets the selection to the stored
 * format. The class never writes the new format into the DTO itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.EDIDEditor.Main.Interfaces;
using RENRILIA.EDIDEditor.Model;
using System.Diagnostics.CodeAnalysis;
using RENRILIA.Infrastructure.Control;
using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
using RENRILIA.Infrastructure.Conditions;
using RENRILIA.Infrastructure.Resources;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    internal class VideoFormatEditorVM : ViewModel,IVideoFormatEditorVM, IEdidEditorTabsCommon
    {
        #region Member Variables
        private readonly IEDIDContentDTO _edidContentDTO;
        /// <summary>
        /// True only when the last value set differs from the DTO's format. It enables both
        /// commands, and it decides whether the selection getter returns the cached choice or
        /// re-reads the DTO.
        /// </summary>
        private bool _isDirty;
        private ICurrentTabService _currentTabService;

        /// <summary>
        /// Null until VideoFormatSelections is first read.
        /// </summary>
        private IDictionary<DetailedVideoFormat,string> _videoFormatSelections;

        /// <summary>
        /// Read back by the getter only while _isDirty is true; otherwise the getter overwrites it
        /// from the DTO.
        /// </summary>
        private KeyValuePair<DetailedVideoFormat, string> _selectedVideoFormat;

        private CommandControl _applyChangesCommand;
        private CommandControl _discardChangesCommand;
        #endregion Member Variables

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public VideoFormatEditorVM(IEDIDContentDTO edidContentDTO)
            : base(ResourceLocatorDefault.Instance)
        {
            _edidContentDTO = edidContentDTO;
            // The tab service is fetched once here and used later by the apply command.
            _currentTabService = RENRILIA.Infrastructure.Services.ServiceContainer.Instance.GetService<ICurrentTabService>();
        }
        #endregion Constructor

        #region Public Events
        public event EventHandler<VideoFormatEventArgs> VideoFormatChanged;
        #endregion Public Events

        #region Public Properties
        public IDictionary<DetailedVideoFormat, string> VideoFormatSelections
        {
            get
            {
                // The dictionary is built on the first read, and every later read reuses it.
                if (_videoFormatSelections == null)
                {
                    _videoFormatSelections = InitializeVideoFormatSelections();
                }
                return _videoFormatSelections;
            }
        }

        public bool IsDirty
        {
            get
            {
                return _isDirty;
            }
        }

        public KeyValuePair<DetailedVideoFormat, string> SelectedVideoFormat
        {
            get
            {
                if (_isDirty == false)
                {
                    // If the DTO's format is not among the keys, FirstOrDefault returns the
                    // default pair: the enum's zero value as the key and a null string.
                    _selectedVideoFormat = VideoFormatSelections.Where(x => x.Key == _edidContentDTO.SummaryInformation.DetailedVideoFormat).FirstOrDefault();
                }
                return _selectedVideoFormat;
            }
            set
            {
                // The flag is recomputed on every set. For example, if the DTO holds HDMIv20,
                // choosing VGA makes it dirty, and choosing HDMIv20 again makes it clean.
                _isDirty = false;
                if (value.Key != _edidContentDTO.SummaryInformation.DetailedVideoFormat)
                {
                    _isDirty = true;
                }
                // The value is stored even when clean, but the getter then replaces it from the
                // DTO on the next read.
                _selectedVideoFormat = value;
                // Raises the description change and re-evaluates both commands. It does not raise
                // a change for SelectedVideoFormat itself.
                UpdateObjects();
            }
        }

        /// <summary>
        /// Gets the selected video format description.
        /// </summary>
        /// <value>
        /// The selected video format description.
        /// </value>
        public string SelectedVideoFormatDescription
        {
            get
            {
                // Throws ArgumentOutOfRangeException for any key that the switch below does not
                // list.
                return GetVideoFormatDescription(SelectedVideoFormat.Key);
            }
        }

        /// <summary>
        /// Gets the apply changes command.
        /// </summary>
        /// <value>
        /// The apply changes command.
        /// </value>
        public CommandControl ApplyChangesCommand
        {
            get
            {
                // The command is created on first access and reused after that.
                return _applyChangesCommand ?? (_applyChangesCommand = InitializeApplyChangesCommand());
            }
        }

        /// <summary>
        /// Gets the discard changes command.
        /// </summary>
        /// <value>
        /// The discard changes command.
        /// </value>
        public CommandControl DiscardChangesCommand
        {
            get
            {
                return _discardChangesCommand ?? (_discardChangesCommand = InitializeDiscardChangesCommand());
            }
        }
        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// Initializes the video format selections.
        /// </summary>
        /// <returns></returns>
        private static IDictionary<DetailedVideoFormat, string> InitializeVideoFormatSelections()
        {
            Dictionary<DetailedVideoFormat, string> videoFormatSelections = new Dictionary<DetailedVideoFormat, string>();
            // Enum.GetValues returns the enum's values ordered by their underlying numbers, which
            // sets the insertion order of the dictionary.
            foreach (DetailedVideoFormat videoFormat in Enum.GetValues(typeof(DetailedVideoFormat)))
            {
                string resourceKey = StringDisplayHelper.GetVideoFormatDisplayText(videoFormat);
                videoFormatSelections.Add(videoFormat, resourceKey);
            }

            // DisplayPortVersion14 is not offered as a choice, although GetVideoFormatDescription
            // still has a case for it.
            videoFormatSelections.Remove(DetailedVideoFormat.DisplayPortVersion14);
            return videoFormatSelections;
        }

        /// <summary>
        /// Gets the video format description.
        /// </summary>
        /// <param name="videoFormat">The video format.</param>
        /// <returns>Returns the description of the video format specified</returns>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        private string GetVideoFormatDescription(DetailedVideoFormat videoFormat)
        {
            // Each listed format maps to its own description resource string.
            switch (videoFormat)
            {
                case DetailedVideoFormat.DisplayPortVersion11:
                    return ResourceLocator.GetResourceString("Fixed_DisplayPort11Description");                
                case DetailedVideoFormat.DisplayPortVersion12:
                    return ResourceLocator.GetResourceString("Fixed_DisplayPort12Description");
                case DetailedVideoFormat.DisplayPortVersion14:
                    return ResourceLocator.GetResourceString("Fixed_DisplayPort14Description");
                case DetailedVideoFormat.DualLinkDVI:
                    return ResourceLocator.GetResourceString("Fixed_DualLinkDVIDescription");                
                case DetailedVideoFormat.HDMIv13:
                    return ResourceLocator.GetResourceString("Fixed_HDMI13Description");
                case DetailedVideoFormat.HDMIv14:
                    return ResourceLocator.GetResourceString("Fixed_HDMI14Description");
                case DetailedVideoFormat.HDMIv20:
                    return ResourceLocator.GetResourceString("Fixed_HDMI20Description");
                case DetailedVideoFormat.HDMIv21:
                    return ResourceLocator.GetResourceString("Fixed_HDMI21Description");
                case DetailedVideoFormat.SingleLinkDVI:
                    return ResourceLocator.GetResourceString("Fixed_SingleLinkDVIDescription");
                case DetailedVideoFormat.VGA:
                    return ResourceLocator.GetResourceString("Fixed_VGADescription");
                default:
                    // Any value without a case lands here, including values added to the enum
                    // later.
                    throw new ArgumentOutOfRangeException("videoFormat", "videoFormat is not supported");
            }
        }

        /// <summary>
        /// Initializes the apply changes command.
        /// </summary>
        /// <returns></returns>
        private CommandControl InitializeApplyChangesCommand()
        {
            CommandControl applyChangesCommand = new CommandControl();
            // The condition reads _isDirty only when it is evaluated, so UpdateObjects must raise
            // ConditionsChanged for the enabled state to refresh.
            applyChangesCommand.EnableConditions.AddCondition(new ConditionDelegate(() => _isDirty));
            applyChangesCommand.CommandReceiver = new CommandReceiverDelegate(ApplyChangesAndUpdateTabIndex);
            return applyChangesCommand;
        }

        /// <summary>
        /// Initializes the discard changes command.
        /// </summary>
        /// <returns></returns>
        private CommandControl InitializeDiscardChangesCommand()
        {
            CommandControl discardChangesCommand = new CommandControl();
            discardChangesCommand.EnableConditions.AddCondition(new ConditionDelegate(() => _isDirty));
            // Discard shares the same dirty condition as Apply, so both are enabled or disabled
            // together.
            discardChangesCommand.CommandReceiver = new CommandReceiverDelegate(RevertSelectionToDefaultVideoFormat);
            return discardChangesCommand;
        }

        /// <summary>
        /// Updates the objects.
        /// </summary>
        private void UpdateObjects()
        {
            //Update description
            base.RaisePropertyChanged(() => SelectedVideoFormatDescription);

            //Update commands
            ApplyChangesCommand.EnableConditions.RaiseConditionsChanged();
            // DiscardChangesCommand also gets the same refresh.
            DiscardChangesCommand.EnableConditions.RaiseConditionsChanged();
        }

        /// <summary>
        /// Applies the video format changes and updates tab index.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void ApplyChangesAndUpdateTabIndex(object obj)
        {
            // The tab index is set before the event is raised, so handlers already see the first
            // tab selected.
            _currentTabService.IndexOfCurrentTab = 0;
            // ApplyChanges is public and can also be called directly, without the tab switch.
            ApplyChanges(obj);
        }

        /// <summary>
        /// Applies the video format changes.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void ApplyChanges(object obj)
        {
            // Handlers run synchronously and receive the key of the current selection; this method
            // leaves _isDirty unchanged.
            if (VideoFormatChanged != null)
                VideoFormatChanged(this,
                    new VideoFormatEventArgs(SelectedVideoFormat.Key));
        }

        /// <summary>
        /// Reverts the selection to default video format.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void RevertSelectionToDefaultVideoFormat(object obj)
        {
            // Assigning through the setter clears _isDirty, because the key now equals the DTO's
            // value, and it disables both commands.
            SelectedVideoFormat = VideoFormatSelections.Where(x => x.Key == _edidContentDTO.SummaryInformation.DetailedVideoFormat).FirstOrDefault();
            // The setter does not announce SelectedVideoFormat, so the change is raised here for
            // the view to move its selection.
            RaisePropertyChanged(() => SelectedVideoFormat);
        }
        #endregion Private Methods
    }
}
