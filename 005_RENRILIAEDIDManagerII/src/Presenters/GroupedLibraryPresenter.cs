/*
 * Pairs any IViewModel, not a specific contract, with a new GroupedLibraryView. The base presenter
 * builds the view lazily and binds it after Loaded.
 */
using System;
using System.Windows;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Filters;
using RENRILIA.EDIDManager.II.Views;
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.EDIDManager.II.Presenters
{
    public class GroupedLibraryPresenter : EDIDPresenterBase
    {
        #region Construction

        public GroupedLibraryPresenter(IViewModel viewModel)
        {
            // Only null is rejected, since any IViewModel implementation is accepted.
            if (viewModel == null)
                throw new ArgumentException("The viewModel parameter should be of type IViewModel.");

            ViewModel = viewModel;
        }

        #endregion

        #region Presenter<IViewModel> members

        protected override FrameworkElement InstantiateView()
        {
            return new GroupedLibraryView();
        }

        #endregion
    }
}
