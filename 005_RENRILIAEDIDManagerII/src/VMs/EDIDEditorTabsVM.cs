/*
 * Hosts the EDID report and edit tabs and loads the currently selected EDID file into the
 * inherited editor only when it would be shown. A tab change and a file selection change from the
 * repository both lead to the same load routine, which checks the file type, the report visibility
 * flag, the selected tab and the EDID header before loading on the UI thread. IsEDIDOpened records
 * whether the last load attempt produced a loaded EDID, and is also cleared when the base editor
 * reports a read or write failure.
 */
using System;
using System.Linq.Expressions;
using RENRILIA.EDIDEditor.Main.ViewModels;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Flags;
using RENRILIA.EDIDManager.II.Factory;
using RENRILIA.EDIDManager.II.VMs.Flags;
using RENRILIA.Infrastructure.Helpers;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.Presenters;

namespace RENRILIA.EDIDManager.II.VMs
{
    public class EDIDEditorTabsVM : EDIDEditorLiteVM, IEDIDEditorTabsVM
    {
        #region member variables

        private IEDIDDataRepositoryVM _edidData;

        /// <summary>
        /// Tab indexes as bound through SelectedTabIndex; only the report and edit tabs cause a
        /// load.
        /// </summary>
        private const int INPUTS_BOX_TAB = 0;
        private const int EDID_REPORT_TAB = 1;
        private const int EDID_EDIT_TAB = 2;
        private int _SelectedTabIndex;
        private bool _IsEDIDOpened;

        #endregion member variables

        #region properties

        public IPresenter MatchOutputPresenter { get; private set; }
        public IPresenter InputsBoxPresenter { get; private set; }

        public int SelectedTabIndex
        {
            get { return _SelectedTabIndex; }
            set
            {
                if (_SelectedTabIndex == value)
                    return;

                _SelectedTabIndex = value;
                RaisePropertyChanged(() => SelectedTabIndex);
                // Loading follows the notification, so switching to the report or edit tab loads
                // the current file lazily, while switching to the inputs box tab does nothing.
                OpenEDIDReportAndEditor();
            }
        }

        public bool IsEDIDOpened
        {
            get { return _IsEDIDOpened; }
            private set
            {
                if (_IsEDIDOpened == value)
                    return;

                _IsEDIDOpened = value;
                RaisePropertyChanged(() => IsEDIDOpened);
            }
        }

        public IEDIDEditorTabsViewFlags EDIDEditorTabsViewFlags { get; private set; }

        #endregion properties

        #region ctor

        public EDIDEditorTabsVM(IEDIDDataRepositoryVM edidData, IPresenter matchOutputPresenter, IPresenter inputsBoxPresenter, IEDIDEditorTabsViewFlags edidEditorTabsViewFlags = null)
        {
            _edidData = edidData;
            MatchOutputPresenter = matchOutputPresenter;
            InputsBoxPresenter = inputsBoxPresenter;
            // Without flags a default instance is created, so later reads of IsEDIDReportVisible
            // never hit a null reference.
            EDIDEditorTabsViewFlags = edidEditorTabsViewFlags ?? new EDIDEditorTabsViewFlags(false, false);

            InitializeEvents();
        }

        #endregion ctor

        #region initialize

        private void InitializeEvents()
        {
            _edidData.OnEDIDFileSelectionChanged += EDIDData_OnEDIDFileSelectionChanged;
        }

        #endregion initialize

        #region event handlers

        private void EDIDData_OnEDIDFileSelectionChanged(object sender, EventArgs e)
        {
            OpenEDIDReportAndEditor();
        }

        #endregion event handlers

        #region private methods

        private void OpenEDIDReportAndEditor()
        {
            IEDIDFileVM edidFile = _edidData.SelectedEDIDFile as IEDIDFileVM;

            // Each guard returns silently and leaves IsEDIDOpened unchanged: a selection that is
            // not an IEDIDFileVM, a hidden report, or the inputs box tab.
            if (edidFile != null)
                if (EDIDEditorTabsViewFlags.IsEDIDReportVisible)
                    if ((SelectedTabIndex == EDID_REPORT_TAB) || (SelectedTabIndex == EDID_EDIT_TAB))
                    {
                        // The header check runs on the calling thread; a buffer failing it is
                        // never passed to LoadEDID.
                        bool blockLoading = !EDIDVMFactory.ContainsValidEDIDHeader(edidFile.EDIDBuffer);

                        if (blockLoading)
                        {
                            DispatcherHelper.CheckBeginInvokeOnUI(() => { IsEDIDOpened = false; }, true);
                            return;
                        }

                        DispatcherHelper.CheckBeginInvokeOnUI(
                        () =>
                        {
                            // Both presenters are refreshed after the load so they show the new
                            // buffer, and IsEDIDOpened becomes true only after both refreshes.
                            LoadEDID(edidFile.EDIDBuffer);

                            RefreshEDIDEditorPresenter();
                            RefreshEDIDReportPresenter();

                            IsEDIDOpened = true;
                        }, true);
                    }
        }

        #endregion private methods

        #region overrides

        protected override void OnEDIDReadWriteException()
        {
            // A failed read or write reported by the base editor marks the EDID as not opened.
            IsEDIDOpened = false;
        }

        protected override void CleanUp()
        {
            // Detaching before base cleanup and nulling the fields stops further selection changes
            // from triggering a load on a cleaned-up instance.
            _edidData.OnEDIDFileSelectionChanged -= EDIDData_OnEDIDFileSelectionChanged;

            base.CleanUp();

            EDIDEditorTabsViewFlags = null;
            _edidData = null;
            MatchOutputPresenter = null;
            InputsBoxPresenter = null;
        }

        #endregion overrides
    }
}
