/*
 * Pairs an IEDIDInputsBoxVM with a single InputsBoxView. The base presenter builds the view lazily
 * and sets the view model as its DataContext after Loaded.
 */
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Views;
using RENRILIA.Infrastructure.Interfaces;
using System;
using System.Windows;

namespace RENRILIA.EDIDManager.II.Presenters
{
    public class InputsBoxPresenter : EDIDPresenterBase
    {
        #region Construction

        public InputsBoxPresenter(IEDIDInputsBoxVM inputsBoxVM)
        {
            // A null view model fails at construction.
            if (inputsBoxVM == null)
                throw new ArgumentException("The inputsBoxVM parameter should be of type IEDIDInputsBoxVM.");

            ViewModel = inputsBoxVM;
        }

        #endregion

        #region Overrides

        protected override FrameworkElement InstantiateView()
        {
            return new InputsBoxView();
        }
       
        #endregion


    }
}
