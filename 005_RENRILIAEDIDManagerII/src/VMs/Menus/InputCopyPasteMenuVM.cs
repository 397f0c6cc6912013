/*
 * Builds the context menu for an input, with items to save its EDID to the library, copy, paste,
 * and show the EDID in the lookup table. Copy stores the selected input in the repository's shared
 * CopyPasteHelper and tags it as the Input copy type. Paste reads RecentCopyType and assigns
 * either that input's EDID or the helper's CopiedEDIDFile to the selected input through
 * IEDIDAssignment. The enable conditions read the selected input's EDID flags.
 * ChangeMenuItemsState re-evaluates them, and it runs on every library activity event from
 * IEDIDLibraryService. CleanUp removes that subscription before it disposes the items.
 */
using System.Collections.Generic;
using Lanterex.Windows.Controls.MessageBox;
using RENRILIA.Infrastructure.Contracts.Resources;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Infrastructure.Conditions;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.Contracts.Services;
using RENRILIA.EDIDManager.II.Services;
using RENRILIA.EDIDManager.II.Helpers;
using RENRILIA.EDIDManager.II.VMs.EDID_File;
using RENRILIA.Infrastructure.Control;

namespace RENRILIA.EDIDManager.II.VMs.Menus
{
    /// <summary>
    /// Shares the CopyPasteHelper with the favorites menu, so a copy made in either menu sets what
    /// both Paste commands do.
    /// </summary>
    public class InputCopyPasteMenuVM : MenuItemVM
    {
        #region Properties

        // Private members.

        private IEDIDDataRepositoryVM EDIDData;
        /// <summary>
        /// Used only by PasteHandler to put an EDID on the selected input.
        /// </summary>
        private IEDIDAssignment       EDIDAssignment;

        // Public properties.

        public MenuItemVM             SaveEDID = new MenuItemVM();
        public MenuItemVM             Copy = new MenuItemVM();
        public MenuItemVM             Paste = new MenuItemVM();
        public MenuItemVM             ShowEDID = new MenuItemVM();

        #endregion Properties

        #region Construction and Initialization

        /// <summary>
        /// Both references must be set before Init, because the final refresh in Init evaluates
        /// conditions that read EDIDData.
        /// </summary>
        public InputCopyPasteMenuVM(IEDIDDataRepositoryVM edidData, IEDIDAssignment edidAssignment)
        {
            EDIDData = edidData;
            EDIDAssignment = edidAssignment;

            Init();
        }

        private void Init()
        {
            // Set menu headers.
            InitializeMenuHeaders();

            // Add items to menu.
            MenuItems = new List<MenuItemVM>()
            {
                SaveEDID,
                Copy,
                Paste,
                ShowEDID
            };

            // The handler is subscribed on a service resolved at construction, which keeps this
            // menu reachable from the service until CleanUp removes the handler.
            GetService<EDIDManager.II.Contracts.Services.IEDIDLibraryService>().OnLibraryActivity += Service_OnLibraryActivity;

            // Init commands.
            SaveEDID.CommandReceiver = new CommandReceiverDelegate(this.SaveHandler);
            Copy.CommandReceiver = new CommandReceiverDelegate(this.CopyHandler);
            Paste.CommandReceiver = new CommandReceiverDelegate(this.PasteHandler);
            ShowEDID.CommandReceiver = new CommandReceiverDelegate(this.ShowEDIDHandler);

            // Init conditions.

            // init Conditions for SaveEDID
            SaveEDID.EnableConditions.AddCondition(new ConditionDelegate(() =>
            {
                // Save is enabled only for a supported EDID that is not yet in the library.
                // Comparing the nullable results with == false and == true means a null anywhere
                // in the chain disables the item.
                if (EDIDData?.SelectedInput?.EDIDContent?.EDIDParameter?.EDID?.IsEDIDInLibrary == false
                    && EDIDData?.SelectedInput?.EDIDContent?.Flags?.IsEDIDSupported == true)
                {
                    return true;
                }
                return false;
            }));

            // init Conditions for ShowEDID
            ShowEDID.EnableConditions.AddCondition(new ConditionDelegate(() =>
            {
                // This is the opposite of Save on IsEDIDInLibrary, so for one input Save and Show
                // are never enabled together.
                if (EDIDData?.SelectedInput?.EDIDContent?.EDIDParameter?.EDID?.IsEDIDInLibrary == true
                    && EDIDData?.SelectedInput?.EDIDContent?.Flags?.IsEDIDSupported == true)
                {
                    return true;
                }
                return false;
            }));

            // Init condition for Copy
            Copy.EnableConditions.AddCondition(new ConditionDelegate(() =>
            {
                // Copy and Paste use the same test. Paste does not check whether anything was
                // copied; PasteHandler checks that and does nothing when there is nothing to
                // paste.
                if (EDIDData?.SelectedInput?.EDIDContent?.Flags?.IsEDIDSupported == true) // edid must be supported on input
                {
                    return true;
                }
                return false;
            }));

           // init Condition for Paste
           Paste.EnableConditions.AddCondition(new ConditionDelegate(() =>
            {
                if (EDIDData?.SelectedInput?.EDIDContent?.Flags?.IsEDIDSupported == true)
                {
                    return true; // last copied edidfile or input can be transfered to currunt selected input
                }
                return false;
            }));

            // The initial refresh sets the items' enabled state for the input that is selected
            // when the menu is built.
            this.ChangeMenuItemsState();

        }

