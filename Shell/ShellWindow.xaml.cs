using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using RENRILIA.Infrastructure.Events;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Infrastructure.Toolkit.Messaging;

namespace RENRILIA.EDIDEditor.Shell
{
    /// <summary>
    /// The main window: holds the menu and content regions and shows the state of the module that fills it.
    /// </summary>
    public partial class ShellWindow : Window, IShellStateService
    {
        private const string CloseApplicationMessage = "CloseApplication";

        public ShellWindow()
        {
            InitializeComponent();
            ServiceContainer.Instance.GetService<IMessageEventService>().GetMessageEvent<MessageEvent<string>>().Subscribe(OnMessage);
        }

        /// <summary>Shows the title, status and keyboard shortcuts of the given state (read anew when the same state is given again).</summary>
        public void ChangeShellVM(IEAFShellState shellState)
        {
            DataContext = null;
            DataContext = shellState;
            InputBindings.Clear();
            if (shellState != null && shellState.ShortcutsList != null)
            {
                foreach (InputBinding shortcut in shellState.ShortcutsList)
                    InputBindings.Add(shortcut);
            }
        }

        /// <summary>Asks the modules whether the program may close; any of them can cancel.</summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            ApplicationClosingEventArgs closing = new ApplicationClosingEventArgs();
            Messenger.Default.Send(closing);
            e.Cancel = closing.Cancel;
            base.OnClosing(e);
        }

        private void OnMessage(string message)
        {
            if (message == CloseApplicationMessage)
                Close();
        }
    }
}
