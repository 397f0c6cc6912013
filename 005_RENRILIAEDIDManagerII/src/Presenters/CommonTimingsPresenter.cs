/*
 * Pairs an IEDIDCommonTimingsVM with a new CommonTimingsView. The base presenter builds the view
 * lazily and binds the view model once the view is loaded.
 */
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Views;
using RENRILIA.Infrastructure.Interfaces;
using System;
using System.Windows;

namespace RENRILIA.EDIDManager.II.Presenters
{
    public class CommonTimingsPresenter : EDIDPresenterBase
    {
        #region Construction

        public CommonTimingsPresenter(IEDIDCommonTimingsVM commonTimingsVM)
        {
            // A null view model fails here, so the presenter always starts with a view model set.
            if (commonTimingsVM == null)
                throw new ArgumentException("The commonTimingsVM parameter should be of type IEDIDCommonTimingsVM.");

            ViewModel = commonTimingsVM;
        }

        #endregion

        #region Presenter<IViewModel> members

        protected override FrameworkElement InstantiateView()
        {
            return new CommonTimingsView();
        }

        #endregion


    }
}
