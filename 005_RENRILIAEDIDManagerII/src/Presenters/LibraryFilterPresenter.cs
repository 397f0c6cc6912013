/*
 * Pairs an IEDIDFilterVM with a new LibraryFilterView. The base presenter creates the view on
 * first read and binds the filter view model after Loaded.
 */
using RENRILIA.EDIDManager.II.Contracts.Filters;
using RENRILIA.EDIDManager.II.Views;
using RENRILIA.Infrastructure.Interfaces;
using System;
using System.Windows;

namespace RENRILIA.EDIDManager.II.Presenters
{
    public class LibraryFilterPresenter : EDIDPresenterBase
    {
        #region Construction
        public LibraryFilterPresenter(IEDIDFilterVM edidFilterVM)
        {
            // Null is refused here, so a filter view model is always set.
            if (edidFilterVM == null)
                throw new ArgumentException("The edidFilterVM parameter should be of type IEDIDFilterVM.");

            ViewModel = edidFilterVM;
        }
        #endregion

        #region Overrides
        protected override FrameworkElement InstantiateView()
        {
            return new LibraryFilterView();
        }
        #endregion
    }
}
