/*
 * Opens the EDID transfer utility as a dialog on top of DialogPresenterBase. The file and content
 * given to the constructor are held until InstantiateViewModel passes them to a new
 * EDIDTransferUtilityVM, and InstantiateWindow supplies the EDIDTransferUtility window. The view
 * model closes its own dialog by raising OnCloseDialogRequest, which this presenter answers with
 * CloseDialog, and CleanUp releases the stored references after the base cleanup.
 */
using RENRILIA.EDIDEditor.Main.Interfaces;
using RENRILIA.EDIDEditor.Main.ViewModels;
using RENRILIA.EDIDEditor.Main.Views;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.Presenters;
using System;
using System.Windows;

namespace RENRILIA.EDIDEditor.Main.Presenters
{
    /// <summary>
    /// Presents the EDID transfer utility.
    /// </summary>
    internal class EDIDTransferUtilityPresenter : DialogPresenterBase
    {
        #region Private variables        
        private IEDIDFile _currentEDIDFile;
        private IEDIDContentDTO _edidContent;

        #endregion

        #region Public constructor
        /// <summary>
        /// Initializes a new instance of EDIDTransferUtilityPresenter
        /// </summary>
        /// <param name="currentEDIDFile"></param>
        /// <param name="eDIDContent"></param>
        public EDIDTransferUtilityPresenter(IEDIDFile currentEDIDFile, IEDIDContentDTO eDIDContent)
        {
            _currentEDIDFile = currentEDIDFile;
            _edidContent = eDIDContent;
        }
        #endregion

        #region Private InstantiateViewModel
        protected override IViewModel InstantiateViewModel()
        {
            var utilityVM = new EDIDTransferUtilityVM(_currentEDIDFile, _edidContent);
            // This subscription is how the view model's close request reaches CloseDialog.
            utilityVM.OnCloseDialogRequest += utilityVM_OnCloseDialogRequest;

            return utilityVM;
        }

        private void utilityVM_OnCloseDialogRequest(object sender, EventArgs e)
        {
            CloseDialog();
        }

        #endregion

        #region Private InstantiateWindow
        protected override Window InstantiateWindow()
        {
            EDIDTransferUtility window = new EDIDTransferUtility();            
            return window;
        }
        #endregion


        #region CleanUp
        protected override void CleanUp()
        {
            base.CleanUp();

            // Cleared after base.CleanUp so the presenter no longer holds the file or content once
            // cleaned up.
            _currentEDIDFile = null;
            _edidContent = null;
        }
        #endregion
    }
}
