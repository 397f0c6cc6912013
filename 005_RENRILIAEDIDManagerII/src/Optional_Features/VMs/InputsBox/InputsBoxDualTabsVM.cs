/*
 * Inputs box with two tabs. The base class runs the first tab with its own assignment inputs,
 * assignment and flags. The second tab is a separate InputsBoxTabVM built from its own input
 * collection, its own assignment objects and the same EDID data.
 */
using System.Collections.ObjectModel;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.Optional_Features.Contracts;
using RENRILIA.EDIDManager.II.VMs;
using RENRILIA.EDIDManager.II.VMs.Flags;

namespace RENRILIA.EDIDManager.II.Optional_Features.VMs.InputsBox
{
    public class InputsBoxDualTabsVM : InputsBoxVM, IEDIDInputsBoxDualVM
    {
        public IEDIDInputsBoxTabVM Tab2EDIDInputBox { get; set; }

        public InputsBoxDualTabsVM(IEDIDDataRepositoryVM edidData,
            IEDIDAssignmentInputs tab1EDIDAssignmentInputs, IEDIDAssignmentInputs tab2EDIDAssignmentInputs,
            IEDIDAssignment tab1EDIDAssignment, IEDIDAssignment tab2EDIDAssignment,
            ObservableCollection<IEDIDInputVM> tab2Collection, InputsBoxViewFlags tab1Flags = null,
            InputsBoxViewFlags tab2Flags = null)
            : base(edidData, tab1EDIDAssignmentInputs, tab1EDIDAssignment, tab1Flags)
        {
            // A missing tab 2 flags object is replaced with default InputsBoxViewFlags.
            tab2Flags = tab2Flags ?? new InputsBoxViewFlags();
            Tab2EDIDInputBox = new InputsBoxTabVM(tab2Collection, edidData, tab2EDIDAssignmentInputs, tab2EDIDAssignment,
                tab2Flags);
        }

        /// <summary>
        /// Tab 2 is disposed and released after base cleanup. The null check covers the public
        /// property having been set to null.
        /// </summary>
        protected override void CleanUp()
        {
            base.CleanUp();
            Tab2EDIDInputBox?.Dispose();
            Tab2EDIDInputBox = null;
        }
    }
}
