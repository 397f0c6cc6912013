/*
 * Assigns a chosen EDID to a list of inputs and to each input's sub-inputs. An EDID file's bytes
 * are written into the input, while an EDID table node sets the input's slot selection to that
 * node's slot. Each EDID-supported target is validated first. Targets that fail keep their old
 * value and only raise the recorded mismatch. After the whole list is processed,
 * ShowMismatchMessage reports the worst mismatch once. Calls with no EDID, an empty file
 * placeholder, no inputs or an unmet connected condition do nothing. Unreadable files and other
 * EDID kinds throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.Optional_Features.Contracts;
using RENRILIA.EDIDManager.II.Validation;
using RENRILIA.EDIDManager.II.VMs.EDID_File;
using RENRILIA.EDIDManager.II.VMs.IO;
using RENRILIA.Infrastructure.Conditions;
using RENRILIA.Infrastructure.Helpers;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using Lanterex.CDA.Parameter;
using Lanterex.Windows.Controls.MessageBox;
using Lanterex.Windows.Resources.Properties;

namespace RENRILIA.EDIDManager.II.Optional_Features.VMs.Assignments
{
    /// <summary>
    /// Use this EDIDAssignment class for EDID's that have a 1 to 1 relationship with the amount of inputs to edid slots.
    /// </summary>
    public class EDIDAssignmentOneToOne : BaseEDIDAssignment, IEDIDAssignment
    {
        private IEDIDDataRepositoryVM _edidData;
        private IEDIDConverter _edidConverter;

        /// <summary>
        /// Initializes a new instance of the <see cref="EDIDAssignmentOneToOne"/> class.
        /// This EDIDAssigmentClass is for EDID exceptions where the inputs.count == custom EDID slots
        /// </summary>
        /// <param name="edidData">The edid data.</param>
        /// <param name="timingMismatchMsgAction"></param>
        /// <param name="videoMismatchMsgAction"></param>
        public EDIDAssignmentOneToOne(
            IEDIDDataRepositoryVM edidData,
            Action<IEDIDVM> timingMismatchMsgAction = null,
            Action<IEDIDVM> videoMismatchMsgAction = null,
            IEDIDConverter edidConverter = null) : base(timingMismatchMsgAction, videoMismatchMsgAction)
        {
            // Data is rejected only when all of these hold: a table exists, it has at least one
            // custom slot, there are fewer slots than non-null supported inputs, and some input's
            // parameter is not a BinaryEDIDParameterVM. For example, 4 slots and 6 supported
            // inputs pass if every parameter is binary and throw if one is not. A table with 0
            // custom slots always passes.
            if (edidData.EDIDTable != null)
            {
                if (edidData.EDIDTable.CustomEDIDSlots.Count() != 0)
                {
                    if (edidData.EDIDTable.CustomEDIDSlots.Count() < edidData.InputCollection.Count(input => input != null && input.EDIDContent.Flags.IsEDIDSupported))
                    {
                        if (!edidData.InputCollection.All(input => input.EDIDContent.EDIDParameter is BinaryEDIDParameterVM))
                        {
                            throw new InvalidOperationException(
                                "The number of custom slots should be equal or greater, to use this OneToOneAssignment class. OR Use BinaryEDIDParameterVM.");
                        }
                    }
                }
            }
            _edidData = edidData;
            _edidConverter = edidConverter;
        }

        /// <summary>
        /// Assigns the EDID to the inputs.
        /// </summary>
        /// <param name="toAssignEDID">The selected EDID.</param>
        /// <param name="inputs"></param>
        public void AssignEDIDToInputs(IEDIDVM toAssignEDID, IEnumerable<IEDIDInputVM> inputs)
        {
            // Cleared on each call because SetMismatchType only raises the value, so a previous
            // call's mismatch would otherwise be reported again.
            _mismatchType = Validation.MismatchTypes.None;
            // Materialized once so the emptiness check and the loops enumerate the same items.
            var inputList = inputs?.ToList();
            if (toAssignEDID == null ||
                _edidData.ConnectedCondition.ConditionMet == false ||
                inputList == null || inputList.Any() == false ||
                toAssignEDID is EmptyEDIDFileVM)
            {
                return;
            }
            if (toAssignEDID is IEDIDFileVM)
            {
                var edidFileVM = toAssignEDID as IEDIDFileVM;
                if ((toAssignEDID as IEDIDFileVM).IsUnreadable == false)
                {
                    foreach (var input in inputList)
                    {
                        ValidateAndAssignBytes(input, edidFileVM);
                        if (input.EDIDContent.SubInputs != null)
                        {
                            foreach (var subInput in input.EDIDContent.SubInputs)
                            {
                                ValidateAndAssignBytes(subInput, edidFileVM);
                            }
                        }
                    }
                    // Called after all targets, so one message covers the whole list. If no
                    // mismatch was recorded, nothing is shown.
                    ShowMismatchMessage(toAssignEDID);
                }
                else
                {
                    throw new Exception("The selected edid is invalid.");
                }
            }
            else if (toAssignEDID is IEDIDTableNodeVM)
            {
                var edidTableNodeVM = (IEDIDTableNodeVM)toAssignEDID;
                // The slot number is looked up once and applied to every target and sub-input.
                var slot = _edidData.EDIDTable.GetSlotForEDIDTableNodeVM(edidTableNodeVM);
                foreach (var input in inputList)
                {
                    ValidateAndAssignEdidTableNode(input, edidTableNodeVM, slot);
                    if (input.EDIDContent.SubInputs != null)
                    {
                        foreach (var subInput in input.EDIDContent.SubInputs)
                        {
                            ValidateAndAssignEdidTableNode(subInput, edidTableNodeVM, slot);
                        }
                    }
                }
                ShowMismatchMessage(edidTableNodeVM);
            }
            else
            {
                throw new Exception("no custom slots were found.");
            }
        }

        /// <summary>
        /// Inputs whose EDID is not supported are skipped without recording a mismatch. A failed
        /// validation leaves the input's data and IsSelected untouched. Success writes the
        /// converted or raw bytes and clears IsSelected.
        /// </summary>
        private void ValidateAndAssignBytes(IEDIDInputVM input, IEDIDFileVM selectedEdid)
        {
            if (input.EDIDContent.Flags.IsEDIDSupported)
            {
                EDIDValidationResult validationResult = input.EDIDContent.EDIDParameter.Validator.Validate(selectedEdid);
                if (validationResult.IsValid)
                {
                    var bytes = _edidConverter == null ? selectedEdid.EDIDBuffer : _edidConverter.Convert(selectedEdid);
                    input.EDIDContent.EDIDParameter.EDID.EDIDData.Value = bytes;
                    input.EDIDContent.Flags.IsSelected = false;
                }
                else
                {
                    SetMismatchType(validationResult.MismatchType);
                }
            }
        }

        private void ValidateAndAssignEdidTableNode(IEDIDInputVM input, IEDIDTableNodeVM selectedEdid, int slotNumber)
        {
            if (input.EDIDContent.Flags.IsEDIDSupported)
            {
                EDIDValidationResult validationResult = input.EDIDContent.EDIDParameter.Validator.Validate(selectedEdid);
                // The default output slot is accepted even when validation fails, but the slot
                // must still lie within the selection's Min to Max range. For example, with Min 1
                // and Max 8, slot 9 is rejected even for a valid EDID. In that case the mismatch
                // recorded is whatever type the validator returned.
                if ((validationResult.IsValid || _edidData.EDIDTable.DefaultOutputEDIDSlot.Key.Equals(slotNumber)) &&
                    input.EDIDContent.EDIDParameter.EDIDSelection.Min <= slotNumber &&
                    input.EDIDContent.EDIDParameter.EDIDSelection.Max >= slotNumber)
                {
                    input.EDIDContent.EDIDParameter.EDIDSelection.Value = slotNumber;
                    input.EDIDContent.Flags.IsSelected = false;
                }
                else
                {
                    SetMismatchType(validationResult.MismatchType);
                }
            }

        }

        /// <summary>
        /// Only the repository reference is cleared here; the base drops the message handlers.
        /// </summary>
        protected override void CleanUp()
        {
            _edidData = null;
            base.CleanUp();
        }
    }
}
