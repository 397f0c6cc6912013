/*
 * Pairs a button label with a command that runs the given action.
 */
using System;
using System.Windows.Input;
using Lanterex.Windows.Controls.Command;

namespace Lanterex.Windows.Controls
{
  public class AlertButton
  {
    public string Label { get; }
    public ICommand Command { get; }

    public AlertButton(string label, Action action)
    {
      Label = label;
      Command = new RelayCommand(action);
    }
  }
}
