using System;
using System.ComponentModel;

namespace RENRILIA.Infrastructure.Interfaces
{
    /// <summary>
    /// A view model: raises property changes and releases what it holds when disposed.
    /// </summary>
    public interface IViewModel : INotifyPropertyChanged, IDisposable
    {
    }

    /// <summary>
    /// A view model whose edits can be told apart from the saved state and saved.
    /// </summary>
    public interface IDirtyable : INotifyPropertyChanged
    {
        bool IsDirty { get; }

        bool IsSavable { get; }

        void Save();
    }

    /// <summary>
    /// The status the shell shows for the application.
    /// </summary>
    public interface IApplicationStatus : INotifyPropertyChanged
    {
        string StatusText { get; set; }
    }

    /// <summary>
    /// What the shell window shows of the module that fills it.
    /// </summary>
    public interface IEAFShellState : IViewModel
    {
        string Title { get; set; }

        IApplicationStatus ApplicationStatus { get; }

        System.Collections.Generic.IEnumerable<System.Windows.Input.InputBinding> ShortcutsList { get; }
    }

    /// <summary>
    /// The view model of a module's main content.
    /// </summary>
    public interface IContentVM : IEAFShellState
    {
    }
}
