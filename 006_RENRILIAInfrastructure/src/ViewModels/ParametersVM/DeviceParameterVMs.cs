/*
 * Binds a ParameterVM to a device model parameter: Value is read from and written to the model
 * directly. The view model's change notice does not come from the set. It comes from the model's
 * OnModelValueChanged, with the value kept from the previous notice as the old value. The
 * subclasses fix the value type; the integer one also passes on the model's bounds.
 */
using Lanterex.CDA.Parameter;

namespace RENRILIA.Infrastructure.ViewModels.ParametersVM
{
    /// <summary>
    /// A parameter over a device model parameter: a value set is written to the model, and the model's
    /// change (by this program or by the device) is told through OnModelValueChanged.
    /// </summary>
    public abstract class DeviceParameterVM<T> : ParameterVM<T>
    {
        /// <summary>
        /// The old value for the next notice, starting at the model's value at construction.
        /// </summary>
        private T _lastValue;

        protected DeviceParameterVM(Parameter<T> parameter, object owner)
            : base(owner)
        {
            DeviceParameter = parameter;
            // Taken before subscribing, so the first notice has an old value.
            _lastValue = parameter.Value;
            parameter.OnModelValueChanged += Parameter_OnModelValueChanged;
        }

        public Parameter<T> DeviceParameter { get; private set; }

        /// <summary>
        /// Passes straight through to the device parameter.
        /// </summary>
        public bool Cached
        {
            get { return DeviceParameter.Cached; }
            set { DeviceParameter.Cached = value; }
        }

        public bool ReadOnly => DeviceParameter.ReadOnly;

        protected override T GetModelValue()
        {
            return DeviceParameter.Value;
        }

        protected override void SetModelValue(T value)
        {
            // No equality check and no notice here; the notice comes only when the model raises
            // OnModelValueChanged.
            DeviceParameter.Value = value;
        }

        private void Parameter_OnModelValueChanged(object sender, System.EventArgs e)
        {
            // Example: last value 3, model now 5, gives a notice of (3, 5) and the last value
            // becomes 5. A notice raised without a change carries two equal values.
            var oldValue = _lastValue;
            _lastValue = DeviceParameter.Value;
            RaiseModelValueChanged(oldValue, _lastValue);
        }

        protected override void CleanUp()
        {
            // Detaches from the model, so the model's event no longer reaches this view model.
            DeviceParameter.OnModelValueChanged -= Parameter_OnModelValueChanged;
            base.CleanUp();
        }
    }

    public class BooleanParameterVM : DeviceParameterVM<bool>
    {
        public BooleanParameterVM(BooleanParameter parameter, object owner = null)
            : base(parameter, owner)
        {
        }
    }

    public class StringParameterVM : DeviceParameterVM<string>
    {
        public StringParameterVM(StringParameter parameter, object owner = null)
            : base(parameter, owner)
        {
        }
    }

    public class IntParameterVM : DeviceParameterVM<int>
    {
        public IntParameterVM(IntParameter parameter, object owner = null)
            : base(parameter, owner)
        {
        }

        /// <summary>
        /// The cast holds because the only constructor takes an IntParameter.
        /// </summary>
        public int Min => ((IntParameter)DeviceParameter).Min;

        public int Max => ((IntParameter)DeviceParameter).Max;
    }

    public class BinaryParameterVM : DeviceParameterVM<byte[]>
    {
        public BinaryParameterVM(BinaryParameter parameter, object owner = null)
            : base(parameter, owner)
        {
        }
    }
}
