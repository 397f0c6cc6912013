using System.ComponentModel.Composition;

using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Events;
using RENRILIA.Infrastructure.Services;

namespace RENRILIA.EDIDEditor.Main.ViewModels.MenuOptions
{
    /// <summary>
    /// Represents the implementation of the IMenuItem interface to provide closure of the software application.
    /// </summary>
    [Export("Contract.Menu.ExitMenu", typeof(IMenuItem))]
    internal class ExitMenuItem : MenuItemVM
    {
        /// <summary>
        /// This handles the default intialization of the properties used for the Exit Menu ViewModel instance.
        /// </summary>
        public ExitMenuItem()
        {
            this.Header = GetResourceString("Menu_HeaderText_Exit");
            this.ID = "Exit";
            CommandLocator.StaticInstance.AddItem(this.ID, this);
            this.CommandReceiver = new CommandReceiverDelegate(ExitCommandReceiverDelegate);
        }

        /// <summary>
        /// Publishes the request to close the application.
        /// </summary>
        /// <param name="parameters">Command parameter.</param>
        private void ExitCommandReceiverDelegate(object parameters)
        {
            IMessageEventService eventService = this.GetService<IMessageEventService>();
            if (eventService != null)
                eventService.GetMessageEvent<MessageEvent<string>>().Publish("CloseApplication");
        }
    }
}
