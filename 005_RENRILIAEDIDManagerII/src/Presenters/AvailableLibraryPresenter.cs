/*
 * Pairs an IEDIDAvailableLibraryVM with a new AvailableLibraryView. The base presenter builds the
 * view on its first read and makes the view model its DataContext once the view has loaded.
 */
using System;
using System.Windows;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Enums;
using RENRILIA.EDIDManager.II.Views;
using RENRILIA.Infrastructure.Contracts.Resources;
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.EDIDManager.II.Presenters
{
    public class AvailableLibraryPresenter : EDIDPresenterBase
    {
        #region Construction

        public AvailableLibraryPresenter(IEDIDAvailableLibraryVM availableLibraryVM)
        {
            // Null is rejected up front. Otherwise the base getter would fall back to
            // InstantiateViewModel, which returns default(T) here.
            if (availableLibraryVM == null)
                throw new ArgumentException("The availableLibraryVM parameter should be of type IEDIDAvailableLibraryVM.");

            ViewModel = availableLibraryVM;
        }

        #endregion

        #region Overrides

        protected override FrameworkElement InstantiateView()
        {
            return new AvailableLibraryView();
        }
        #endregion
    }
}
