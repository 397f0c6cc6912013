using System;
using System.ComponentModel;

namespace RENRILIA.Infrastructure.ViewModels
{
    /// <summary>
    /// A named rule whose value is worked out on request; Refresh tells the observers to read it again.
    /// </summary>
    public class BusinessRule<T> : INotifyPropertyChanged, IDisposable
    {
        private Func<T> _rule;

        public BusinessRule(string name, Func<T> rule)
        {
            Name = name;
            _rule = rule;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; private set; }

        public T Value => _rule == null ? default(T) : _rule();

        public void Refresh()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
        }

        public void Dispose()
        {
            _rule = null;
            PropertyChanged = null;
        }
    }
}
