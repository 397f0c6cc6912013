/*
 * Drives one tab of input rows. It keeps an "all selected" checkbox in step with each row's
 * selection flags, refreshes the copy/paste menu when selection or EDID values change, and turns
 * drops and the two assign commands into calls on the tab's IEDIDAssignment. The constructor
 * stores the collection and collaborators. Init builds the menu, drag-drop handler and commands,
 * and InitEvents then wires handlers to them and to every current row. Collection changes rewire
 * the per-row handlers, and CleanUp detaches them all before dropping references.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Toolkit;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.Drag_Drop;
using RENRILIA.EDIDManager.II.VMs.Flags;
using RENRILIA.EDIDManager.II.VMs.Menus;

using Lanterex.Windows.Controls.DragDrop;

namespace RENRILIA.EDIDManager.II.VMs
{
    public class InputsBoxTabVM : ViewModelBase, IEDIDInputsBoxTabVM
    {
        #region Properties

        /// <summary>
        /// Source of the input-selection event, and the repository handed to the copy/paste menu;
        /// it is cleared in CleanUp.
        /// </summary>
        private IEDIDDataRepositoryVM _edidData = null;
        protected IEDIDAssignment _tabEDIDAssignment = null;
        protected IEDIDAssignmentInputs _tabEDIDAssignmentInputs = null;

        private bool _AreAllInputsSelected = false;

        private ObservableCollection<IEDIDInputVM> _InputsCollection = null;

        /// <summary>
        /// While this is true, a change to AreAllInputsSelected updates only the checkbox and is
        /// not pushed to the rows; UpdateAssignAllCheckBox sets it around its own write.
        /// </summary>
        public bool IsViewModelSetting { get; set; }

        public bool AreAllInputsSelected
        {
            get { return this._AreAllInputsSelected; }
            set
            {
                // Equal values return before OnAreAllInputsSelected, so reassigning the same state
                // neither touches the rows nor raises PropertyChanged.
                if (this._AreAllInputsSelected == value)
                    return;

                this._AreAllInputsSelected = value;
                this.OnAreAllInputsSelected(value);
                base.RaisePropertyChanged(() => this.AreAllInputsSelected);
            }
        }

        /// <summary>
        /// Pushes a checkbox change to the rows. Only rows whose flags say the EDID is supported
        /// and the row is enabled get IsSelected set, so unsupported or disabled rows keep their
        /// state. ToList walks a snapshot, so handlers that change the collection do not invalidate
        /// the loop.
        /// </summary>
        protected virtual void OnAreAllInputsSelected(bool value)
        {
            if (this.IsViewModelSetting == true)
                return;

            foreach (var input in InputsCollection.ToList())
            {
                if (input.EDIDContent.Flags.IsEDIDSupported == true && input.EDIDContent.Flags.IsEnabled == true)
                {
                    input.EDIDContent.Flags.IsSelected = value;
                }
            }
        }

        public CommandControl AssignCommand { get; set; }

        public CommandControl AssignAllCommand { get; set; }

        public InputDragDrop TabDragDrop { get; set; }

        public ObservableCollection<IEDIDInputVM> InputsCollection
        {
            get => _InputsCollection;
            set
            {
                if (_InputsCollection == value)
                    return;

                this._InputsCollection = value;
                base.RaisePropertyChanged(() => this.InputsCollection);
            }
        }

        public IMenuItem Menu { get; set; }

        public InputsBoxViewFlags TabFlags { get; set; }

        #endregion Properties

        #region Contructor, Initialisation

        /// <summary>
        /// Init must run before InitEvents, because InitEvents subscribes to the drag-drop handler
        /// that Init creates. inputsCollection must be non-null, since InitEvents subscribes to its
        /// CollectionChanged. A null tabFlags gets a default InputsBoxViewFlags.
        /// </summary>
        public InputsBoxTabVM(ObservableCollection<IEDIDInputVM> inputsCollection, IEDIDDataRepositoryVM edidData, IEDIDAssignmentInputs tabEdidAssignmentInputs, IEDIDAssignment tabEdidAssignment, InputsBoxViewFlags tabFlags = null)
        {
            this.InputsCollection = inputsCollection;
            this._edidData = edidData;
            this._tabEDIDAssignmentInputs = tabEdidAssignmentInputs;
            this._tabEDIDAssignment = tabEdidAssignment;
            this.TabFlags = tabFlags ?? new InputsBoxViewFlags();

            this.Init();

            this.InitEvents();
        }

        private void Init()
        {
            // The menu shares the repository and the assignment service; the handlers below
            // refresh its item states through ChangeMenuItemsState, and do nothing if Menu is not
            // an InputCopyPasteMenuVM.
            this.Menu = new InputCopyPasteMenuVM(this._edidData, this._tabEDIDAssignment);

            this.TabDragDrop = new InputDragDrop();

            this.AssignCommand = new CommandControl();
            this.AssignCommand.CommandReceiver = new CommandReceiverDelegate(this.AssignHandler);
            this.AssignAllCommand = new CommandControl();
            this.AssignAllCommand.CommandReceiver = new CommandReceiverDelegate(this.AssignAllHandler);
        }

        private void InitEvents()
        {
            this.TabDragDrop.EDIDDropped += this.InputDragDrop_EDIDDropped;
            this.InputsCollection.CollectionChanged += this.TabCollection_CollectionChanged;
            this._edidData.OnInputSelectionChanged += this.EDIDData_InputSelectionChanged;
            // Rows present now are wired here; rows added later are wired by
            // TabCollection_CollectionChanged. Null entries are skipped.
            foreach (IEDIDInputVM input in this.InputsCollection.ToList())
            {
                if (input != null)
                {
                    input.EDIDContent.Flags.OnSelected += this.Inputs_Flags_OnSelected;
                    input.EDIDContent.EDIDParameter.OnEDIDValueChanged += this.EDIDParameter_OnEDIDValueChanged;
                }
            }
        }

        private void TabCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Removed rows lose both handlers, so they no longer update this tab.
            if (e.OldItems != null)
            {
                foreach (IEDIDInputVM oldInput in e.OldItems)
                {
                    if (oldInput?.EDIDContent?.Flags != null)
                        oldInput.EDIDContent.Flags.OnSelected -= this.Inputs_Flags_OnSelected;
                    if (oldInput?.EDIDContent?.EDIDParameter != null)
                        oldInput.EDIDContent.EDIDParameter.OnEDIDValueChanged -= this.EDIDParameter_OnEDIDValueChanged;
                }
            }
            // Every current row is detached and then reattached, so each holds a single copy of
            // each handler whether it was just added or already present.
            foreach (IEDIDInputVM input in this.InputsCollection.ToList())
            {
                if (input?.EDIDContent?.Flags != null)
                {
                    input.EDIDContent.Flags.OnSelected -= this.Inputs_Flags_OnSelected;
                    input.EDIDContent.Flags.OnSelected += this.Inputs_Flags_OnSelected;
                }
                if (input?.EDIDContent?.EDIDParameter != null)
                {
                    input.EDIDContent.EDIDParameter.OnEDIDValueChanged -= this.EDIDParameter_OnEDIDValueChanged;
                    input.EDIDContent.EDIDParameter.OnEDIDValueChanged += this.EDIDParameter_OnEDIDValueChanged;
                }
            }
        }
        
        private void EDIDParameter_OnEDIDValueChanged(object sender, EventArgs e)
        {
            (this.Menu as InputCopyPasteMenuVM)?.ChangeMenuItemsState();
        }

        private void EDIDData_InputSelectionChanged(object sender, EventArgs e)
        {
            (this.Menu as InputCopyPasteMenuVM)?.ChangeMenuItemsState();
        }

        private void Inputs_Flags_OnSelected(object sender, EventArgs e)
        {
            // A selection change can alter whether every eligible row is selected, so the checkbox
            // is recomputed before the menu refresh.
            this.UpdateAssignAllCheckBox();
            (this.Menu as InputCopyPasteMenuVM)?.ChangeMenuItemsState();
        }

        /// <summary>
        /// The checkbox is true when every row is either selected or ineligible (unsupported or
        /// disabled). Example: row A selected, B unsupported and C disabled gives true; adding an
        /// enabled, supported, unselected row D gives false. An empty collection gives true.
        /// </summary>
        protected virtual void UpdateAssignAllCheckBox()
        {
            // Setting the flag makes OnAreAllInputsSelected return early, so the derived value is
            // not written back to the rows.
            this.IsViewModelSetting = true;
            this.AreAllInputsSelected = this.InputsCollection.All(tabItem => tabItem.EDIDContent.Flags.IsSelected || !tabItem.EDIDContent.Flags.IsEDIDSupported || !tabItem.EDIDContent.Flags.IsEnabled);
            this.IsViewModelSetting = false;
        }

        private void InputDragDrop_EDIDDropped(object sender, EventArgs e)
        {
            this.DragAssignmentHandler(sender, e);
        }

        private void DragAssignmentHandler(object Info, EventArgs e)
        {
            // The drop event passes its DropInfo as the sender; any other sender ends the drop
            // without assigning.
            var dropInfo = Info as DropInfo;
            if (dropInfo == null)
                return;
            // The target is cast directly, so a target that is not an input row throws
            // InvalidCastException.
            var targetDevice = (IEDIDInputVM)dropInfo.TargetItem;
            IEDIDVM dataSource = null;
            // An output row contributes the EDID file of its current EDID. Any other source is
            // used as an IEDIDVM directly, and becomes null if it is neither.
            if (dropInfo.DragInfo.SourceItem is IEDIDOutputVM)
            {
                dataSource = ((IEDIDOutputVM)dropInfo?.DragInfo?.SourceItem)?.EDIDContent?.EDIDParameter?.EDID?.EDIDFile;
            }
            else
            {
                dataSource = dropInfo.DragInfo.SourceItem as IEDIDVM;
            }

            // The single target is wrapped as a one-item sequence so the bulk assignment call can
            // be reused.
            this._tabEDIDAssignment.AssignEDIDToInputs(dataSource, GetAsIEnumerable(targetDevice));
        }

        private void AssignHandler(object parameter)
        {
            // Only the rows chosen for a normal assign are targeted; the EDID comes from the same
            // provider as in AssignAllHandler.
            var edidInputs = this._tabEDIDAssignmentInputs.GetToAssignInputs();
            var edidToAssign = this._tabEDIDAssignmentInputs.GetSelectedEDID();
            this._tabEDIDAssignment.AssignEDIDToInputs(edidToAssign, edidInputs);
        }

        private void AssignAllHandler(object parameter)
        {
            // This differs from AssignHandler only in asking for the full assign-all set of rows.
            var edidInputs = this._tabEDIDAssignmentInputs.GetToAssignAllInputs();
            var edidToAssign = this._tabEDIDAssignmentInputs.GetSelectedEDID();
            this._tabEDIDAssignment.AssignEDIDToInputs(edidToAssign, edidInputs);
        }

        private static IEnumerable<IEDIDInputVM> GetAsIEnumerable(IEDIDInputVM input)
        {
            yield return input;
        }

        #endregion Contructor, Initialisation

        protected override void CleanUp()
        {
            // Handlers are removed before base.CleanUp and before references are nulled, so these
            // sources stop calling into this instance first.
            this.InputsCollection.CollectionChanged -= this.TabCollection_CollectionChanged;
            this._edidData.OnInputSelectionChanged -= this.EDIDData_InputSelectionChanged;
            this.TabDragDrop.EDIDDropped -= this.InputDragDrop_EDIDDropped;
            if (this.InputsCollection != null)
            {
                // Rows are walked by index from the end; rows or contents that are null are
                // skipped.
                for (int i = this.InputsCollection.Count() - 1; i >= 0; i--)
                {
                    if (this.InputsCollection[i]?.EDIDContent?.EDIDParameter != null)
                    {
                        this.InputsCollection[i].EDIDContent.EDIDParameter.OnEDIDValueChanged -= this.EDIDParameter_OnEDIDValueChanged;
                    }
                    if (this.InputsCollection[i]?.EDIDContent?.Flags != null)
                    {
                        this.InputsCollection[i].EDIDContent.Flags.OnSelected -= this.Inputs_Flags_OnSelected;
                    }
                }
            }

            base.CleanUp();
            
            this._tabEDIDAssignment = null;
            this._tabEDIDAssignmentInputs = null;
            this._edidData = null;
            this.TabDragDrop = null;
            this.AssignCommand = null;
            this.AssignAllCommand = null;
        }
    }
}
