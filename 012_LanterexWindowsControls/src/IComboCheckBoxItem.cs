/*
 * An item of a ComboCheckBox or ListCheckBox: its index and name for the summary text, and its checked state, whose changes it announces.
 */
namespace Lanterex.Windows.Controls
{
    using System.ComponentModel;

    public interface IComboCheckBoxItem : INotifyPropertyChanged
    {
        int Index { get; }

        string ItemName { get; }

        bool IsChecked { get; set; }
    }
}
