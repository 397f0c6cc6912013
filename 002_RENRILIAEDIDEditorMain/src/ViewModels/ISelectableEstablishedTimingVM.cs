/*
 * A selectable established timing usable as an IComboCheckBoxItem: IsSelected wraps a bool in
 * ParameterWrapperVM and DisplayText supplies the label shown to the user.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using Lanterex.Windows.Controls;

    using RENRILIA.Infrastructure.Interfaces;
    using RENRILIA.Infrastructure.ViewModels.ParametersVM;

    public interface ISelectableEstablishedTimingVM : IComboCheckBoxItem, IViewModel
    {
        #region Properties

        ParameterWrapperVM<bool> IsSelected { get; }

        string DisplayText { get; }

        #endregion Properties
    }
}
