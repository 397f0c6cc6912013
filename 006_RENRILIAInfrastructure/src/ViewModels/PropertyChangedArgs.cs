using System;

namespace RENRILIA.Infrastructure.ViewModels
{
    /// <summary>Tells that a property is about to change; setting Cancel keeps the old value.</summary>
    public class PropertyChangingArgs<T> : EventArgs
    {
        public PropertyChangingArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; private set; }

        public T NewValue { get; private set; }

        public bool Cancel { get; set; }
    }

    /// <summary>Tells that a property has changed, with its old and new value.</summary>
    public class PropertyChangedArgs<T> : EventArgs
    {
        public PropertyChangedArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; private set; }

        public T NewValue { get; private set; }
    }
}
