/*
 * Wraps a single, fixed EDID table node with no slot selection. Because no selection is tracked,
 * the selection flag starts as true, so IsSynchronized follows only the data change requests and
 * model changes.
 */
using System;
using System.Collections.Generic;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.Contracts.Validation;
using RENRILIA.EDIDManager.II.Validation;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;

namespace RENRILIA.EDIDManager.II.VMs.IO
{
    public class BinaryEDIDParameterVM : BaseEDIDParameterVM
    {
        #region Construction / Destruction

        /// <summary>
        /// Passes a null table and selection to the base, which then builds its own selection from
        /// -1 arguments; Init is overridden empty, so the base creates no validator, and the
        /// validator is set here from the given one or a new EDIDValidator.
        /// </summary>
        public BinaryEDIDParameterVM(IEDIDTableNodeVM edidTableNodeVM, IConnectorVM connector = null, IEDIDValidator validator = null)
            : base(null as IEDIDTable, null as IntParameterVM, validator)
        {
            if (edidTableNodeVM == null)
            {
                throw new ArgumentNullException("edidTableNodeVM parameter cannot be null.");
            }

            _EDID = edidTableNodeVM;
            _Validator = validator ?? Disposable(new EDIDValidator(this, connector ?? Disposable(new ConnectorVM()), new List<IEDIDTiming>()));
            _isEDIDSelectionSynchronized = true;
            InitializeLocalEvent();
        }

        /// <summary>
        /// Runs the other constructor first, then replaces its default validator with one using the
        /// given unsupported timings.
        /// </summary>
        public BinaryEDIDParameterVM(IEDIDTableNodeVM edidTableNodeVM, IConnectorVM connector, List<IEDIDTiming> unsupportedTimings)
            : this(edidTableNodeVM, connector, null as IEDIDValidator)
        {
            _Validator = Disposable(new EDIDValidator(this, connector ?? Disposable(new ConnectorVM()), unsupportedTimings));
        }
        #endregion Construction / Destruction

        #region BaseEDIDParameterVM Subclass Members

        protected override void Init()
        {
        }

        /// <summary>
        /// Only the model-change handler is attached, since the node is assigned to the field
        /// directly rather than through the EDID setter.
        /// </summary>
        private void InitializeLocalEvent()
        {
            _EDID.EDIDData.OnModelValueChanged += EDIDData_OnModelValueChanged;
        }

        protected override void EDIDSelection_OnModelValueChanged(object sender, ModelValueChangedArgs<int> e)
        {
        }

        protected override void CleanUp()
        {
            _EDID.EDIDData.OnModelValueChanged -= EDIDData_OnModelValueChanged;
            base.CleanUp();
            Owner = null;
            _Validator = null;
            _EDIDSelection = null;
            ((IDisposable)_EDIDMenu)?.Dispose();
            _EDIDMenu = null;
        }
        #endregion BaseEDIDParameterVM Subclass Members
    }
}
