using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.Infrastructure.ViewModels
{
    /// <summary>
    /// The application's status as the shell shows it: one per application.
    /// </summary>
    public class ApplicationStatusVM : ViewModelBase, IApplicationStatus
    {
        private string _statusText = string.Empty;
        private bool _isBusy;

        public static ApplicationStatusVM Instance { get; } = new ApplicationStatusVM();

        private ApplicationStatusVM()
        {
        }

        public string StatusText
        {
            get { return _statusText; }
            set
            {
                if (_statusText != value)
                {
                    _statusText = value;
                    RaisePropertyChanged(() => StatusText);
                }
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (_isBusy != value)
                {
                    _isBusy = value;
                    RaisePropertyChanged(() => IsBusy);
                }
            }
        }
    }
}
