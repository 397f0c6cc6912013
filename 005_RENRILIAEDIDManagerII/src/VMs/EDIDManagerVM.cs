/*
 * Builds and tears down the view-model graph behind an EDID manager screen, all of it sharing one
 * data repository. The constructor checks its arguments, the library scope and the required
 * services, then KeyInitializer runs a fixed sequence: register resources, create the library,
 * build the repository and shared view models, hand the controller's screener to the table nodes,
 * build the presenters and empty the customs folder. Each presenter wraps a view model that
 * receives the repository and, for most, the shared filter, so filter and assignment state is
 * common to every panel. CleanUp undoes this, disposing presenters on the UI thread and the
 * repository last.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using RENRILIA.EDIDEditor.Main;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Controllers;
using RENRILIA.EDIDManager.II.Contracts.Filters;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.Contracts.Operations;
using RENRILIA.EDIDManager.II.Contracts.Services;
using RENRILIA.EDIDManager.II.Controllers;
using RENRILIA.EDIDManager.II.Helpers;
using RENRILIA.EDIDManager.II.Operations;
using RENRILIA.EDIDManager.II.Optional_Features.VMs.Assignments;
using RENRILIA.EDIDManager.II.Optional_Features.VMs.Assignments.Inputs_Selector;
using RENRILIA.EDIDManager.II.Optional_Features.VMs.Filters;
using RENRILIA.EDIDManager.II.Presenters;
using RENRILIA.EDIDManager.II.VMs.Data_Repository;
using RENRILIA.EDIDManager.II.Services;
using RENRILIA.Infrastructure.Conditions;
using RENRILIA.Infrastructure.Contracts.Resources;
using RENRILIA.Infrastructure.Logging;
using RENRILIA.Infrastructure.Presenters;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.Helpers;
using Lanterex.Windows.Resources.Properties;

namespace RENRILIA.EDIDManager.II.VMs
{
    /// <summary>
    /// This is the EDIDManagerVM for EDIDEditor application.
    /// </summary>
    public class EDIDManagerVM : ViewModelBase, IEDIDManagerVM
    {
        /// <summary>
        /// Set in InitializeViewModels and read by UpdateEdidTableNodes and GetFilterVMInstance, so
        /// both must run after that assignment; CleanUp clears it.
        /// </summary>
        private IEDIDLibraryController _edidLibraryController { get; set; }
        public IPresenter EDIDEditorTabsPresenter { get; set; }
        public IPresenter LibraryFilterPresenter { get; private set; }
        public IPresenter CommonTimingsPresenter { get; private set; }
        public IPresenter AvailableLibraryPresenter { get; set; }
        public IPresenter FavoriteLibraryPresenter { get; private set; }
        public IPresenter OutputLibraryPresenter { get; private set; }
        public IPresenter GroupedLibraryPresenter { get; private set; }
        public IEDIDAssignment EDIDAssignment { get; set; }
        public IEDIDAssignmentInputs EDIDAssignmentInputs { get; private set; }
        public IEDIDOperation AddEDIDToLibraryOperation { get; private set; }
        public IEDIDDataRepositoryVM EDIDData { get; private set; }
        public IEDIDFilterVM EDIDFilterVM { get; private set; }

        /// <summary>
        /// This constructor only for default scope [downloads] for [EDIDLibraryController]
        /// </summary>
        /// <param name="connectedCondition"></param>
        /// <param name="edidTable"></param>
        /// <param name="inputs"></param>
        /// <param name="outputs"></param>
        /// <param name="libraryScope"></param>
        public EDIDManagerVM(ConditionDelegate connectedCondition,
            IEDIDTable edidTable,
            ObservableCollection<IEDIDInputVM> inputs,
            ObservableCollection<IEDIDOutputVM> outputs,
            EDIDLibraryFolders libraryScope) : this(
            connectedCondition, edidTable, inputs, outputs, new EDIDLibraryController(libraryScope))
        {
        }

        /// <summary>
        /// Initialization of EDID Editor View model.
        /// </summary>
        /// <param name="connectedCondition"> connection condition is delegate to get whether the EDID Files are ready to be used or not.
        /// if Connect is succeed then at that time only edid manager will execute the transfer action to the edids.</param>
        /// <param name="edidTable"> table that contains the data about how edids can be mapped to input and output</param>
        /// <param name="inputs">collection of edid input view model</param>
        /// <param name="outputs"> collection of edid output view model </param>
        /// <param name="libraryController">library controller data folder. refer to EdidLibraryFolders</param>
        public EDIDManagerVM
        (
            ConditionDelegate connectedCondition,
            IEDIDTable edidTable,
            ObservableCollection<IEDIDInputVM> inputs,
            ObservableCollection<IEDIDOutputVM> outputs,
            IEDIDLibraryController libraryController
        )
        {
            // These checks throw ArgumentException rather than ArgumentNullException, so callers
            // catching by type must catch ArgumentException.
            if (connectedCondition == null)
            {
                throw new ArgumentException("The connectedCondition parameter cannot be null.");
            }

            if (inputs == null)
            {
                throw new ArgumentException("The inputs parameter cannot be null.");
            }

            if (outputs == null)
            {
                throw new ArgumentException("The outputs parameter cannot be null.");
            }

            if (libraryController == null)
            {
                throw new ArgumentException("The libraryScope parameter should cannot be null");
            }

            // Only a controller reporting Downloads or All passes; any other EDIDLibraryFolders
            // value stops construction here before any state is built.
            switch (libraryController.GetSupportedEDIDLibraryFolders())
            {
                case EDIDLibraryFolders.Downloads:
                case EDIDLibraryFolders.All:
                    break;
                default:
                    throw new ArgumentException(
                        "The libraryController parameter should be downloads or all. downloads should be selected when 'Lanterex factory files' are not required. Else default should be all.");
            }

            // Throws only when the first input's scope and the table's scope both differ from the
            // controller's. With a Downloads input, a Downloads table and an All controller it
            // throws; change the table to All and it passes. An empty inputs collection skips the
            // check, and a null anywhere in the input's chain compares as different.
            if (inputs.Any() && inputs.FirstOrDefault()?.EDIDContent?.EDIDParameter?.EDID?.LibraryScope !=
                libraryController.GetSupportedEDIDLibraryFolders() &&
                edidTable.LibraryScope != libraryController.GetSupportedEDIDLibraryFolders())
            {
                throw new ArgumentException(
                    "The 'libraryScope' parameter should be equal to the 'libraryScope' parameter in inputs and edidtable.");
            }

            // The three service checks all run before any initialization, so a missing
            // registration fails with MissingMemberException and nothing is half-built;
            // IMessageBoxService is fetched directly in KeyInitializer.
            if (!ServiceContainer.Instance.IsServiceAvailable<IEDIDLibraryService>())
            {
                throw new MissingMemberException("The IEDIDLibraryService is missing. Please add this service to the project.");
            }

            if (!ServiceContainer.Instance.IsServiceAvailable<IMessageBoxService>())
            {
                throw new MissingMemberException("The IMessageBoxService is missing. Please add this service to the project.");
            }

            if (!ServiceContainer.Instance.IsServiceAvailable<IDialogService>())
            {
                throw new MissingMemberException("The IDialogService is missing. Please add this service to the project.");
            }

            KeyInitializer(connectedCondition, edidTable, inputs, outputs, libraryController);
        }

        /// <summary>
        /// The order matters: resources are registered before the library operation runs, the
        /// controller field is set inside InitializeViewModels before UpdateEdidTableNodes reads
        /// it, and presenters are built only after every view model they wrap exists.
        /// </summary>
        private void KeyInitializer
        (
            ConditionDelegate connectedCondition,
            IEDIDTable edidTable,
            ObservableCollection<IEDIDInputVM> inputs,
            ObservableCollection<IEDIDOutputVM> outputs,
            IEDIDLibraryController libraryController)
        {
            InitializeResourceService();

            // The using block disposes the operation as soon as Execute returns, so it lives only
            // for library creation.
            using (var createlibraryOperation =
                new CreateLibraryOperation(RENRILIA.Infrastructure.Resources.ResourceLocatorDefault.Instance,
                    ServiceContainer.Instance.GetService<IMessageBoxService>()))
            {
                createlibraryOperation.Execute();
            }

            // FirstOrDefault yields null when a collection is empty; the constructor's checks
            // allow empty collections, only null ones are rejected.
            InitializeViewModels(libraryController, connectedCondition, edidTable, inputs, outputs,
                inputs.FirstOrDefault(), outputs.FirstOrDefault());

            UpdateEdidTableNodes(edidTable);

            InitializePresenters();
            InitializeCleanTemporaryFolder();
        }

        private void UpdateEdidTableNodes(IEDIDTable edidTable)
        {
            // Every slot in the table is visited, but only those that are concrete EDIDTableNodeVM
            // instances get the screener; other IEDIDTableNodeVM implementations are left
            // unchanged.
            foreach (IEDIDTableNodeVM inputNode in edidTable.AllEDIDSlots.Values)
            {
                if (inputNode is EDIDTableNodeVM node)
                {
                    // The screener may be null; it is assigned as returned, and the controller is
                    // asked once per node.
                    node.EdidScreener = _edidLibraryController.GetEDIDScreener();
                }
            }
        }

        private static void InitializeResourceService()
        {
            // The keys registered here are the same strings CleanUp unregisters, so a change to
            // one must be matched in the other.
            ResourceManagerService.Instance.RegisterManager("RENRILIA.EDIDEditor.Main",
                RENRILIA.EDIDEditor.Main.Properties.Resources.ResourceManager);
            ResourceManagerService.Instance.RegisterManager("RENRILIA.EDIDManager.II",
                RENRILIA.EDIDManager.II.Properties.Resources.ResourceManager);
            // Registers the same resource locator instance that KeyInitializer passes to
            // CreateLibraryOperation; CleanUp removes it again.
            ServiceContainer.Instance.AddService<IResourceLocator>(
                RENRILIA.Infrastructure.Resources.ResourceLocatorDefault.Instance);
        }

        private static void InitializeCleanTemporaryFolder()
        {
            try
            {
                // Runs last in KeyInitializer, so the customs folder is emptied on every
                // construction; only files directly in the folder are deleted, not subfolders.
                var path = new DirectoryInfo(EdidManagerGlobal.Paths.Customs);
                // ToList takes a snapshot of the file list, so deleting while iterating does not
                // walk a changing sequence.
                foreach (var file in path.GetFiles().ToList())
                {
                    if (file.Exists)
                    {
                        file.Delete();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(@"EDIDManagerVM, InitializeCleanTemporaryFolder :" + e);
            }
        }

        private void InitializeViewModels
        (
            IEDIDLibraryController libraryController,
            ConditionDelegate connectedCondition,
            IEDIDTable edidTable,
            ObservableCollection<IEDIDInputVM> inputs,
            ObservableCollection<IEDIDOutputVM> outputs,
            IEDIDInputVM selectedInput,
            IEDIDOutputVM selectedOutput
        )
        {
            // The repository must exist first, since every view model and operation built below
            // receives EDIDData.
            InitializeEDIDDataRepositoryInstance(libraryController, connectedCondition, edidTable, inputs, outputs);

            // Assigned before GetFilterVMInstance, which reads the field to choose the filter
            // type.
            _edidLibraryController = libraryController;
            EDIDFilterVM = GetFilterVMInstance();
            // Needs EDIDFilterVM, so it follows the filter; the assignment objects after it need
            // only EDIDData.
            AddEDIDToLibraryOperation = GetAddEDIDToLibraryOperation();
            EDIDAssignmentInputs = GetEDIDAssignmentInputs();
            EDIDAssignment = GetEDIDAssignment();
        }

        /// <summary>
        /// Virtual so a subclass can change the set of presenters; the tabs presenter builds the
        /// match-output and inputs-box view models, which read EDIDAssignmentInputs and
        /// EDIDAssignment, so this must run after InitializeViewModels.
        /// </summary>
        protected virtual void InitializePresenters()
        {
            AvailableLibraryPresenter = GetAvailableLibraryPresenter();
            FavoriteLibraryPresenter = GetFavoriteLibraryPresenter();
            OutputLibraryPresenter = GetOutputLibraryPresenter();
            GroupedLibraryPresenter = GetGroupedLibraryPresenter();
            CommonTimingsPresenter = GetCommonTimingsPresenter();
            LibraryFilterPresenter = GetLibraryFilterPresenter();
            EDIDEditorTabsPresenter = GetEDIDEditorTabsPresenter();
        }


        /// <summary>
        /// The match-output and inputs-box presenters are created only here, as arguments to the
        /// tabs view model, and are not stored on this class.
        /// </summary>
        protected virtual IPresenter GetEDIDEditorTabsPresenter()
        {
            return new EDIDEditorTabsPresenter(GetEDIDEditorTabsInstance());
        }

        protected virtual IPresenter GetLibraryFilterPresenter()
        {
            return new LibraryFilterPresenter(EDIDFilterVM);
        }

        protected virtual IPresenter GetCommonTimingsPresenter()
        {
            return new CommonTimingsPresenter(GetCommonTimingsVMInstance());
        }

        protected virtual IPresenter GetMatchOutputPresenter()
        {
            return new MatchOutputPresenter(GetMatchOutputVMInstance());
        }

        protected virtual IPresenter GetInputsBoxPresenter()
        {
            return new InputsBoxPresenter(GetInputsBoxVMInstance());
        }

        protected virtual IPresenter GetAvailableLibraryPresenter()
        {
            return new AvailableLibraryPresenter(GetAvailableLibraryVMInstance());
        }

        protected virtual IPresenter GetFavoriteLibraryPresenter()
        {
            return new FavoriteLibraryPresenter(GetFavoriteLibraryVMInstance());
        }

        protected virtual IPresenter GetOutputLibraryPresenter()
        {
            return new OutputLibraryPresenter(GetOutputLibraryVMInstance());
        }

        /// <summary>
        /// The grouped presenter receives this whole view model rather than one child view model.
        /// </summary>
        protected virtual IPresenter GetGroupedLibraryPresenter()
        {
            return new GroupedLibraryPresenter(this);
        }

        private void InitializeEDIDDataRepositoryInstance(IEDIDLibraryController edidLibraryScope,
            ConditionDelegate connectedCondition, IEDIDTable edidTable, ObservableCollection<IEDIDInputVM> inputs,
            ObservableCollection<IEDIDOutputVM> outputs)
        {
            // This single repository instance is the one shared by every view model, operation and
            // assignment built below.
            EDIDData = new EDIDDataRepositoryVM(edidLibraryScope, connectedCondition, edidTable, inputs, outputs);
        }

        #region viewmodel getters

        protected virtual IEDIDEditorTabsVM GetEDIDEditorTabsInstance()
        {
            // The inner presenters are created while this call runs, so EDIDAssignmentInputs and
            // EDIDAssignment must already be set.
            return Disposable(new EDIDEditorTabsVM(EDIDData, GetMatchOutputPresenter(), GetInputsBoxPresenter()));
        }

        protected virtual IEDIDAssignmentInputs GetEDIDAssignmentInputs()
        {
            return new EDIDAssignmentInputs(EDIDData);
        }

        protected virtual IEDIDOperation GetAddEDIDToLibraryOperation()
        {
            return new AddEDIDToLibraryOperation(EDIDData, EDIDFilterVM);
        }

        protected virtual IEDIDAssignment GetEDIDAssignment()
        {
            // The repository is passed with two explicit null arguments; this instance is shared
            // by the match-output, inputs-box and available-library view models.
            return new EDIDAssignmentOptimized(EDIDData,null,null);
        }

        protected virtual IEDIDMatchOutputVM GetMatchOutputVMInstance()
        {
            return Disposable(new MatchOutputVM(EDIDData, EDIDAssignmentInputs, EDIDAssignment));
        }

        protected virtual IEDIDInputsBoxVM GetInputsBoxVMInstance()
        {
            return Disposable(new InputsBoxVM(EDIDData, EDIDAssignmentInputs, EDIDAssignment));
        }

        private IEDIDFilterVM GetFilterVMInstance()
        {
            // A null controller or a null screener both select the plain filter. With a screener,
            // the custom filter is given the one returned by a second call to GetEDIDScreener.
            if (_edidLibraryController?.GetEDIDScreener() == null)
            {
                return Disposable(new RENRILIA.EDIDManager.II.VMs.Filters.EDIDFilterVM(EDIDData));
            }

            return Disposable(new CustomEDIDFilterVM(EDIDData, _edidLibraryController.GetEDIDScreener()));
        }

        protected virtual IEDIDAvailableLibraryVM GetAvailableLibraryVMInstance()
        {
            // The available-library view model is the only one given the assignment and the
            // add-to-library operation as well as the shared filter.
            return Disposable(new AvailableLibraryVM(EDIDData, EDIDFilterVM, EDIDAssignment,
                AddEDIDToLibraryOperation));
        }

        protected virtual IEDIDFavoriteLibraryVM GetFavoriteLibraryVMInstance()
        {
            return Disposable(new FavoriteLibraryVM(EDIDData, EDIDFilterVM));
        }

        protected virtual IEDIDOutputLibraryVM GetOutputLibraryVMInstance()
        {
            return Disposable(new OutputLibraryVM(EDIDData, EDIDFilterVM));
        }

        private IEDIDCommonTimingsVM GetCommonTimingsVMInstance()
        {
            return Disposable(new CommonTimingsVM(EDIDData, EDIDFilterVM));
        }

        #endregion

        /// <summary>
        /// Order of teardown: resource registrations are removed first, then the base cleanup runs,
        /// then presenters are disposed on the UI thread, then the operation, assignment objects
        /// and repository. An exception at any step skips every step after it and is logged, not
        /// rethrown.
        /// </summary>
        protected override void CleanUp()
        {
            try
            {
                ResourceManagerService.Instance.UnregisterManager("RENRILIA.EDIDEditor.Main");
                ResourceManagerService.Instance.UnregisterManager("RENRILIA.EDIDManager.II");
                if (ServiceContainer.Instance.IsServiceAvailable<IResourceLocator>())
                {
                    ServiceContainer.Instance.RemoveService<IResourceLocator>();
                }

                base.CleanUp();

                // Presenters are disposed and nulled through the dispatcher helper, and the
                // null-conditional calls tolerate presenters that were never created.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    EDIDEditorTabsPresenter?.Dispose();
                    EDIDEditorTabsPresenter = null;

                    GroupedLibraryPresenter?.Dispose();
                    GroupedLibraryPresenter = null;

                    AvailableLibraryPresenter?.Dispose();
                    AvailableLibraryPresenter = null;

                    FavoriteLibraryPresenter?.Dispose();
                    FavoriteLibraryPresenter = null;

                    OutputLibraryPresenter?.Dispose();
                    OutputLibraryPresenter = null;

                    CommonTimingsPresenter?.Dispose();
                    CommonTimingsPresenter = null;

                    LibraryFilterPresenter?.Dispose();
                    LibraryFilterPresenter = null;
                }, true);

                AddEDIDToLibraryOperation?.Dispose();
                AddEDIDToLibraryOperation = null;

                EDIDAssignment?.Dispose();
                EDIDAssignment = null;

                // Unlike its neighbours this call has no null-conditional, so it throws if
                // EDIDAssignmentInputs is already null, and the catch below then skips the
                // repository disposal.
                EDIDAssignmentInputs.Dispose();
                EDIDAssignmentInputs = null;

                // The repository is disposed after the objects built on it, so none of them is
                // left holding a disposed repository during their own disposal.
                EDIDData?.Dispose();
                EDIDData = null;

                _edidLibraryController = null;
            }
            catch (Exception e)
            {
                ((LoggerService)LoggerInstance).WriteError(
                    new Exception("EDIDManagerVM, CleanUp :", e),
                    Category.Execution);
            }
        }
    }
}
