/*
 * Pairs an IEDIDFavoriteLibraryVM with a new FavoriteLibraryView. The base presenter creates the
 * view on first read and sets the view model as DataContext once it has loaded.
 */
using System;
using System.Windows;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Enums;
using RENRILIA.EDIDManager.II.Views;
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.EDIDManager.II.Presenters
{
    public class FavoriteLibraryPresenter : EDIDPresenterBase
    {
        #region Construction

        public FavoriteLibraryPresenter(IEDIDFavoriteLibraryVM favoriteLibraryVM)
        {
            // A null argument throws here, so the presenter never starts without a view model.
            if (favoriteLibraryVM == null)
                throw new ArgumentException("The favoriteLibraryVM parameter should be of type IEDIDFavoriteLibraryVM.");

            ViewModel = favoriteLibraryVM;
        }

        #endregion

        #region Overrides

        protected override FrameworkElement InstantiateView()
        {
            return new FavoriteLibraryView();
        }

        #endregion
    }
}
