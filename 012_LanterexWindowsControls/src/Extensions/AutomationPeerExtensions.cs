/*
 * Clicks a Button from code by creating its automation peer and calling the Invoke pattern, which
 * raises the button's Click; if the peer gives no Invoke provider, nothing happens.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Lanterex.Windows.Controls.Extensions
{
    public static class AutomationPeerExtensions
    {
        public static void PerformClick(this Button ctl)
        {
            var peer = new ButtonAutomationPeer(ctl);

            var invokeProv = peer.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
            if (invokeProv != null)
                invokeProv.Invoke();
        }
    }
}
