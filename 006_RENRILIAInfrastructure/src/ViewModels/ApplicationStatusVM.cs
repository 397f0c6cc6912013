/*
 * Holds the one status text the shell shows; the private constructor leaves Instance as the only
 * object. The setter raises a change only when the text actually differs.
 */
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.Infrastructure.ViewModels
{
    /// <summary>
    /// The application's status as the shell shows it: one per application.
    /// </summary>
    public class ApplicationStatusVM : ViewModelBase, IApplicationStatus
    {
        private string _statusText = string.Empty;

        public static ApplicationStatusVM Instance { get; } = new ApplicationStatusVM();

        private ApplicationStatusVM()
        {
        }

        public string StatusText
        {
            get { return _statusText; }
            set
            {
                // Ordinal comparison: setting the same text raises nothing. Null may be set.
                if (_statusText != value)
                {
                    _statusText = value;
                    RaisePropertyChanged(() => StatusText);
                }
            }
        }
    }
}
