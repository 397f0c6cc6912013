using System.Windows;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.Presenters;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.Infrastructure.Composition.ResetConfirmationDialog
{
    /// <summary>
    /// Asks whether to reset the confirmation dialogs (the "show at startup" and "don't ask again" choices)
    /// and, on Reset, sets every user setting back to its default.
    /// </summary>
    public class ResetConfirmationDialogsPresenter : DialogPresenterBase<IViewModel>
    {
        protected override IViewModel InstantiateViewModel()
        {
            var viewModel = new ResetConfirmationDialogsVM();
            viewModel.Closed += (s, e) => CloseDialog(e);
            return viewModel;
        }

        protected override Window InstantiateWindow()
        {
            return new ResetConfirmationDialogWindow();
        }
    }

    public class ResetConfirmationDialogsVM : ViewModelBase
    {
        public ResetConfirmationDialogsVM()
        {
            ResetCommand = new CommandControl { CommandReceiver = new CommandReceiverDelegate(p => Reset()) };
            CancelCommand = new CommandControl { CommandReceiver = new CommandReceiverDelegate(p => Closed?.Invoke(this, false)) };
        }

        /// <summary>Raised with true after a reset, false when cancelled.</summary>
        public event System.EventHandler<bool> Closed;

        public CommandControl ResetCommand { get; private set; }

        public CommandControl CancelCommand { get; private set; }

        public void Reset()
        {
            ServiceContainer.Instance.GetService<IOpenSaveModuleConfigService>()?.ResetToDefaults();
            Closed?.Invoke(this, true);
        }
    }
}
