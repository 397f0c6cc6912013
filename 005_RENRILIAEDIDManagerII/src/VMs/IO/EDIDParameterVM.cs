/*
 * EDID slot parameter that resolves the selected slot index to a node of the EDID table and
 * resolves it again whenever the selection changes.
 */
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Facade;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.Contracts.Validation;
using RENRILIA.EDIDManager.II.Validation;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;

namespace RENRILIA.EDIDManager.II.VMs.IO
{
    public class EDIDParameterVM : BaseEDIDParameterVM
    {
        public EDIDParameterVM(IEDIDTable EDIDTable, IntParameterVM edidSelection, IEDIDValidator validator)
            : base(EDIDTable, edidSelection, validator)
        {
            // These checks run after the base constructor, so _EDIDSelection and _edidTable are
            // already set; a selection whose Min and Max are both -1 is rejected, as is a table
            // with no slots.
            if (_EDIDSelection.Min == -1 && _EDIDSelection.Max == -1)
            {
                throw new System.ArgumentNullException("edidSelection argument cannot be null.");
            }
            if (_edidTable == null || _edidTable.AllEDIDSlots.Count <= 0)
            {
                throw new System.ArgumentNullException("EDIDTable argument cannot be null or empty.");
            }
        }

        public EDIDParameterVM(IEDIDTable EDIDTable, IntParameterVM edidSelection, IConnectorVM connector, List<IEDIDTiming> unsupportedTimings)
            : this(EDIDTable, edidSelection, (IEDIDValidator)null)
        {
            _Validator = Disposable(new EDIDValidator(this, connector, unsupportedTimings));
        }

        protected override void Init()
        {
            // The node is resolved before base.Init, so base initialisation already sees the
            // selected slot's EDID.
            EDID = _edidTable.GetEDIDTableNodeVMForSlot(EDIDSelection.Value);
            base.Init();
        }


        protected override void EDIDSelection_OnModelValueChanged(object sender, ModelValueChangedArgs<int> e)
        {
            EDID = _edidTable.GetEDIDTableNodeVMForSlot(EDIDSelection.Value);
            if (EDID is EDIDTableNodeVM node)
            {
                // Only nodes shown for an output are pointed back at this parameter; a null Owner
                // skips this step.
                if (((IEDIDContentVM)Owner)?.Owner is IEDIDOutputVM)
                {
                    node.Owner = this;
                }
            }
            base.EDIDSelection_OnModelValueChanged(sender, e);
        }
    }
}
