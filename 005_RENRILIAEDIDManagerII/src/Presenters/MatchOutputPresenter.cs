/*
 * Pairs an IEDIDMatchOutputVM with a new MatchOutputView. The base presenter builds the view
 * lazily and binds the view model once it loads.
 */
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Views;
using RENRILIA.Infrastructure.Interfaces;
using System;
using System.Windows;

namespace RENRILIA.EDIDManager.II.Presenters
{
    public class MatchOutputPresenter : EDIDPresenterBase
    {
        #region Construction

        public MatchOutputPresenter(IEDIDMatchOutputVM matchOutputVM)
        {
            // A null view model fails at construction.
            if (matchOutputVM == null)
                throw new ArgumentException("The matchOutputVM parameter should be of type IEDIDMatchOutputVM.");

            ViewModel = matchOutputVM;
        }

        #endregion

        #region Overrides

        protected override FrameworkElement InstantiateView()
        {
            return new MatchOutputView();
        }
        #endregion


    }
}
