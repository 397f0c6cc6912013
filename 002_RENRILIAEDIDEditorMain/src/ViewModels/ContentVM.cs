/*
 * Acts as the application shell view model. The constructor sets the window title, registers this
 * instance with the shell state service, takes the application status singleton, creates the EDID
 * editor view model with its presenter and welcome window, and then publishes that editor as the
 * open-file service. The editor is created lazily through a private property. When its
 * EDIDFileOpened event fires, this class appends the opened file's name to the title. CleanUp
 * unsubscribes from the editor, disposes it and drops the reference.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Windows.Input;
using RENRILIA.EDIDEditor.Main.Interfaces;
using RENRILIA.EDIDEditor.Main.Presenters;
using RENRILIA.Infrastructure.Contracts.Resources;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    [Export(typeof(IContentVM))]
    internal class ContentVM : ViewModel, IContentVM
    {
        #region Private Members

        private string _title = string.Empty;
        private IApplicationStatus _applicationStatus;
        private IEnumerable<InputBinding> _shortcutsList;
        private IEDIDEditorVM _edidEditorVM;

        #endregion // Private Members

        #region Constructor

        public ContentVM(Guid activityID)
            : base(activityID, ResourceLocatorDefault.Instance)
        {
            Title = ResourceLocator.GetResourceString("Fixed_EDIDEditorApplicationTitle");
            // This instance is registered with the shell before the editor exists, so the shell
            // already holds it while InitializeViewModels runs.
            ServiceContainer.Instance.GetService<IShellStateService>().ChangeShellVM(this);
            _applicationStatus = ApplicationStatusVM.Instance;
            InitializeViewModels();
            // Must come after InitializeViewModels. Reading EDIDEditorVM here returns the instance
            // created and wired there, so the service and the presenter share one editor.
            ServiceContainer.Instance.AddService<IOpenEDIDFileService>(EDIDEditorVM);
        }

        #endregion // Constructor

        #region IEAFShellState Members

        public string Title
        {
            get { return _title; }
            set
            {
                // The ordinal comparison skips the change notification when the same text is set
                // again.
                if (!_title.Equals(value, StringComparison.Ordinal))
                {
                    _title = value;
                    RaisePropertyChanged(() => Title);
                }
            }
        }

        public IApplicationStatus ApplicationStatus
        {
            get { return _applicationStatus; }
            protected set
            {
                if (_applicationStatus != value)
                {
                    _applicationStatus = value;
                    RaisePropertyChanged(() => ApplicationStatus);
                }
            }
        }

        #endregion // IEAFShellState Members

        #region Shortcuts Members

        public IEnumerable<InputBinding> ShortcutsList
        {
            get { return _shortcutsList; }
            set
            {
                if (_shortcutsList != value)
                {
                    _shortcutsList = value;
                    RaisePropertyChanged(() => ShortcutsList);
                }
            }
        }

        #endregion

        #region Private/Protected Methods

        private void InitializeViewModels()
        {
            // Subscribing before ShowWelcomeWindow lets a file opened from the welcome window
            // update the title.
            EDIDEditorVM.EDIDFileOpened += EDIDEditorVM_EDIDFileOpened;
            EDIDManagerPresenter p = new EDIDManagerPresenter() { ViewModel = EDIDEditorVM };
            this.EDIDManagerPresenter = p;

            EDIDEditorVM.ShowWelcomeWindow();
        }
        private IEDIDEditorVM EDIDEditorVM
        {
            // Created on first read. After CleanUp sets it to null, a later read would create a
            // fresh editor with no event subscription.
            get { return _edidEditorVM ?? (_edidEditorVM = new EDIDEditorVM()); }
            set { _edidEditorVM = value; }
        }
        public EDIDManagerPresenter EDIDManagerPresenter { get; set; }

        protected override void CleanUp()
        {
            // Unsubscribing before disposing means the disposed editor no longer references this
            // view model through the handler.
            EDIDEditorVM.EDIDFileOpened -= EDIDEditorVM_EDIDFileOpened;
            EDIDEditorVM.Dispose();
            EDIDEditorVM = null;
        }

        private void EDIDEditorVM_EDIDFileOpened(object sender, EDIDFileActionEventArgs e)
        {
            string edidFilePath = e.FilePath;
            // For a path ending in "panel.bin", the title becomes the application title followed
            // by " - panel"; the directory and extension are dropped.
            this.Title = string.Format("{0} - {1}", ResourceLocator.GetResourceString("Fixed_EDIDEditorApplicationTitle"), Path.GetFileNameWithoutExtension(edidFilePath));
        }

        #endregion // Private/Protected Methods

    }
}
