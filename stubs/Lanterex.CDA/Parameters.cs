// Stand-in for the maker's Lanterex.CDA device data model: a device parameter holding its value in memory.
// A value set from the program is taken at once, as a connected device would confirm it (SyncValue).
using System;
using System.Collections.Generic;

namespace Lanterex.CDA.Parameter
{
    public class Parameter<T> : IDisposable
    {
        private T _value;

        public Parameter(T value = default(T))
        {
            _value = value;
            DefaultValue = value;
        }

        /// <summary>Raised when the model's value changed (set by the program or synced from the device).</summary>
        public event EventHandler OnModelValueChanged;

        /// <summary>Raised when the program asks the device to read the value again.</summary>
        public event EventHandler OnParameterRefreshRequest;

        public string ID { get; set; }
        public bool Cached { get; set; }
        public bool ReadOnly { get; set; }
        public T DefaultValue { get; set; }

        public T Value
        {
            get { return _value; }
            set { SyncValue(value); }
        }

        /// <summary>Takes the value the device reports.</summary>
        public void SyncValue(T value)
        {
            if (EqualityComparer<T>.Default.Equals(_value, value)) { return; }
            _value = value;
            OnModelValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseParameterRefreshRequest()
        {
            OnParameterRefreshRequest?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            OnModelValueChanged = null;
            OnParameterRefreshRequest = null;
        }
    }

    public class BooleanParameter : Parameter<bool>
    {
        public BooleanParameter(bool value = false) : base(value) { }
    }

    public class StringParameter : Parameter<string>
    {
        public StringParameter(string value = null) : base(value) { }
    }

    public class IntParameter : Parameter<int>
    {
        public IntParameter(int value, int min, int max, bool readOnly) : base(value)
        {
            Min = min;
            Max = max;
            ReadOnly = readOnly;
        }

        public int Min { get; set; }
        public int Max { get; set; }
    }

    public class BinaryParameter : Parameter<byte[]>
    {
        public BinaryParameter(byte[] value = null) : base(value) { }
    }
}