        /// <summary>
        /// The event arguments are ignored: any library activity refreshes all four items, since
        /// saving or removing an EDID can change IsEDIDInLibrary.
        /// </summary>
        private void Service_OnLibraryActivity(object sender, EDIDLibraryActivityEventArgs e)
        {
            ChangeMenuItemsState();
        }

        private void InitializeMenuHeaders()
        {
            IResourceLocator resourceLocator = ServiceContainer.Instance.GetService<IResourceLocator>();

            SaveEDID.Header = resourceLocator.GetResourceString("Fixed_SaveToEDIDLibrary");
            Copy.Header = resourceLocator.GetResourceString("Fixed_Copy");
            Paste.Header = resourceLocator.GetResourceString("Fixed_Paste");
            ShowEDID.Header = resourceLocator.GetResourceString("Fixed_ShowEDIDInLookupTable");
        }

        /// <summary>
        /// Unlike the favorites menu, this raises the changes on the calling thread, including when
        /// it is called from the library event.
        /// </summary>
        public void ChangeMenuItemsState()
        {
            this.Copy?.EnableConditions?.RaiseConditionsChanged();
            this.Paste?.EnableConditions?.RaiseConditionsChanged();
            this.SaveEDID?.EnableConditions.RaiseConditionsChanged();
            this.ShowEDID?.EnableConditions.RaiseConditionsChanged();
        }

        #endregion Construction and Initialization

        #region Menu Commands

        // save EDID 
        private void SaveHandler(object parameter)
        {
            // The support check is repeated here, and without it nothing is saved.
            if (EDIDData?.SelectedInput?.EDIDContent?.Flags?.IsEDIDSupported == true) // edid must be supported on input
            {
                EDIDData.SelectedInput.EDIDContent.SaveEDID.Execute(null);
            }
        }


        // Show EDID
        private void ShowEDIDHandler(object paramter)
        {
            IEDIDLibraryService edidLibraryService = this.GetService<IEDIDLibraryService>();

            // When the input's EDID has no file attached (null or the EmptyEDIDFileVM
            // placeholder), the EDID itself is searched for. Otherwise its file is brought into
            // view.
            if (EDIDData.SelectedInput.EDIDContent.EDIDParameter.EDID.EDIDFile is EmptyEDIDFileVM
                || EDIDData.SelectedInput.EDIDContent.EDIDParameter.EDID.EDIDFile == null)
            {
                // connect input with edid by bringing the edid in view that is connected to input
                edidLibraryService.TriggerOnSearchAndBringEDIDIntoViewEvent(EDIDData.SelectedInput.EDIDContent.EDIDParameter.EDID);
            }
            else
            {
                edidLibraryService.TriggerOnSearchAndBringEDIDIntoViewEvent(EDIDData.SelectedInput.EDIDContent.EDIDParameter.EDID.EDIDFile);
            }
        }


