/*
 * Pairs an IEDIDInputsBoxVM with a new InputsBoxDualTabsView. The base presenter creates the view
 * lazily and binds the view model once it loads.
 */
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Optional_Features.Views;
using RENRILIA.Infrastructure.Interfaces;
using System;
using System.Windows;

namespace RENRILIA.EDIDManager.II.Presenters
{
    public class InputsBoxDualTabsPresenter : EDIDPresenterBase
    {
        #region Construction

        public InputsBoxDualTabsPresenter(IEDIDInputsBoxVM inputsBoxVM)
        {
            if (inputsBoxVM == null)
                throw new ArgumentException("The inputsBoxVM parameter should be of type IEDIDInputsBoxVM.");

            ViewModel = inputsBoxVM;
        }

        #endregion

        #region Overrides

        protected override FrameworkElement InstantiateView()
        {
            return new InputsBoxDualTabsView();
        }
        /// <summary>
        /// Returns null, so if the view model is ever cleared, the getter has nothing to build. The
        /// view model then stays null.
        /// </summary>
        protected override IViewModel InstantiateViewModel()
        {
            return null;
        }
        #endregion


    }
}
