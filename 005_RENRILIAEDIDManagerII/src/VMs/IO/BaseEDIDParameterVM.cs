/*
 * Holds one EDID table node and an integer slot selection for a view, and reports whether both
 * match the device model. The EDID property setter moves the two data handlers from the old node
 * to the new one, then raises PropertyChanged and OnEDIDValueChanged. Selection and data each keep
 * a synchronized flag: a value-change request clears it and a model-value change sets it, and
 * IsSynchronized is true only when both flags are set. The constructor stores its arguments before
 * calling the virtual Init and InitializeEvents, so overrides run before any derived constructor
 * body; CleanUp detaches the handlers and drops the references.
 */
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.Contracts.Validation;
using RENRILIA.EDIDManager.II.Validation;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using Lanterex.CDA.Parameter;
using RENRILIA.Infrastructure.Control;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using RENRILIA.Infrastructure.CDA;

namespace RENRILIA.EDIDManager.II.VMs.IO
{
    public abstract class BaseEDIDParameterVM : ViewModelBase, IEDIDParameterVM
    {
        #region Events
        public event EventHandler OnEDIDValueChanged;
        #endregion
        #region Private fields
        /// <summary>
        /// Set by selection model changes and cleared by selection change requests; protected so a
        /// subclass with no selection can start it as true.
        /// </summary>
        protected bool _isEDIDSelectionSynchronized;
        private bool _isEDIDDataSynchronized;
        protected IEDIDTable _edidTable;
        protected IEDIDTableNodeVM _EDID;
        private bool _IsSynchronized;
        #endregion

        #region Public propeties
        public object Owner { get; set; }
        public IEDIDTableNodeVM EDID
        {
            get { return _EDID; }
            protected set
            {
                // Runs before the field is overwritten so the handlers can still be removed from
                // the old node.
                InitEDID(_EDID, value);
                _EDID = value;
                RaisePropertyChanged(() => EDID);
                RaiseOnEDIDValueChangedEvent();
            } 
        }
        public bool IsSynchronized { get { return _IsSynchronized; } protected set { _IsSynchronized = value; RaisePropertyChanged(() => IsSynchronized); } }

        /// <summary>
        /// Either argument may be null: a null old node is skipped, as on first assignment, and a
        /// null new node leaves nothing attached.
        /// </summary>
        private void InitEDID(IEDIDTableNodeVM oldValue, IEDIDTableNodeVM newValue)
        {
            if (oldValue != null)
            {
                oldValue.EDIDData.OnModelValueChanged -= EDIDData_OnModelValueChanged;
                oldValue.EDIDData.OnValueChangeRequest -= EDIDData_OnValueChangeRequest;
            }
            if (newValue != null)
            {
                newValue.EDIDData.OnModelValueChanged += EDIDData_OnModelValueChanged;
                newValue.EDIDData.OnValueChangeRequest += EDIDData_OnValueChangeRequest;
            }
        }
        protected IntParameterVM _EDIDSelection;
        public IntParameterVM EDIDSelection
        {
            get { return _EDIDSelection; }
            protected set
            {
                if (_EDIDSelection != value)
                {
                    _EDIDSelection = value;
                    RaisePropertyChanged(() => EDIDSelection);
                }
            }
        }
        protected IMenuItem _EDIDMenu;
        public IMenuItem EDIDMenu
        {
            get { return _EDIDMenu; }
            private set
            {
                if (_EDIDMenu != value)
                {
                    _EDIDMenu = value;
                    RaisePropertyChanged(() => EDIDMenu);
                }
            }
        }
        protected IEDIDValidator _Validator;
        public IEDIDValidator Validator
        {
            get { return _Validator; }
            set
            {
                _Validator = value;
                RaisePropertyChanged(() => Validator);
            }
        }
        #endregion