        /// <summary>
        /// Executes code for the copy menu command (context menu).
        /// </summary>
        private void CopyHandler(object parameter)
        {
            // The copy type is switched to Input before the check. So copying an unsupported input
            // still changes the type, but it keeps the InputCopy and CopiedEDIDFile of an earlier
            // copy.
            EDIDData.CopyPasteHelper.RecentCopyType = CopyType.Input;

            if (EDIDData.SelectedInput != null && EDIDData.SelectedInput.EDIDContent.Flags.IsEDIDSupported)
            {
                // The input view model itself is stored, so an Input paste reads that input's EDID
                // at paste time rather than at copy time.
                EDIDData.CopyPasteHelper.InputCopy      = EDIDData.SelectedInput;
                EDIDData.CopyPasteHelper.CopiedEDIDFile = EDIDData.SelectedInput.EDIDContent.EDIDParameter.EDID;
            }
        }


        /// <summary>
        /// Executes code for the paste menu command (context menu).
        /// </summary>
        private void PasteHandler(object parameter)
        {
            switch (EDIDData.CopyPasteHelper.RecentCopyType)
            {
                // The source input and the target input must both report EDID support. If either
                // fails, the paste does nothing, and no message is shown.
                case CopyType.Input:
                    // copy edid of the copied input to the selected input
                    if(EDIDData.CopyPasteHelper.InputCopy != null
                        && EDIDData.CopyPasteHelper.InputCopy.EDIDContent.Flags.IsEDIDSupported // input must support edid
                        && EDIDData.SelectedInput != null 
                        && EDIDData.SelectedInput.EDIDContent.Flags.IsEDIDSupported) 
                    { 
                        // AssignEDIDToInputs takes a collection, so the single selected input is
                        // wrapped in a one-element list.
                        var selectedInputs = new List<IEDIDInputVM> { EDIDData.SelectedInput };
                        EDIDAssignment.AssignEDIDToInputs(EDIDData.CopyPasteHelper.InputCopy.EDIDContent.EDIDParameter.EDID, selectedInputs);
                    }
                    break;

                // Output and Local pastes take the same path: the stored CopiedEDIDFile is
                // assigned, unless it is null or the empty placeholder.
                case CopyType.Output:
                    // copy favorit or local edidFile to input
                    if (EDIDData.CopyPasteHelper.CopiedEDIDFile != null
                        && !(EDIDData.CopyPasteHelper.CopiedEDIDFile is EmptyEDIDFileVM) 
                        && EDIDData.SelectedInput != null 
                        && EDIDData.SelectedInput.EDIDContent.Flags.IsEDIDSupported)
                    {
                        var selectedInputs = new List<IEDIDInputVM> { EDIDData.SelectedInput };
                        EDIDAssignment.AssignEDIDToInputs(EDIDData.CopyPasteHelper.CopiedEDIDFile, selectedInputs);
                    }
                    break;

                case CopyType.Local:
                    if (EDIDData.CopyPasteHelper.CopiedEDIDFile != null
                       && !(EDIDData.CopyPasteHelper.CopiedEDIDFile is EmptyEDIDFileVM)
                       && EDIDData.SelectedInput != null
                       && EDIDData.SelectedInput.EDIDContent.Flags.IsEDIDSupported)
                    {
                        var selectedInputs = new List<IEDIDInputVM> { EDIDData.SelectedInput };
                        EDIDAssignment.AssignEDIDToInputs(EDIDData.CopyPasteHelper.CopiedEDIDFile, selectedInputs);
                    }
                    break;

                // Any other RecentCopyType value leaves the input unchanged.
                default: return;
            }
        }

        #endregion Menu Commands

        protected override void CleanUp()
        {
            // Unsubscribing first keeps a library event from calling ChangeMenuItemsState on items
            // that are being disposed.
            GetService<EDIDManager.II.Contracts.Services.IEDIDLibraryService>().OnLibraryActivity -= Service_OnLibraryActivity;

            base.CleanUp();

            if (SaveEDID != null)
            {
                SaveEDID?.EnableConditions?.Conditions?.Clear();
                SaveEDID.Dispose();
                SaveEDID = null;
            }

            if (Paste != null)
            {
                Paste?.EnableConditions?.Conditions?.Clear();
                Paste.Dispose();
                Paste = null;
            }

            if (Copy != null)
            {
                Copy?.EnableConditions?.Conditions?.Clear();
                Copy.Dispose();
                Copy = null;
            }

            if (ShowEDID != null)
            {
                ShowEDID?.EnableConditions?.Conditions?.Clear();
                ShowEDID.Dispose();
                ShowEDID = null;
            }

            // The references are dropped last, after every item has released its conditions and
            // handlers.
            EDIDData = null;
            EDIDAssignment = null;
        }
    }
}
