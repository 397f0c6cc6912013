/*
 * Drives the main inputs box over the repository's input collection, treating each input and its
 * sub-inputs as one two-level set. An "all selected" checkbox is derived from, and pushed to, both
 * levels. Menu states are refreshed on selection changes, EDID value changes and EDID property
 * changes, and drops and the two assign commands become IEDIDAssignment calls. The constructor
 * stores collaborators and runs Init then InitEvents, which wires existing inputs and their
 * sub-inputs. Repository and per-input sub-input collection events attach and detach handlers as
 * items come and go, and CleanUp removes them all, nulls references and disposes the menu when it
 * is disposable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lanterex.Windows.Controls.DragDrop;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.VMs.Flags;
using RENRILIA.EDIDManager.II.Drag_Drop;
using RENRILIA.EDIDManager.II.VMs.Menus;
using System.Linq;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.Control;
using System.Collections.Specialized;
using RENRILIA.Infrastructure.Toolkit;

namespace RENRILIA.EDIDManager.II.VMs
{
    public class InputsBoxVM : ViewModelBase, IEDIDInputsBoxVM
    {
        #region Properties

        /// <summary>
        /// Performs every assignment; it receives both drop requests and command requests.
        /// </summary>
        protected IEDIDAssignment _edidAssignment = null;
        /// <summary>
        /// Supplies the selected EDID, and the input sets for the assign and assign-all commands.
        /// </summary>
        protected IEDIDAssignmentInputs _edidAssignmentInputs = null;

        private bool _AreAllInputsSelected = false;

        /// <summary>
        /// While this is true, setting AreAllInputsSelected only updates the checkbox;
        /// UpdateAssignAllCheckBox raises it around its derived write.
        /// </summary>
        public bool IsViewModelSetting { get; set; }

        public bool AreAllInputsSelected
        {
            get { return this._AreAllInputsSelected; }
            set
            {
                if (this._AreAllInputsSelected == value)
                    return;

                this._AreAllInputsSelected = value;
                this.OnAreAllInputsSelected(value);
                base.RaisePropertyChanged(() => this.AreAllInputsSelected);
            }
        }

        /// <summary>
        /// Walks inputs and their sub-inputs, and at each level only supported, enabled items
        /// receive the new IsSelected value. Sub-inputs are visited whether or not their parent is
        /// eligible, so a disabled parent does not block its enabled children. The method returns
        /// at once when IsViewModelSetting marks the change as derived.
        /// </summary>
        protected virtual void OnAreAllInputsSelected(bool value)
        {
            if (this.IsViewModelSetting == true)
                return;

            foreach (var input in this.EDIDData.InputCollection.ToList())
            {
                if (input.EDIDContent.Flags.IsEDIDSupported == true && input.EDIDContent.Flags.IsEnabled == true)
                {
                    input.EDIDContent.Flags.IsSelected = value;
                }
                // Inputs with a null or empty sub-input list skip the inner loop.
                if (input.EDIDContent.SubInputs != null && input.EDIDContent.SubInputs.Any())
                {
                    foreach (var subInput in input.EDIDContent.SubInputs.ToList())
                    {
                        if (subInput.EDIDContent.Flags.IsEDIDSupported == true && subInput.EDIDContent.Flags.IsEnabled == true)
                        {
                            subInput.EDIDContent.Flags.IsSelected = value;
                        }
                    }
                }

            }
        }

        public CommandControl AssignCommand { get; set; }

        public CommandControl AssignAllCommand { get; set; }

        public InputDragDrop InputDragDrop { get; set; }

        /// <summary>
        /// Shared repository whose InputCollection is the data this box shows; it also raises the
        /// collection and selection events handled here.
        /// </summary>
        public IEDIDDataRepositoryVM EDIDData { get; set; }

        public IMenuItem Menu { get; set; }

        public InputsBoxViewFlags InputsBoxFlags { get; private set; }

        #endregion Properties

        #region Contructor, Initialisation

        /// <summary>
        /// Init creates the drag-drop handler that InitEvents subscribes to, so the order matters.
        /// edidData must be non-null, since Init and InitEvents use it directly.
        /// </summary>
        public InputsBoxVM(IEDIDDataRepositoryVM edidData, IEDIDAssignmentInputs edidAssignmentInputs, IEDIDAssignment edidAssignment, InputsBoxViewFlags inputsBoxFlags = null)
        {
            this.EDIDData = edidData;
            this._edidAssignmentInputs = edidAssignmentInputs;
            this._edidAssignment = edidAssignment;
            this.InputsBoxFlags = inputsBoxFlags ?? new InputsBoxViewFlags();
            
            this.Init();

            this.InitEvents();
        }

        private void Init()
        {
            this.Menu = new InputCopyPasteMenuVM(this.EDIDData, this._edidAssignment);

            this.InputDragDrop = new InputDragDrop();

            this.AssignCommand = new CommandControl();
            this.AssignCommand.CommandReceiver = new CommandReceiverDelegate(this.AssignHandler);
            this.AssignAllCommand = new CommandControl();
            this.AssignAllCommand.CommandReceiver = new CommandReceiverDelegate(this.AssignAllHandler);
        }

        private void InitEvents()
        {
            this.InputDragDrop.EDIDDropped += this.InputDragDrop_EDIDDropped;
            this.EDIDData.OnInputsCollectionChanged += this.EDIDData_OnInputsCollectionChanged;
            this.EDIDData.OnInputSelectionChanged += this.EDIDData_InputSelectionChanged;
            // Existing inputs, and one level of their sub-inputs, get selection and EDID-value
            // handlers. Each input also reports sub-input list changes, so sub-inputs added later
            // get wired. EDID PropertyChanged handlers are attached only by the collection-change
            // handlers below.
            foreach (IEDIDInputVM input in this.EDIDData.InputCollection.ToList())
            {
                if (input != null)
                {
                    input.EDIDContent.Flags.OnSelected += this.Inputs_Flags_OnSelected;
                    input.EDIDContent.EDIDParameter.OnEDIDValueChanged += this.EDIDParameter_OnEDIDValueChanged;
                    input.EDIDContent.OnSubInputsCollectionChanged += this.EDIDContent_OnSubInputsCollectionChanged;
                    if (input?.EDIDContent?.SubInputs != null && input.EDIDContent.SubInputs.Any())
                    {
                        foreach (IEDIDInputVM item in input.EDIDContent.SubInputs.ToList())
                        {
                            if (item != null)
                            {
                                item.EDIDContent.Flags.OnSelected += this.Inputs_Flags_OnSelected;
                                item.EDIDContent.EDIDParameter.OnEDIDValueChanged += this.EDIDParameter_OnEDIDValueChanged;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Because the parameter is typed EventArgs, the method converts to the EDID's
        /// PropertyChanged delegate. Any property change refreshes the menu.
        /// </summary>
        private void EDID_isInLibraryUpdated(object sender, EventArgs e)
        {
            (this.Menu as InputCopyPasteMenuVM)?.ChangeMenuItemsState();
        }

        /// <summary>
        /// Keeps sub-input handlers in step with a parent's sub-input list. Removed sub-inputs lose
        /// the selection, EDID-value and EDID property handlers, and added ones gain the same
        /// three. Items that are not IEDIDInputVM are ignored.
        /// </summary>
        private void EDIDContent_OnSubInputsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IList oldItems = e.OldItems;
            if (oldItems != null)
            {
                foreach (object item in oldItems)
                {
                    IEDIDInputVM tabItem = item as IEDIDInputVM;
                    if (tabItem != null)
                    {
                        tabItem.EDIDContent.Flags.OnSelected -= this.Inputs_Flags_OnSelected;
                        tabItem.EDIDContent.EDIDParameter.OnEDIDValueChanged -= this.EDIDParameter_OnEDIDValueChanged;
                        tabItem.EDIDContent.EDIDParameter.EDID.PropertyChanged -= this.EDID_isInLibraryUpdated;
                    }
                }
            }
            IList newItems = e.NewItems;
            if (newItems != null)
            {
                foreach (object item in newItems)
                {
                    IEDIDInputVM tabItem = item as IEDIDInputVM;
                    if (tabItem != null)
                    {
                        tabItem.EDIDContent.Flags.OnSelected += this.Inputs_Flags_OnSelected;
                        tabItem.EDIDContent.EDIDParameter.OnEDIDValueChanged += this.EDIDParameter_OnEDIDValueChanged;
                        tabItem.EDIDContent.EDIDParameter.EDID.PropertyChanged += this.EDID_isInLibraryUpdated;
                    }
                }
            }
        }
        
        /// <summary>
        /// Mirrors the sub-input handler for top-level inputs. The EDID-value handler is detached
        /// or attached only when EDIDParameter.EDIDSelection is non-null, and the sub-input and
        /// EDID property handlers only when EDIDContent is non-null.
        /// </summary>
        private void EDIDData_OnInputsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IList oldItems = e.OldItems;
            if (oldItems != null)
            {
                foreach (object item in oldItems)
                {
                    IEDIDInputVM tabItem = item as IEDIDInputVM;
                    if (tabItem != null)
                    {
                        if (tabItem?.EDIDContent?.Flags != null)
                        {
                            tabItem.EDIDContent.Flags.OnSelected -= this.Inputs_Flags_OnSelected;
                        }
                        if (tabItem?.EDIDContent?.EDIDParameter?.EDIDSelection != null)
                        {
                            tabItem.EDIDContent.EDIDParameter.OnEDIDValueChanged -= this.EDIDParameter_OnEDIDValueChanged;
                        }
                        if (tabItem?.EDIDContent != null)
                        {
                            tabItem.EDIDContent.OnSubInputsCollectionChanged -= this.EDIDContent_OnSubInputsCollectionChanged;
                            tabItem.EDIDContent.EDIDParameter.EDID.PropertyChanged -= this.EDID_isInLibraryUpdated;
                        }
                    }
                }
            }
            IList newItems = e.NewItems;
            if (newItems != null)
            {
                foreach (object item in newItems)
                {
                    IEDIDInputVM tabItem = item as IEDIDInputVM;
                    if (tabItem != null)
                    {
                        if (tabItem?.EDIDContent?.Flags != null)
                        {
                            tabItem.EDIDContent.Flags.OnSelected += this.Inputs_Flags_OnSelected;
                        }
                        if (tabItem?.EDIDContent?.EDIDParameter?.EDIDSelection != null)
                        {
                            tabItem.EDIDContent.EDIDParameter.OnEDIDValueChanged += this.EDIDParameter_OnEDIDValueChanged;
                        }
                        if (tabItem?.EDIDContent != null)
                        {
                            tabItem.EDIDContent.OnSubInputsCollectionChanged += this.EDIDContent_OnSubInputsCollectionChanged;
                            tabItem.EDIDContent.EDIDParameter.EDID.PropertyChanged += this.EDID_isInLibraryUpdated;
                        }
                    }
                }
            }
        }

        private void EDIDData_InputSelectionChanged(object sender, EventArgs e)
        {
            (this.Menu as InputCopyPasteMenuVM)?.ChangeMenuItemsState();
        }

        private void EDIDParameter_OnEDIDValueChanged(object sender, EventArgs e)
        {
            (this.Menu as InputCopyPasteMenuVM)?.ChangeMenuItemsState();
        }

        /// <summary>
        /// Any input or sub-input selection change can flip the checkbox, so it is recomputed
        /// before the menu is refreshed.
        /// </summary>
        private void Inputs_Flags_OnSelected(object sender, EventArgs e)
        {
            this.UpdateAssignAllCheckBox();
            (this.Menu as InputCopyPasteMenuVM)?.ChangeMenuItemsState();
        }

        /// <summary>
        /// True when every input is selected or ineligible and, for inputs with a non-null
        /// sub-input list, every sub-input is too. Example: input A is selected with sub-inputs A1
        /// selected and A2 disabled, and input B is unsupported with no sub-inputs; this gives
        /// true. Making A2 enabled and unselected gives false, even though A itself is selected.
        /// Empty lists at either level count as satisfied.
        /// </summary>
        protected virtual void UpdateAssignAllCheckBox()
        {
            // Blocks OnAreAllInputsSelected, so the computed value reaches only the bound checkbox
            // and not the inputs.
            this.IsViewModelSetting = true;
            this.AreAllInputsSelected = this.EDIDData.InputCollection.ToList().All(input => (!input.EDIDContent.Flags.IsEDIDSupported || !input.EDIDContent.Flags.IsEnabled || input.EDIDContent.Flags.IsSelected) && (input.EDIDContent.SubInputs == null || ((input.EDIDContent.SubInputs != null && input.EDIDContent.SubInputs.All(subInput => (!subInput.EDIDContent.Flags.IsEDIDSupported || !subInput.EDIDContent.Flags.IsEnabled || subInput.EDIDContent.Flags.IsSelected))) )));
            this.IsViewModelSetting = false;
        }

        private void InputDragDrop_EDIDDropped(object sender, EventArgs e)
        {
            this.DragAssignmentHandler(sender, e);
        }

        private void DragAssignmentHandler(object Info, EventArgs e)
        {
            // The drop handler passes DropInfo as the sender; anything else ends the call without
            // assigning.
            var dropInfo = Info as DropInfo;
            if (dropInfo == null)
                return;
            // A target that is not an input throws on this cast.
            var targetDevice = (IEDIDInputVM)dropInfo.TargetItem;
            IEDIDVM dataSource = null;
            // Dragging an output assigns that output's current EDID file, and dragging an EDID
            // item assigns it directly. Any other source yields null, which is still passed on.
            if (dropInfo.DragInfo.SourceItem is IEDIDOutputVM)
            {
                dataSource = ((IEDIDOutputVM)dropInfo?.DragInfo?.SourceItem)?.EDIDContent?.EDIDParameter?.EDID?.EDIDFile;
            }
            else
            {
                dataSource = dropInfo.DragInfo.SourceItem as IEDIDVM;
            }

            // Wraps the single drop target so it fits the sequence-based assignment call.
            this._edidAssignment.AssignEDIDToInputs(dataSource, GetAsIEnumerable(targetDevice));
        }

        private void AssignHandler(object parameter)
        {
            // Both command handlers take the EDID from GetSelectedEDID; this one uses
            // GetToAssignInputs for the targets.
            var edidInputs = this._edidAssignmentInputs.GetToAssignInputs();
            var edidToAssign = this._edidAssignmentInputs.GetSelectedEDID();
            this._edidAssignment.AssignEDIDToInputs(edidToAssign, edidInputs);
        }

        private void AssignAllHandler(object parameter)
        {
            // Targets the full set from GetToAssignAllInputs instead.
            var edidInputs = this._edidAssignmentInputs.GetToAssignAllInputs();
            var edidToAssign = this._edidAssignmentInputs.GetSelectedEDID();
            this._edidAssignment.AssignEDIDToInputs(edidToAssign, edidInputs);
        }

        private static IEnumerable<IEDIDInputVM> GetAsIEnumerable(IEDIDInputVM input)
        {
            yield return input;
        }

        #endregion Contructor, Initialisation

        protected override void CleanUp()
        {
            // Repository and drag-drop handlers are removed first, so these sources stop calling
            // into this instance before its references are nulled.
            this.EDIDData.OnInputSelectionChanged -= this.EDIDData_InputSelectionChanged;
            this.EDIDData.OnInputsCollectionChanged -= this.EDIDData_OnInputsCollectionChanged;
            this.InputDragDrop.EDIDDropped -= this.InputDragDrop_EDIDDropped;
            // Both levels are detached from a ToList snapshot, mirroring what InitEvents and the
            // collection-change handlers attached.
            if (this.EDIDData?.InputCollection != null)
            {
                foreach (IEDIDInputVM input in this.EDIDData.InputCollection.ToList())
                {
                    if (input.EDIDContent?.EDIDParameter != null)
                    {
                        input.EDIDContent.EDIDParameter.OnEDIDValueChanged -= this.EDIDParameter_OnEDIDValueChanged;
                    }
                    if (input.EDIDContent?.Flags != null)
                    {
                        input.EDIDContent.Flags.OnSelected -= this.Inputs_Flags_OnSelected;
                    }
                    if (input?.EDIDContent != null)
                    {
                        input.EDIDContent.OnSubInputsCollectionChanged -= this.EDIDContent_OnSubInputsCollectionChanged;
                    }
                    if (input.EDIDContent?.EDIDParameter != null)
                    {
                        input.EDIDContent.EDIDParameter.EDID.PropertyChanged -= this.EDID_isInLibraryUpdated;
                    }
                    if (input?.EDIDContent?.SubInputs != null)
                    {
                        foreach (IEDIDInputVM item in input.EDIDContent.SubInputs.ToList())
                        {
                            if (item?.EDIDContent != null)
                            {
                                item.EDIDContent.Flags.OnSelected -= this.Inputs_Flags_OnSelected;
                                item.EDIDContent.EDIDParameter.OnEDIDValueChanged -= this.EDIDParameter_OnEDIDValueChanged;
                                item.EDIDContent.EDIDParameter.EDID.PropertyChanged -= this.EDID_isInLibraryUpdated;
                            }
                        }
                    }
                }
            }

            // base.CleanUp runs after all handlers are detached and before the fields are cleared.
            base.CleanUp();

            this._edidAssignment = null;
            this._edidAssignmentInputs = null;
            this.EDIDData = null;
            this.InputDragDrop = null;
            this.AssignCommand = null;
            this.AssignAllCommand = null;
            (this.Menu as IDisposable)?.Dispose();
            this.Menu = null;
        }
    }
}