        #region Constructor
        protected BaseEDIDParameterVM(IEDIDTable EDIDTable, IntParameterVM edidSelection, IEDIDValidator validator)
        {
            if (edidSelection == null)
            {
                // With no selection given, an IntParameterVM built from -1 arguments is used, so
                // EDIDSelection is not null when InitializeEvents subscribes to it.
                edidSelection = Disposable((new IntParameterVM(Disposable(new IntParameter(-1, -1, -1, false)), null)));
            }
            _EDIDSelection = edidSelection;
            _edidTable = EDIDTable;
            _Validator = validator;
            // Init and InitializeEvents are virtual and run here, after the fields are set but
            // before any derived constructor body.
            Init();
            InitializeEvents();
        }
        /// <summary>
        /// Chains with a null validator, so Init first builds a default validator; the body then
        /// replaces it with one bound to the given connector and unsupported timings.
        /// </summary>
        protected BaseEDIDParameterVM(object owner, IEDIDTable EDIDTable, IntParameterVM edidSelection, IConnectorVM connector, List<IEDIDTiming> unsupportedTimings)
      : this(EDIDTable, edidSelection, null as IEDIDValidator)
        {
            Owner = owner;
            _Validator = Disposable(new EDIDValidator(this, connector, unsupportedTimings));
        }
        #endregion

        #region Public Methods
        protected virtual void Init()
        {
            InitValidation();
            EDIDMenu = null;
        }

        protected virtual void InitializeEvents()
        {
            EDIDSelection.OnModelValueChanged += EDIDSelection_OnModelValueChanged;
            EDIDSelection.OnValueChangeRequest += EDIDSelection_OnValueChangeRequest;
        }

        /// <summary>
        /// Only fills a missing validator, with a new ConnectorVM and an empty timing list, so a
        /// validator passed to the constructor is kept.
        /// </summary>
        private void InitValidation()
        {
            if (_Validator == null)
            {
                _Validator = Disposable(new EDIDValidator(this, Disposable(new ConnectorVM()), new List<IEDIDTiming>()));
            }
        }

        protected void RaiseOnEDIDValueChangedEvent()
        {
            OnEDIDValueChanged?.Invoke(this, new EventArgs());
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Example: after a selection change request the selection flag is false, so IsSynchronized
        /// is false even if the data flag is true, until the model confirms the new value.
        /// </summary>
        private void SetSynchronized()
        {
            IsSynchronized = (_isEDIDDataSynchronized && _isEDIDSelectionSynchronized);
        }

        #region EventHandlers

        private void EDIDData_OnValueChangeRequest(object sender, ValueChangeRequestArgs<byte[]> e)
        {
            _isEDIDDataSynchronized = false;
            SetSynchronized();
        }

        /// <summary>
        /// Raises OnEDIDValueChanged before setting the flag, so listeners run while IsSynchronized
        /// still shows the pending state.
        /// </summary>
        protected virtual void EDIDData_OnModelValueChanged(object sender, ModelValueChangedArgs<byte[]> e)
        {
            RaiseOnEDIDValueChangedEvent();
            _isEDIDDataSynchronized = true;
            SetSynchronized();
        }

        private void EDIDSelection_OnValueChangeRequest(object sender, ValueChangeRequestArgs<int> e)
        {
            _isEDIDSelectionSynchronized = false;
            SetSynchronized();
        }

        protected virtual void EDIDSelection_OnModelValueChanged(object sender, ModelValueChangedArgs<int> e)
        {
            _isEDIDSelectionSynchronized = true;
            SetSynchronized();
        }
        #endregion
        #endregion

        #region Protected Methods
        /// <summary>
        /// Handlers are removed from the current node and selection before base cleanup; the
        /// references are then cleared, and the menu is disposed if present.
        /// </summary>
        protected override void CleanUp()
        {
            _EDID.EDIDData.OnValueChangeRequest -= EDIDData_OnValueChangeRequest;
            EDIDSelection.OnValueChangeRequest -= EDIDSelection_OnValueChangeRequest;
            _EDID.EDIDData.OnModelValueChanged -= EDIDData_OnModelValueChanged;
            EDIDSelection.OnModelValueChanged -= EDIDSelection_OnModelValueChanged;
            base.CleanUp();
            Owner = null;
            _edidTable = null;
            EDIDSelection = null;
            ((IDisposable)EDIDMenu)?.Dispose();
            EDIDMenu = null;
            _Validator = null;
        }
        #endregion
    }
}
