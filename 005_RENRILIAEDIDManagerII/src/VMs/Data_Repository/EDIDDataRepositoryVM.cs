/*
 * Tracks the EDID Manager's current input, output and EDID file selections over input and output
 * collections supplied by the caller. It also exposes the EDID library lists: local and favorite
 * files come from EDIDLibrarySingleton, plus the table's factory slots when the controller allows
 * them. Choosing an output loads its EDID file into SelectedEDIDFile, and choosing an available or
 * favorite file clears the other two choices, so at most one source drives the current file.
 * Changes to the collections are forwarded both as property-change notifications and as this
 * class's own events. The Update methods swap a collection and move its handler, and CleanUp
 * unhooks both handlers and drops the selections.
 */
namespace RENRILIA.EDIDManager.II.VMs.Data_Repository
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;    

    using RENRILIA.EDIDManager.II.Contracts;
    using RENRILIA.EDIDManager.II.Contracts.IO;
    using RENRILIA.EDIDManager.II.Contracts.Controllers;
    using RENRILIA.EDIDManager.II.Helpers;
    using RENRILIA.EDIDManager.II.Singletons;

    using RENRILIA.Infrastructure.Conditions;
    using RENRILIA.Infrastructure.Control;
    using RENRILIA.Infrastructure.ViewModels;
    using RENRILIA.Infrastructure.CDA;
    using RENRILIA.Infrastructure.Helpers;
    using RENRILIA.EDIDManager.II.Services;

    /// <summary>
    /// The EDID data repository view model.
    /// </summary>
    internal class EDIDDataRepositoryVM : ViewModelBase, IEDIDDataRepositoryVM
    {
        #region Private Fields

        /// <summary>
        /// Backing fields for the selection properties; the setters below cascade into one another,
        /// so assign through the properties rather than these fields.
        /// </summary>
        private IEDIDInputVM _SelectedInput;
        private IEDIDOutputVM _SelectedOutput;
        private IEDIDVM _SelectedEDIDFile;
        private IEDIDVM _SelectedAvailableEDIDFile;
        private IEDIDVM _SelectedFavoriteEDIDFile;

        /// <summary>
        /// These are the instances whose CollectionChanged is subscribed; they are replaced by the
        /// Update methods and set to null in CleanUp, after which the collection getters return
        /// null.
        /// </summary>
        private ObservableCollection<IEDIDInputVM> _InputCollection;
        private ObservableCollection<IEDIDOutputVM> _OutputCollection;

        #endregion

        #region Commands

        /// <summary>
        /// Created in InitializeCommands at the end of the constructor; its receiver expects the
        /// view's list of selected outputs.
        /// </summary>
        public CommandControl OutputSelectionChangedCommand { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Called when [outputs selection changed].
        /// </summary>
        public event EventHandler OnOutputsSelectionChanged;

        /// <summary>
        /// Called when [EDID file selection changed].
        /// </summary>
        public event EventHandler OnEDIDFileSelectionChanged;

        /// <summary>
        /// Called when [input selection changed].
        /// </summary>
        public event EventHandler OnInputSelectionChanged;

        /// <summary>
        /// Called when [inputs collection changed].
        /// </summary>
        public event EventHandler<NotifyCollectionChangedEventArgs> OnInputsCollectionChanged;

        /// <summary>
        /// Called when [outputs collection changed].
        /// </summary>
        public event EventHandler<NotifyCollectionChangedEventArgs> OnOutputsCollectionChanged;

        #endregion       

        #region IEDIDDataRepositoryVM implementation

        /// <summary>
        /// Gets the edid library controller.
        /// </summary>
        private IEDIDLibraryController EDIDLibraryController { get; set; }
        
        /// <summary>
        /// Gets the connected condition.
        /// </summary>
        /// <value>The connected condition.</value>
        public ConditionDelegate ConnectedCondition { get; private set; }

        /// <summary>
        /// Gets or sets the selected input.
        /// </summary>
        /// <value>The selected input.</value>
        public IEDIDInputVM SelectedInput
        {
            get
            {
                return this._SelectedInput;
            }
            set
            {
                // Re-assigning the same input is a no-op, so neither PropertyChanged nor
                // OnInputSelectionChanged fires twice for one selection.
                if (this._SelectedInput == value)
                {
                    return;
                }

                this._SelectedInput = value;
                RaisePropertyChanged(() => this.SelectedInput);
                this.OnInputSelectionChanged?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Gets or sets the selected output.
        /// </summary>
        /// <value>The selected output.</value>
        public IEDIDOutputVM SelectedOutput
        {
            get
            {
                return this._SelectedOutput;
            }
            set
            {
                // Unlike the other setters there is no equality check, so every assignment,
                // including null or the same output, raises PropertyChanged; only a non-null value
                // changes the file selections.
                this._SelectedOutput = value;

                this.OnSelectedOutputChanged(value);

                RaisePropertyChanged(() => this.SelectedOutput);
            }
        }

        /// <summary>
        /// Loads the chosen output's EDID file as the current file and clears the library choices.
        /// A null output returns early, so deselecting an output leaves the file selections as they
        /// were.
        /// </summary>
        private void OnSelectedOutputChanged(IEDIDOutputVM newValue)
        {
            if (newValue == null)
            {
                return;
            }

            // If any link in this chain is null the result is null, which the SelectedEDIDFile
            // setter ignores, so the previously selected file stays current.
            this.SelectedEDIDFile = newValue.EDIDContent?.EDIDParameter?.EDID?.EDIDFile;
            // Assigning null to these two setters does not cascade back into SelectedOutput,
            // because their cascade only runs for non-null values.
            this.SelectedAvailableEDIDFile = null;
            this.SelectedFavoriteEDIDFile = null;
        }

        /// <summary>
        /// Filled in place by OutputSelectionChangedHandler without going through the setter, so
        /// consumers learn of changes through OnOutputsSelectionChanged rather than
        /// PropertyChanged.
        /// </summary>
        IList<IEDIDOutputVM> _SelectedOutputs = new List<IEDIDOutputVM>();

        /// <summary>
        /// Gets the selected outputs.
        /// </summary>
        /// <value>The selected outputs.</value>
        public IList<IEDIDOutputVM> SelectedOutputs
        {
            get
            {
                return this._SelectedOutputs;
            }
            private set
            {
                this._SelectedOutputs = value;
                RaisePropertyChanged(() => this.SelectedOutputs);
            }
        }

        /// <summary>
        /// Gets or sets the selected edid file.
        /// </summary>
        /// <value>The selected edid file.</value>
        public IEDIDVM SelectedEDIDFile
        {
            get
            {
                return this._SelectedEDIDFile;
            }
            set
            {
                // Null is ignored, so once a file is selected this property always holds the last
                // non-null file; there is no equality check, so setting the same file raises both
                // notifications again.
                if (value == null)
                    return;
                
                this._SelectedEDIDFile = value;
                RaisePropertyChanged(() => this.SelectedEDIDFile);
                this.OnEDIDFileSelectionChanged?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Gets or sets the selected available edid file.
        /// </summary>
        /// <value>The selected available edid file.</value>
        public IEDIDVM SelectedAvailableEDIDFile
        {
            get
            { return this._SelectedAvailableEDIDFile; }
            set
            {
                if (this._SelectedAvailableEDIDFile == value)
                {
                    return;
                }

                this._SelectedAvailableEDIDFile = value;

                // A non-null library choice becomes the current file and clears the output and
                // favorite choices. Those clearing assignments use null, so they stop early and
                // cannot loop back here. Example: with favorite F selected, choosing available A
                // sets SelectedEDIDFile to A, SelectedOutput to null and F to null.
                if (value != null)
                {
                    this.SelectedEDIDFile = value;
                    this.SelectedOutput = null;
                    this.SelectedFavoriteEDIDFile = null;
                }
                RaisePropertyChanged(() => this.SelectedAvailableEDIDFile);
            }
        }
        /// <summary>
        /// Gets or sets the selected favorite edid file.
        /// </summary>
        /// <value>The selected favorite edid file.</value>
        public IEDIDVM SelectedFavoriteEDIDFile
        {
            get
            {
                return this._SelectedFavoriteEDIDFile;
            }
            set
            {
                if (this._SelectedFavoriteEDIDFile == value)
                {
                    return;
                }

                this._SelectedFavoriteEDIDFile = value;

                // Mirrors the available-file setter: the favorite becomes the current file, and
                // the available and output choices are cleared.
                if (value != null)
                {
                    this.SelectedEDIDFile = value;
                    this.SelectedAvailableEDIDFile = null;
                    this.SelectedOutput = null;
                }

                RaisePropertyChanged(() => this.SelectedFavoriteEDIDFile);
            }
        }

        /// <summary>
        /// Gets the library storage mode.
        /// </summary>
        /// <value>The library storage mode.</value>
        public EDIDLibraryFolders LibraryScope
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the edid table.
        /// </summary>
        /// <value>The edid table.</value>
        public IEDIDTable EDIDTable { get; private set; }

        /// <summary>
        /// Gets the output EDID collection.
        /// </summary>
        /// <value>The output EDID collection.</value>
        public IEnumerable<IEDIDVM> OutputEDIDCollection
        {
            get
            {
                return this.GetOutputEDIDCollection();
            }
        }
      
        /// <summary>
        /// Snapshots the outputs with ToList and maps each one to its
        /// EDIDContent.EDIDParameter.EDID. Because Select is deferred, the mapping runs when the
        /// caller enumerates the result, not when the getter returns.
        /// </summary>
        private IEnumerable<IEDIDVM> GetOutputEDIDCollection()
        {
            return 
                this
                .OutputCollection
                .ToList()
                .Select
                (output => 
                {
                    return output.EDIDContent.EDIDParameter.EDID; 
                })
                .Cast<IEDIDVM>();                
        }
        /// <summary>
        /// Gets the available EDID collection.
        /// </summary>
        /// <value>The available EDID collection.</value>
        public IEnumerable<IEDIDVM> AvailableEDIDCollection
        {
            get
            {
                // Without factory defaults only the local library is listed; otherwise the local
                // EDIDs come first, followed by the table's factory slots. The constructor
                // guarantees at least one factory slot in that case.
                if (!this.EDIDLibraryController.AllowInternalFactoryDefaultEDIDs())
                    return this.GetLocalEDIDs();

                return this.GetLocalEDIDs().Concat(this.GetInternalDeviceFactoryEDIDs());
            }
        }

        private IEnumerable<IEDIDVM> GetLocalEDIDs()
        {
            // LibraryScope is read from the controller once, in the constructor, so later
            // controller changes do not affect this list.
            return EDIDLibrarySingleton.Instance.GetAvailableEDIDCollection(this.LibraryScope);
        }

        private IEnumerable<IEDIDVM> GetInternalDeviceFactoryEDIDs()
        {
            // Only the slot values are listed; the slot keys are not exposed here.
            return this.EDIDTable.FactoryEDIDSlots.Values.AsEnumerable();            
        }

        /// <summary>
        /// Gets the favorite EDID collection.
        /// </summary>
        /// <value>The favorite EDID collection.</value>
        public IEnumerable<IEDIDVM> FavoriteEDIDCollection
        {
            get
            {
               // Favorites are not filtered by LibraryScope, unlike the available list.
               return EDIDLibrarySingleton.Instance.GetFavoriteEDIDCollection();
            }
        }

        /// <summary>
        /// Gets the copy paste helper.
        /// </summary>
        /// <value>The copy paste helper.</value>
        public CopyPasteHelper CopyPasteHelper
        {
            get;
            private set;
        } = new CopyPasteHelper();

        /// <summary>
        /// Gets the input collection.
        /// </summary>
        /// <value>The input collection.</value>
        public IEnumerable<IEDIDInputVM> InputCollection
        {
            get
            {
                // Returns null, not an empty sequence, once CleanUp has cleared the field.
                if (this._InputCollection == null)
                    return default(IEnumerable<IEDIDInputVM>);

                // AsEnumerable returns the collection itself, so the caller enumerates the live
                // collection and sees later changes.
                lock (((System.Collections.ICollection)this._InputCollection).SyncRoot)
                    return this._InputCollection.AsEnumerable();
            }
        }

        /// <summary>
        /// Gets the output collection.
        /// </summary>
        /// <value>The output collection.</value>
        public IEnumerable<IEDIDOutputVM> OutputCollection
        {
            get
            {
                if (this._OutputCollection == null)
                    return default(IEnumerable<IEDIDOutputVM>);

                // Same pattern as InputCollection: null after CleanUp, otherwise the live output
                // collection.
                lock (((System.Collections.ICollection)this._OutputCollection).SyncRoot)
                    return this._OutputCollection.AsEnumerable();
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// The arguments are validated before any state is assigned, so a throwing constructor
        /// leaves no partly wired instance or subscribed handlers.
        /// </summary>
        public EDIDDataRepositoryVM(
            IEDIDLibraryController edidLibraryController
            , ConditionDelegate connectedCondition
            , IEDIDTable edidTable
            , ObservableCollection<IEDIDInputVM> inputs
            , ObservableCollection<IEDIDOutputVM> outputs)
        {
            if (edidLibraryController == null)
                throw new ArgumentNullException("The edidLibraryController parameter cannot be null.");

            if (connectedCondition == null)
                throw new ArgumentNullException("The connectedCondition parameter cannot be null.");

            if (edidTable == null)
                throw new ArgumentNullException("The edidTable parameter cannot be null.");            

            // A controller that allows factory defaults needs at least one factory slot, because
            // AvailableEDIDCollection appends these slots to the local list.
            if(edidLibraryController.AllowInternalFactoryDefaultEDIDs() &&
                !edidTable.FactoryEDIDSlots.Any() )
            {
                throw new ArgumentException("The FactoryEDIDSlots property count in edidTable parameter cannot be less 1, if the edidLibraryController.AllowInternalFactoryDefaultEDIDs() is true.");
            }
          
            if (inputs == null)
                throw new ArgumentNullException("The inputs parameter cannot be null.");

            if (outputs == null)
                throw new ArgumentNullException("The outputs parameter cannot be null.");


            this.EDIDLibraryController = edidLibraryController;
            // The library folder scope is captured once here and reused by every later
            // AvailableEDIDCollection call.
            this.LibraryScope = edidLibraryController.GetSupportedEDIDLibraryFolders();
            this.EDIDTable = edidTable;
            this.ConnectedCondition = connectedCondition;
            this._InputCollection = inputs;
            this._OutputCollection = outputs;

            // The first item is selected, or null for an empty collection. These setters run
            // before any subscriber can attach, so their events reach no handler. The first
            // output's EDID file also becomes SelectedEDIDFile through OnSelectedOutputChanged.
            this.SelectedInput = this._InputCollection.Any() ? this._InputCollection.FirstOrDefault() : default(IEDIDInputVM);
            this.SelectedOutput = this._OutputCollection.Any() ? this._OutputCollection.FirstOrDefault() : default(IEDIDOutputVM);

            //initialized events
            this.InitializeEvents();

            //initialized commands
            this.InitializeCommands();
        }
        #endregion
        /// <summary>
        /// Connects the command to OutputSelectionChangedHandler; until this runs,
        /// OutputSelectionChangedCommand is null.
        /// </summary>
        private void InitializeCommands()
        {
            this.OutputSelectionChangedCommand = new CommandControl();
            this.OutputSelectionChangedCommand.CommandReceiver = new CommandReceiverDelegate(this.OutputSelectionChangedHandler);
        }

        /// <summary>
        /// Rebuilds SelectedOutputs from the view's selection, keeping only outputs whose
        /// ConnectedStatus is true. Example: a selection of three outputs with one disconnected
        /// leaves two. The event still fires when nothing is kept.
        /// </summary>
        private void OutputSelectionChangedHandler(object obj)
        {
            this.SelectedOutputs?.Clear();

            // A null argument gives an empty selection, but a non-null argument that is not an
            // IList throws InvalidCastException.
            System.Collections.IList items = (System.Collections.IList)obj;

            if (items != null && items.Count > 0)
            {
                // foreach casts each item to IEDIDOutputVM, so an item of another type throws;
                // null items are skipped by the check below.
                foreach (IEDIDOutputVM output in items)
                {
                    if( output != null && 
                        output.EDIDContent.Flags.ConnectedStatus.Value)
                    {
                        this.SelectedOutputs?.Add(output);
                    }                        
                }
            }

            // Raised after SelectedOutputs is fully rebuilt, so handlers see the final list.
            this.OnOutputsSelectionChanged?.Invoke(this, new EventArgs());
        }

        private void InitializeEvents()
        {
            // Handlers attached here are moved by the Update methods when a collection is swapped
            // and removed in CleanUp.
            this._InputCollection.CollectionChanged += this.InputCollection_CollectionChanged;
            this._OutputCollection.CollectionChanged += this.OutputCollection_CollectionChanged;
        }

        /// <summary>
        /// Any item change is reported as an InputCollection property change, and the original
        /// arguments are passed through to OnInputsCollectionChanged.
        /// </summary>
        private void InputCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.RaisePropertyChanged(() => this.InputCollection);
            this.OnInputsCollectionChanged?.Invoke(this, e);
        }

        private void OutputCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Unlike UpdateOutputCollection, item changes do not raise PropertyChanged for
            // OutputEDIDCollection, although it is derived from the outputs.
            this.RaisePropertyChanged(() => this.OutputCollection);
            this.OnOutputsCollectionChanged?.Invoke(this, e);
        }      

        #region Public Methods      

        /// <summary>
        /// Raises the selected edid file.
        /// </summary>
        public void RaiseSelectedEDIDFile()
        {
            // Re-notifies all four selection properties without changing any value, so bindings
            // re-read them after changes made elsewhere.
            RaisePropertyChanged(() => this.SelectedEDIDFile);
            RaisePropertyChanged(() => this.SelectedFavoriteEDIDFile);
            RaisePropertyChanged(() => this.SelectedOutput);
            RaisePropertyChanged(() => this.SelectedAvailableEDIDFile);
        }

        /// <summary>
        /// Raises the input collection.
        /// </summary>
        public void RaiseInputCollection()
        {
            // Refreshes bindings to InputCollection without changing the collection.
            RaisePropertyChanged(() => this.InputCollection);
        }

        /// <summary>
        /// Updates the input collection.
        /// </summary>
        public void UpdateInputCollection(ObservableCollection<IEDIDInputVM> inputsCollection)
        {
            // Swaps in a new input collection, treating null as an empty collection. The handler
            // moves from the old collection to the new one under the old collection's SyncRoot.
            // The Replace event then carries the whole new and old collections as its item lists
            // and is raised outside the lock.
            ObservableCollection<IEDIDInputVM> oldInputs;
            lock (((System.Collections.ICollection)this._InputCollection).SyncRoot)
            {
                inputsCollection = inputsCollection ?? new ObservableCollection<IEDIDInputVM>();
                oldInputs = this._InputCollection;
                oldInputs.CollectionChanged -= this.InputCollection_CollectionChanged;
                this._InputCollection = inputsCollection;
                this._InputCollection.CollectionChanged += this.InputCollection_CollectionChanged;
            }

            this.OnInputsCollectionChanged?.Invoke(this, 
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, 
                inputsCollection, 
                oldInputs));

            // Only InputCollection is re-notified; SelectedInput is left as it is, even if it is
            // not in the new collection.
            this.RaiseInputCollection();            
        }

        /// <summary>
        /// Updates the output collection.
        /// </summary>
        public void UpdateOutputCollection(ObservableCollection<IEDIDOutputVM> outputsCollection)
        {
            // Same swap as UpdateInputCollection, but for outputs; the lock is taken on the
            // outgoing collection's SyncRoot.
            ObservableCollection<IEDIDOutputVM> oldOutputs;
            lock (((System.Collections.ICollection)this._OutputCollection).SyncRoot)
            {
                outputsCollection = outputsCollection ?? new ObservableCollection<IEDIDOutputVM>();
                oldOutputs = this._OutputCollection;
                oldOutputs.CollectionChanged -= this.OutputCollection_CollectionChanged;
                this._OutputCollection = outputsCollection;
                this._OutputCollection.CollectionChanged += this.OutputCollection_CollectionChanged;
            }

            this.OnOutputsCollectionChanged?.Invoke(this, 
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, 
                outputsCollection, 
                oldOutputs));


            // OutputEDIDCollection is derived from the outputs, so it is re-notified along with
            // OutputCollection; SelectedOutput is left unchanged.
            this.RaisePropertyChanged(() => this.OutputCollection);
            this.RaisePropertyChanged(() => this.OutputEDIDCollection);
        }
        #endregion     

        /// <summary>
        /// Unhooks and drops both collections, runs the base cleanup, then clears the selections,
        /// the selected-outputs list and the table.
        /// </summary>
        protected override void CleanUp()
        {
            try
            {
                // The unhooking and nulling are handed to DispatcherHelper.CheckBeginInvokeOnUI,
                // so they go through the UI dispatcher rather than running inline on another
                // thread.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    if (this._InputCollection != null)
                        this._InputCollection.CollectionChanged -= this.InputCollection_CollectionChanged;

                    if (this._OutputCollection != null)
                        this._OutputCollection.CollectionChanged -= this.OutputCollection_CollectionChanged;

                    _InputCollection = null;
                    _OutputCollection = null;
                });
            }
            catch (Exception ex)
            {
                // A failure here is logged rather than rethrown, so base.CleanUp and the resets
                // below still run.
                this.LoggerInstance.WriteError(
                    new Exception("EDIDBaseVM Dispose Exception for EDIDManager", ex));
            }

            base.CleanUp();

            // SelectedEDIDFile ignores null, so this assignment leaves its value in place; the
            // other setters accept null, and SelectedOutput raises PropertyChanged even if already
            // null.
            this.SelectedEDIDFile = null;
            this.SelectedFavoriteEDIDFile = null;
            this.SelectedAvailableEDIDFile = null;
            this.SelectedInput = null;
            this.SelectedOutput = null;

            // The list is cleared before the reference is dropped, so code still holding the old
            // list sees it empty. The null-conditional calls in OutputSelectionChangedHandler
            // tolerate the null reference afterwards.
            this.SelectedOutputs?.Clear();
            this.SelectedOutputs = null;
            // After this, GetInternalDeviceFactoryEDIDs cannot be used, since it reads
            // FactoryEDIDSlots from EDIDTable.
            this.EDIDTable = null;

        }
    }
}
