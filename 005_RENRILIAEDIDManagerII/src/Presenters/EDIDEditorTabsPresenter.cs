/*
 * Pairs an IEDIDEditorTabsVM with a new EDIDEditorTabsView. The base presenter builds the view
 * lazily and binds the view model as its DataContext after Loaded.
 */
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Views;
using RENRILIA.Infrastructure.Interfaces;
using System;
using System.Windows;

namespace RENRILIA.EDIDManager.II.Presenters
{
    public class EDIDEditorTabsPresenter : EDIDPresenterBase
    {
        #region Construction

        public EDIDEditorTabsPresenter(IEDIDEditorTabsVM edidEdidtorTabsVM)
        {
            // Null is refused here, so the base getter is not left to fall back to
            // InstantiateViewModel.
            if (edidEdidtorTabsVM == null)
                throw new ArgumentException("The edidEdidtorTabsVM parameter should be of type IEDIDEditorTabsVM.");

            ViewModel = edidEdidtorTabsVM;
        }

        #endregion

        #region Presenter<IViewModel> members

        protected override FrameworkElement InstantiateView()
        {
            return new EDIDEditorTabsView();
        }

        #endregion
    }
}
