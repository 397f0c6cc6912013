/*
 * Keeps one EDID content object loaded from a file or byte buffer and rebuilds the report and
 * editor view models around it each time it changes. Assigning EDIDContent disposes the current
 * child view models and then rebinds both presenters, whose lazy getters recreate the children
 * from the new content. Edits, video format conversions and discards raised by the formatter's
 * editors come back here as events and produce a replacement content object. Read/write failures
 * are shown in a message box and answered by reloading from the last file name. Derived classes
 * react through the three empty virtual hooks.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using RENRILIA.EDIDEditor.Facade;
using RENRILIA.EDIDEditor.Main.Interfaces;
using RENRILIA.EDIDEditor.Main.Presenters;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Contracts.Resources;
using RENRILIA.Infrastructure.Presenters;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using IEDIDContentDTO = RENRILIA.EDIDEditor.Model.IEDIDContentDTO;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    /// <summary>
    /// Provides user controllable functionality around EDID files. This view model can be used to read &amp; write EDID binary data and convert
    /// it to more human friendly format. It also provides EDID reporting capabilities.
    /// </summary>
    public class EDIDEditorLiteVM : ViewModel, IEDIDEditorLiteVM
    {
        #region Fields

        private IMessageBoxService _messageBoxService;

        private IPresenter _edidEditorPresenter;
        private IPresenter _edidReportPresenter;

        /// <summary>
        /// Backing store for EDIDContent; assigning the property instead of this field is what
        /// triggers the rebuild of the dependent view models.
        /// </summary>
        private IEDIDContentDTO _edidContent;

        private IEDIDReportSaverVM _edidReportSaverVM;
        private IEDIDReportVM _edidReportVM;
        private IEDIDFormatterVM _edidFormatterVM;

        #endregion

        #region Properties & Events

        protected IEDIDFileOperations EDIDFileOperations { get; set; }

        protected string EDIDFileName { get; set; } = string.Empty;

        protected ParameterVM<bool> IsFileSavable { get; set; }

        protected bool IsHexDataShown { get; set; }

        protected IMessageBoxService MessageBoxService
        {
            // Resolved from the service locator on first use and cached afterwards.
            get { return _messageBoxService ?? (_messageBoxService = GetService<IMessageBoxService>()); }
        }

        /// <summary>
        /// The presenter is created only once, bound to whatever formatter exists at that moment
        /// (null before any content is loaded); RefreshEDIDEditorPresenter later swaps its
        /// ViewModel.
        /// </summary>
        public IPresenter EDIDEditorPresenter { get { return _edidEditorPresenter ?? (_edidEditorPresenter = new EDIDEditorPresenter { ViewModel = EDIDFormatterVM }); } }
        public IPresenter EDIDReportPresenter { get { return _edidReportPresenter ?? (_edidReportPresenter = new EDIDReportPresenter { ViewModel = EDIDReportVM }); } }

        protected IEDIDContentDTO EDIDContent
        {
            get { return _edidContent; }
            // Every assignment, even of the same object, discards and recreates the report and
            // formatter view models, so edits held only in those view models are lost.
            set
            {
                _edidContent = value;

                RefreshEDIDContentDependentVMs();
            }
        }

        protected IEDIDReportSaverVM EDIDReportSaverVM
        {
            get { return _edidReportSaverVM ?? (_edidReportSaverVM = new EDIDReportSaverVM()); }
        }

        protected IEDIDReportVM EDIDReportVM
        {
            get
            {
                // Returns null until content is loaded; the current IsHexDataShown flag is passed
                // on so a rebuilt report keeps the user's hex setting.
                if (_edidReportVM == null && EDIDContent != null)
                {
                    _edidReportVM = new EDIDReportVM(EDIDContent, IsHexDataShown);
                }

                return _edidReportVM;
            }
        }

        protected IEDIDFormatterVM EDIDFormatterVM
        {
            get
            {
                // Creating the formatter and subscribing to its editors happen together, so each
                // formatter instance gets subscribed exactly once, when it is created.
                if (_edidFormatterVM == null && EDIDContent != null)
                {
                    _edidFormatterVM = new EDIDFormatterVM(EDIDContent);

                    SubscribeToEDIDDataChangedEvent();
                }

                return _edidFormatterVM;
            }
        }

        private void SubscribeToEDIDDataChangedEvent()
        {
            // Null before content is loaded or right after a reset, in which case there is nothing
            // to subscribe to.
            if (_edidFormatterVM == null)
            {
                return;
            }

            _edidFormatterVM.VideoFormatEditor.VideoFormatChanged += VideoFormatChangedEventHandler;
            _edidFormatterVM.EDIDContentEditor.EDIDContentChanged += EDIDContentChangedEventHandler;
            _edidFormatterVM.EDIDContentEditor.DiscardChanges += DiscardChangesEventHandler;
        }

        private void UnsubscribeToEDIDDataChangedEvent()
        {
            // Must run before the formatter is disposed and cleared in ResetEDIDVms, otherwise the
            // handlers would stay attached to the disposed editors.
            if (_edidFormatterVM == null)
            {
                return;
            }

            _edidFormatterVM.VideoFormatEditor.VideoFormatChanged -= VideoFormatChangedEventHandler;
            _edidFormatterVM.EDIDContentEditor.EDIDContentChanged -= EDIDContentChangedEventHandler;
            _edidFormatterVM.EDIDContentEditor.DiscardChanges -= DiscardChangesEventHandler;
        }

        #endregion

        #region Constructors

        public EDIDEditorLiteVM() : base(ResourceLocatorDefault.Instance)
        {
            InitializeService();
            InitializeViewModels();
        }

        private void InitializeService()
        {
            // Registers a new tab service in the shared container for every instance of this view
            // model.
            ServiceContainer.Instance.AddService<ICurrentTabService>(new CurrentTabVM());
        }

        private void InitializeViewModels()
        {
            EDIDFileOperations = new EDIDFileOperations();
            // Wrapped in Disposable so its lifetime follows this view model; it starts false and
            // becomes true only after a successful edit or conversion.
            IsFileSavable = Disposable(new ParameterVM<bool>(false, null));
            IsFileSavable.IsDirtyable = true;
        }

        #endregion

        #region Methods

        public void LoadEDID(string fullFilePath)
        {
            // The check happens before anything is reset, so a bad path leaves the current content
            // and view models untouched.
            if (!File.Exists(fullFilePath))
            {
                throw new ArgumentException("Invalid file path.");
            }

            ResetEDIDVms();
            EDIDContent = EDIDFileOperations.OpenEDIDFile(fullFilePath);
            // The path is remembered because RecoverFromException reloads from it after a failed
            // edit.
            EDIDFileName = fullFilePath;
        }

        public void LoadEDID(byte[] edidBuffer)
        {
            ResetEDIDVms();
            EDIDContent = EDIDFileOperations.OpenEDIDBuffer(edidBuffer);
            // No path exists for buffer content, so recovery is passed an empty name.
            EDIDFileName = String.Empty;
        }

        protected void RefreshEDIDContentDependentVMs()
        {
            // Order matters: the old children are released first, so the presenter refreshes below
            // hit null fields and let the lazy getters build fresh ones from the new content.
            ResetEDIDVms();
            RefreshEDIDReportPresenter();
            RefreshEDIDEditorPresenter();
        }

        protected void RefreshEDIDReportPresenter()
        {
            EDIDReportPresenter.ViewModel = EDIDReportVM;
            RaisePropertyChanged(() => EDIDReportPresenter);
        }

        protected void RefreshEDIDEditorPresenter()
        {
            EDIDEditorPresenter.ViewModel = EDIDFormatterVM;
            RaisePropertyChanged(() => EDIDEditorPresenter);
        }

        protected void ResetEDIDVms()
        {
            UnsubscribeToEDIDDataChangedEvent();

            // Both children are disposed and then cleared, so the next getter access creates new
            // instances.
            _edidReportVM?.Dispose();
            _edidFormatterVM?.Dispose();

            _edidReportVM = null;
            _edidFormatterVM = null;
        }

        private void VideoFormatChangedEventHandler(object sender, VideoFormatEventArgs videoFormatEventArgs)
        {
            if (videoFormatEventArgs == null)
            {
                return;
            }

            try
            {
                // The handler runs on an event raised by the current formatter; assigning
                // EDIDContent disposes that formatter and replaces it.
                EDIDContent = EDIDFileOperations.ConvertToDifferentVideoFormat(videoFormatEventArgs.VideoFormat, EDIDContent);
                IsFileSavable.Value = true;
            }
            catch (EDIDReadWriteException exception)
            {
                HandleEDIDReadWriteException(exception);
            }
            finally
            {
                // The finally block runs on success and after error recovery alike, so the hook
                // and the descriptor check always see the content that is now current.
                OnVideoFormatConvertion();
                CheckForOutOfRangeDTDInVesaBlock(EDIDContent);
            }
        }

        private void CheckForOutOfRangeDTDInVesaBlock(IEDIDContentDTO edidContentDTO)
        {
            if (edidContentDTO.VESABlock.Descriptors == null || edidContentDTO.VESABlock.Descriptors.Count == 0)
            {
                return;
            }

            // Only the first VESA descriptor is checked, and only when it is a detailed timing
            // descriptor; e.g. a pixel clock above the limit for the current detailed video format
            // shows the warning, while one equal to the limit does not.
            IDetailedTimingDescriptor dtd = edidContentDTO.VESABlock.Descriptors[0] as IDetailedTimingDescriptor;
            float pixelClockLimit = DetailedTimingHelper.GetPixelClockLimit(edidContentDTO.SummaryInformation.DetailedVideoFormat);

            if (dtd != null && dtd.PixelClock > pixelClockLimit)
            {
                MessageBoxService.Show(ResourceLocator.GetResourceString("Fixed_EdidConversionWarningDtd"),
                    ResourceLocator.GetResourceString("Title_EdidConversionWarningDtd"));
            }
        }

        private void EDIDContentChangedEventHandler(object sender, EventArgs e)
        {
            try
            {
                EDIDContent = EDIDFileOperations.ApplyChanges(EDIDContent);
                // Marked savable only when ApplyChanges returns without throwing.
                IsFileSavable.Value = true;
            }
            catch (EDIDReadWriteException exception)
            {
                HandleEDIDReadWriteException(exception);
            }
            finally
            {
                OnApplyingEDIDFileChanges();
            }
        }

        private void DiscardChangesEventHandler(object sender, EventArgs e)
        {
            // Discarding reloads from the remembered file name instead of reverting the edits in
            // memory.
            EDIDContent = EDIDFileOperations.RecoverFromException(EDIDFileName);
            OnApplyingEDIDFileChanges();
        }

        private void HandleEDIDReadWriteException(EDIDReadWriteException exception)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // The message and the inner exception's message are joined with a blank line between
            // them.
            stringBuilder.Append(exception.Message + "\n\n");

            if (exception.InnerException != null)
            {
                stringBuilder.Append(exception.InnerException.Message);
            }

            MessageBoxService.Show(stringBuilder.ToString(), ResourceLocator.GetResourceString("Title_EDIDConversionError"));
            // Recovery replaces the content, which rebuilds all child view models, and then the
            // derived-class hook runs.
            EDIDContent = EDIDFileOperations.RecoverFromException(EDIDFileName);
            OnEDIDReadWriteException();
        }

        protected virtual void OnVideoFormatConvertion() { }
        protected virtual void OnApplyingEDIDFileChanges() { }
        protected virtual void OnEDIDReadWriteException() { }

        protected override void CleanUp()
        {
            // After the base cleanup, the child view models are unsubscribed and disposed.
            base.CleanUp();

            ResetEDIDVms();
        }

        public void ToggleShowHexDataOnEDIDReport()
        {
            // The flag is stored here as well, so report view models rebuilt after later content
            // changes start with the same setting.
            IsHexDataShown = !IsHexDataShown;

            EDIDReportVM.ShowHexData(IsHexDataShown);
        }

        public void SaveEditedEDID(string pathToFile)
        {
            // Empty paths and any path that contains the fixed library folder fragment are
            // rejected before anything is written.
            if (string.IsNullOrEmpty(pathToFile) || pathToFile.Contains(@"Lanterex\EDID Library\Lanterex Factory Default EDID files"))
            {
                throw new ArgumentException("Invalid file path.");
            }

            // Only the path is passed, so what gets written comes from the state held by the file
            // operations object.
            EDIDFileOperations.SaveChanges(pathToFile);
        }

        #endregion
    }
}
