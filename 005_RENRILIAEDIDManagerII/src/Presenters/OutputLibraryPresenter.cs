/*
 * Pairs an IEDIDOutputLibraryVM with a new OutputLibraryView. The base presenter creates the view
 * on first read and sets the view model as DataContext once the view has loaded.
 */
using System;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Enums;
using RENRILIA.EDIDManager.II.Views;
using System.Windows;
using RENRILIA.Infrastructure.Helpers;
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.EDIDManager.II.Presenters
{
    public class OutputLibraryPresenter : EDIDPresenterBase
    {
        #region Construction

        public OutputLibraryPresenter(IEDIDOutputLibraryVM outputLibraryVM)
        {
            // Null is rejected here, so the presenter always holds a view model.
            if (outputLibraryVM == null)
                throw new ArgumentException("The outputLibraryVM parameter should be of type IEDIDOutputLibraryVM.");

            ViewModel = outputLibraryVM;
        }

        #endregion

        #region Overrides

        protected override FrameworkElement InstantiateView()
        {
            return new OutputLibraryView();
        }
        #endregion
    }
}
