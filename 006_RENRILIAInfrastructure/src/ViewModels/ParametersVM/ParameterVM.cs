/*
 * A set of Value runs in this order: the current model value is read and kept as the saved
 * baseline when none exists yet; OnValueChangeRequest lets handlers replace the new value or
 * cancel; SetModelValue then takes the result. The base stores the value in a field and raises the
 * change notice only on a real change, while subclasses override GetModelValue and SetModelValue
 * to keep it elsewhere. RaiseModelValueChanged sends the typed event first and then
 * PropertyChanged for Value, FormattedValue, IsDirty and IsSavable. Dirty tracking compares Value
 * with the baseline using the default equality of T.
 */
using System;
using System.Collections.Generic;
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.Infrastructure.ViewModels.ParametersVM
{
    /// <summary>Tells that the model's value changed.</summary>
    public class ModelValueChangedArgs<T> : EventArgs
    {
        public ModelValueChangedArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; private set; }

        public T NewValue { get; private set; }
    }

    /// <summary>Asks to change the value: a handler may change NewValue or cancel the change.</summary>
    public class ValueChangeRequestArgs<T> : EventArgs
    {
        public ValueChangeRequestArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; private set; }

        /// <summary>
        /// Settable: handlers run in order and each sees the value left by the one before it.
        /// </summary>
        public T NewValue { get; set; }

        /// <summary>
        /// All handlers still run; the set is dropped only if Cancel is true after the last one, so
        /// a later handler can undo an earlier cancel.
        /// </summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// A value for the view: a change is asked for (OnValueChangeRequest), taken by the model and told
    /// (OnModelValueChanged). Where it is dirtyable it is dirty while the value differs from the saved one;
    /// it is savable while its validation passes.
    /// </summary>
    public class ParameterVM<T> : ViewModelBase, IDirtyable
    {
        /// <summary>
        /// Used only by the base GetModelValue and SetModelValue; subclasses that override both
        /// leave it unused.
        /// </summary>
        private T _value;
        private T _savedValue;
        /// <summary>
        /// Needed because default(T) can itself be a valid saved value.
        /// </summary>
        private bool _hasSavedValue;
        private ParameterValidation _validation;
        private ICustomFormatter _valueFormatter;

        public ParameterVM(T value, object owner = null)
        {
            _value = value;
            Owner = owner;
        }

        /// <summary>
        /// Leaves the value at default(T), for subclasses that keep their value elsewhere.
        /// </summary>
        protected ParameterVM(object owner)
        {
            Owner = owner;
        }

        public event EventHandler<ValueChangeRequestArgs<T>> OnValueChangeRequest;

        public event EventHandler<ModelValueChangedArgs<T>> OnModelValueChanged;

        public object Owner { get; private set; }

        public string ID { get; set; }

        public T Value
        {
            get { return GetModelValue(); }
            set
            {
                var oldValue = GetModelValue();
                // The baseline is fixed even when the request is then cancelled. Example: value 4,
                // never saved; setting 6 keeps 4 as the baseline, so the parameter is dirty (if
                // dirtyable); setting 4 again makes it clean.
                KeepSavedValue(oldValue);
                var request = new ValueChangeRequestArgs<T>(oldValue, value);
                OnValueChangeRequest?.Invoke(this, request);
                if (request.Cancel) { return; }
                // Uses the request's NewValue so that a handler's replacement is the value
                // applied.
                SetModelValue(request.NewValue);
            }
        }

        /// <summary>The value as the formatter writes it.</summary>
        public string FormattedValue => _valueFormatter == null ? Convert.ToString(Value) : _valueFormatter.Format(null, Value, null);

        public ICustomFormatter ValueFormatter
        {
            get { return _valueFormatter; }
            set
            {
                _valueFormatter = value;
                // Raised on every set, without an equality check.
                RaisePropertyChanged(nameof(FormattedValue));
            }
        }

        public bool IsDirtyable { get; set; }

        /// <summary>
        /// False until a set or a Save has fixed a baseline, and always false unless IsDirtyable is
        /// set.
        /// </summary>
        public bool IsDirty => IsDirtyable && _hasSavedValue && !EqualityComparer<T>.Default.Equals(Value, _savedValue);

        /// <summary>
        /// True when no validation was ever created; only an explicit false result fails.
        /// </summary>
        public bool IsSavable => _validation == null || _validation.Validate() != false;

        /// <summary>
        /// Made on first use; it reads Value at the moment it validates, not when it is made.
        /// </summary>
        public ParameterValidation Validation => _validation ?? (_validation = new ParameterValidation(() => Value));

        public virtual void Save()
        {
            // The current value becomes the baseline; IsSavable is not raised.
            _savedValue = Value;
            _hasSavedValue = true;
            RaisePropertyChanged(nameof(IsDirty));
        }

        protected virtual T GetModelValue()
        {
            return _value;
        }

        /// <summary>Stores the value; a parameter over a device model lets the model tell the change.</summary>
        protected virtual void SetModelValue(T value)
        {
            var oldValue = _value;
            // An equal value makes no change and no notice; reference types without their own
            // Equals compare by reference.
            if (EqualityComparer<T>.Default.Equals(oldValue, value)) { return; }
            _value = value;
            RaiseModelValueChanged(oldValue, value);
        }

        protected void RaiseModelValueChanged(T oldValue, T newValue)
        {
            if (IsDisposing || IsDisposed) { return; }
            // The typed event goes first, then the PropertyChanged notices.
            OnModelValueChanged?.Invoke(this, new ModelValueChangedArgs<T>(oldValue, newValue));
            RaisePropertyChanged(nameof(Value));
            RaisePropertyChanged(nameof(FormattedValue));
            RaisePropertyChanged(nameof(IsDirty));
            RaisePropertyChanged(nameof(IsSavable));
        }

        public override string ToString()
        {
            return FormattedValue;
        }

        private void KeepSavedValue(T value)
        {
            // The first baseline stays; later sets do not move it, only Save does.
            if (_hasSavedValue) { return; }
            _savedValue = value;
            _hasSavedValue = true;
        }

        protected override void CleanUp()
        {
            // Clears the handlers so that this object no longer holds its subscribers.
            OnValueChangeRequest = null;
            OnModelValueChanged = null;
            base.CleanUp();
        }
    }

    /// <summary>
    /// A parameter over a value that lives elsewhere: read through the getter, written through the setter.
    /// </summary>
    public class ParameterWrapperVM<T> : ParameterVM<T>
    {
        private readonly Action<T> _setValue;
        private readonly Func<T> _getValue;

        public ParameterWrapperVM(Action<T> setValueAction, Func<T> getValue, ICustomFormatter formatter = null)
            : base((object)null)
        {
            _setValue = setValueAction;
            _getValue = getValue;
            ValueFormatter = formatter;
        }

        protected override T GetModelValue()
        {
            return _getValue();
        }

        protected override void SetModelValue(T value)
        {
            // There is no equality check, unlike the base: the notice carries whatever the getter
            // returns after the set, e.g. a setter that clamps 120 to 100 gives (old, 100).
            var oldValue = _getValue();
            _setValue(value);
            RaiseModelValueChanged(oldValue, _getValue());
        }
    }
}
