/*
 * Shows the CVT calculator as a dialog over an editable detailed-timing object given at
 * construction. The base presenter builds the view model and window through the overrides, and the
 * view model's close request is routed to CloseDialog. CleanUp undoes that subscription, disposes
 * the view model and drops the parameters reference.
 */
#region using

using System.Windows;
using RENRILIA.EDIDEditor.Main.ViewModels;
using RENRILIA.EDIDEditor.Main.Views;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.Presenters;

#endregion

namespace RENRILIA.EDIDEditor.Main
{
    internal class CVTCalculatorPresenter : DialogPresenterBase
    {
        #region Local variables

        private IPreferredDetailedTimingVM _editableParameters;

        #endregion

        public CVTCalculatorPresenter(IPreferredDetailedTimingVM editableParameters)
        {
            _editableParameters = editableParameters;
        }

        #region PresenterBase Overrides

        #region Protected methods

        protected override IViewModel InstantiateViewModel()
        {
            var viewModel = new CVTCalculatorVM(_editableParameters);
            // Without this handler the view model has no way to close its own dialog, and CleanUp
            // removes it again.
            viewModel.OnCloseDialogRequest += UtilityVMOnCloseDialogRequest;
            return viewModel;
        }

        private void UtilityVMOnCloseDialogRequest(object sender, System.EventArgs e)
        {
            CloseDialog();
        }

        protected override Window InstantiateWindow()
        {
            return new CVTCalculatorView();
        }

        #endregion

        protected override void CleanUp()
        {
            base.CleanUp();
            var viewModel = (CVTCalculatorVM) ViewModel;
            if (viewModel != null)
            {
                viewModel.OnCloseDialogRequest -= UtilityVMOnCloseDialogRequest;
            }

            ((System.IDisposable) ViewModel).Dispose();
            // Releases the timing object once the dialog is done with it.
            _editableParameters = null;
        }

        #endregion
    }
}
