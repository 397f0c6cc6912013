/*
 * Follows the same flow as the one-to-one assignment for EDID files. Each EDID-supported input and
 * sub-input is validated, valid ones receive the file's bytes, failures raise the recorded
 * mismatch, and one message reports the worst mismatch at the end. Any EDID that is not a file is
 * rejected with a localized error box instead of an exception, and no table-slot assignment takes
 * place. Unlike the one-to-one class, an EmptyEDIDFileVM is not filtered out up front.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.Optional_Features.Contracts;
using RENRILIA.EDIDManager.II.Validation;
using RENRILIA.EDIDManager.II.VMs.EDID_File;
using RENRILIA.EDIDManager.II.VMs.IO;
using RENRILIA.Infrastructure.Helpers;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using Lanterex.CDA.Parameter;
using Lanterex.Windows.Controls.MessageBox;
using Lanterex.Windows.Resources.Properties;

namespace RENRILIA.EDIDManager.II.Optional_Features.VMs.Assignments
{
    /// <summary>
    /// Use this assignment class for EDID's that have fewer number of custom EDID slots.
    /// </summary>
    public class EDIDAssignmentOneToOneToCustomSlots : BaseEDIDAssignment, IEDIDAssignment
    {
        private IEDIDDataRepositoryVM _edidData;
        private IEDIDConverter _edidConverter;

        /// <summary>
        /// Initializes a new instance of the <see cref="EDIDAssignmentOneToOneToCustomSlots"/> class.
        /// This EDIDAssigmentClass is for EDID exceptions where the inputs.count > custom EDID slots
        /// </summary>
        /// <param name="edidData">The edid data.</param>        
        /// <param name="timingMismatchMsgAction"></param>
        /// <param name="videoMismatchMsgAction"></param>
        public EDIDAssignmentOneToOneToCustomSlots(
            IEDIDDataRepositoryVM edidData,
            Action<IEDIDVM> timingMismatchMsgAction = null,
            Action<IEDIDVM> videoMismatchMsgAction = null,
            IEDIDConverter edidConverter = null) : base(timingMismatchMsgAction, videoMismatchMsgAction)
        {
            // Same constructor guard as the one-to-one class. It throws only when the table has
            // custom slots, there are fewer slots than non-null supported inputs, and some EDID
            // parameter is not binary. For example, 2 slots and 3 supported inputs pass if all
            // parameters are binary.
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
            // Reset on each call because SetMismatchType never lowers the value.
            _mismatchType = MismatchTypes.None;
            var inputList = inputs?.ToList();
            // Returns silently when there is nothing to assign or the connected condition is not
            // met.
            if (toAssignEDID == null ||
                _edidData.ConnectedCondition.ConditionMet == false ||
                inputList == null || inputList.Any() == false)
            {
                return;
            }
            if (toAssignEDID is IEDIDFileVM)
            {
                var edidFileVM = toAssignEDID as IEDIDFileVM;
                // An unreadable file throws before any input is touched, so nothing is partially
                // assigned.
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
                    ShowMismatchMessage(toAssignEDID);
                }
                else
                {
                    throw new Exception("The selected edid is invalid.");
                }
            }
            else
            {
                // Shown on the calling thread, with no input changed and no mismatch recorded.
                var messageBoxService = ServiceContainer.Instance.GetService<IMessageBoxService>();
                var settings = new AdvancedMessageBoxSettings(System.Windows.Visibility.Collapsed, "")
                {
                    Icon = MessageBoxImageEx.Error
                };
                messageBoxService.Show(
                        ResourceManagerService.Instance.GetResourceString("MsgBox_EDIDAssignment_ErroMsg"),
                        ResourceManagerService.Instance.GetResourceString("Fixed_EDIDMinder"),
                        MessageBoxButton.OK, MessageBoxImage.Exclamation, settings);
            }
        }

        /// <summary>
        /// Unsupported inputs are skipped silently. Valid ones get the converted or raw bytes and
        /// have IsSelected cleared. Invalid ones keep their data and raise the recorded mismatch.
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

        /// <summary>
        /// Accepts the slot when validation passes or when it is the default output slot, with no
        /// check against the selection's Min and Max.
        /// </summary>
        private void ValidateAndAssignEdidTableNode(IEDIDInputVM input, IEDIDTableNodeVM selectedEdid, int slotNumber)
        {
            if (input.EDIDContent.Flags.IsEDIDSupported)
            {
                EDIDValidationResult validationResult = input.EDIDContent.EDIDParameter.Validator.Validate(selectedEdid);
                if (validationResult.IsValid || _edidData.EDIDTable.DefaultOutputEDIDSlot.Key.Equals(slotNumber))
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
        /// Clears the repository before the base drops the message handlers.
        /// </summary>
        protected override void CleanUp()
        {
            _edidData = null;
            base.CleanUp();
        }
    }
}
