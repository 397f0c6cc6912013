using RENRILIA.EDIDManager.II.Classes;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.Enums;
using RENRILIA.EDIDManager.II.Helpers;
using RENRILIA.EDIDManager.II.Optional_Features.Contracts;
using RENRILIA.EDIDManager.II.Validation;
using RENRILIA.Infrastructure.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace RENRILIA.EDIDManager.II.Optional_Features.VMs.Assignments
{
    public class EDIDAssignmentOptimized : BaseEDIDAssignment, IEDIDAssignment
    {
        private IEDIDDataRepositoryVM _edidData;
        private IEDIDConverter _edidConverter;

        #region "Constructor"

        public EDIDAssignmentOptimized(IEDIDDataRepositoryVM edidData, Action<IEDIDVM> timingMismatchMsgAction = null, Action<IEDIDVM> videoMismatchMsgAction = null, IEDIDConverter edidConverter = null)
            : base(timingMismatchMsgAction, videoMismatchMsgAction)
        {
            _edidData = edidData;
            _edidConverter = edidConverter;
        }

        #endregion

        #region "Public Methods"

        public void AssignEDIDToInputs(IEDIDVM toAssignEDID, IEnumerable<IEDIDInputVM> inputs)
        {
            var isBufferSet = false;
            _mismatchType = MismatchTypes.None;
            IList<IEDIDInputVM> toAssignInputsList = (inputs != null) ? inputs.ToList() : null;

            if (toAssignEDID == null || toAssignInputsList == null || !_edidData.ConnectedCondition.ConditionMet || !toAssignInputsList.Any())
                return ;

            //ByFile Activity
            if (toAssignEDID is IEDIDFileVM)
            {
                var edidFile = (IEDIDFileVM)toAssignEDID;
                int slotIdx = -1;

                slotIdx = GetSharedSlot(toAssignEDID, toAssignInputsList);
                slotIdx = (slotIdx == -1) ? GetNewSlot(edidFile, toAssignInputsList) : slotIdx;

                if (slotIdx != -1 && !toAssignEDID.IsUnreadable)
                {
                    var tableNode = _edidData.EDIDTable.GetEDIDTableNodeVMForSlot(slotIdx);
                    foreach (var input in toAssignInputsList)
                    {
                        if (input.EDIDContent.Flags.IsEDIDSupported)
                        {
                            var validator = input.EDIDContent.EDIDParameter.Validator.Validate(edidFile);
                            if (validator.IsValid)
                            {
                                if (!isBufferSet)
                                {
                                    var edidBuffer = (_edidConverter == null) ? edidFile.EDIDBuffer : _edidConverter.Convert(edidFile);
                                    tableNode.EDIDData.Value = edidBuffer;
                                    isBufferSet = true;
                                }
                                input.EDIDContent.EDIDParameter.EDIDSelection.Value = slotIdx;
                                input.EDIDContent.Flags.IsSelected = false;
                            }
                            else
                            {
                                SetMismatchType(validator.MismatchType);
                            }
                        }
                    }

                    ShowMismatchMessage(toAssignEDID);
                }
                else
                {
                    var messageBoxSvc = GetService<IMessageBoxService>();
                    messageBoxSvc.Show(ResourceLocator.GetResourceString("MsgBox_EDIDAssignment_NoSlotsMsg"), ResourceLocator.GetResourceString("Fixed_EDIDMinder"), MessageBoxButton.OK, MessageBoxImage.Exclamation, new Lanterex.Windows.Controls.MessageBox.AdvancedMessageBoxSettings());
                }
            }

            //ByFactory and ByRepository Activity
            else if (toAssignEDID is IEDIDTableNodeVM)
            {
                var tableNode = (IEDIDTableNodeVM)toAssignEDID;
                int slotIdx = _edidData.EDIDTable.GetSlotForEDIDTableNodeVM(tableNode);

                foreach (var input in toAssignInputsList)
                {
                    if (input.EDIDContent.Flags.IsEDIDSupported)
                    {
                        var validator = input.EDIDContent.EDIDParameter.Validator.Validate(tableNode);
                        if (validator.IsValid || _edidData.EDIDTable.DefaultOutputEDIDSlot.Key.Equals(slotIdx))
                        {
                            input.EDIDContent.EDIDParameter.EDIDSelection.Value = slotIdx;
                            input.EDIDContent.Flags.IsSelected = false;
                        }
                        else
                        {
                            SetMismatchType(validator.MismatchType);
                        }
                    }
                }

                ShowMismatchMessage(tableNode);
            }

            else
            {
                LoggerInstance.WriteDebug(new Exception("The edid format of type " + toAssignEDID?.GetType() + "is not handled by AssignEDIDToInputs in EDIDAssignmentOptimized class."), 1);

                var messageBoxSvc = GetService<IMessageBoxService>();
                messageBoxSvc.Show(ResourceLocator.GetResourceString("MsgBox_EDIDAssignment_ErroMsg"), ResourceLocator.GetResourceString("Fixed_EDIDMinder"), MessageBoxButton.OK, MessageBoxImage.Exclamation, new Lanterex.Windows.Controls.MessageBox.AdvancedMessageBoxSettings());
            }
        }

        #endregion

        #region "Private Methods"

        private int GetSharedSlot(IEDIDVM toAssignEDID, IEnumerable<IEDIDInputVM> inputs)
        {
            foreach (var eachInput in _edidData.InputCollection)
            {
                IEDIDTableNodeVM eachInputEDIDFileSlotVM = eachInput.EDIDContent.EDIDParameter.EDID;
                bool isEDIDCustom = _edidData.EDIDTable.CustomEDIDSlots.ContainsValue(eachInputEDIDFileSlotVM);
                IEDIDFileVM eachInputEDIDFileVM = eachInput?.EDIDContent?.EDIDParameter?.EDID?.EDIDFile;

                if (eachInputEDIDFileVM != null)
                {
                    var isSameFile = eachInputEDIDFileVM.Equals(toAssignEDID);
                    if (isEDIDCustom && isSameFile)
                    {
                        return eachInput.EDIDContent.EDIDParameter.EDIDSelection.Value;
                    }
                }
            }

            return -1;
        }

        private int GetNewSlot(IEDIDVM toAssignEDID, IEnumerable<IEDIDInputVM> inputs)
        {
            IList<IEDIDInputVM> toAssignInputsList = (inputs != null) ? inputs.ToList() : null;

            foreach (int slotIdx in _edidData.EDIDTable.CustomEDIDSlots.Keys)
            {
                if (IsNewSlotAvailable(slotIdx, toAssignInputsList)) return slotIdx;
            }

            return -1;
        }

        private bool IsNewSlotAvailable(int slotIdx, IEnumerable<IEDIDInputVM> inputs)
        {
            IList<IEDIDInputVM> toAssignInputsList = (inputs != null) ? inputs.ToList() : null;

            if (toAssignInputsList == null)
                return false;

            foreach (var edidInput in _edidData.InputCollection)
            {
                var isInputFound = true;
                foreach (var toAssignInput in toAssignInputsList)
                {
                    if (toAssignInput == edidInput)
                    {
                        isInputFound = false;
                        break;
                    }
                }
                if (edidInput.EDIDContent.Flags.IsEDIDSupported && isInputFound)
                {
                    if (edidInput.EDIDContent.EDIDParameter.EDIDSelection.Value.Equals(slotIdx))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        #endregion

        protected override void CleanUp()
        {
            _edidData = null;
            base.CleanUp();
        }
    }
}
