namespace RENRILIA.EDIDManager.II.VMs
{
    using Contracts;
    using Contracts.Filters;
    using Contracts.IO;
    using RENRILIA.Infrastructure.Control;
    using RENRILIA.Infrastructure.Conditions;
    using RENRILIA.Infrastructure.ViewModels;
    using RENRILIA.EDIDManager.II.VMs.Filters;
    using RENRILIA.EDIDManager.II.VMs.Menus;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;

    /// <summary>
    /// Implements the <see cref="RENRILIA.Infrastructure.ViewModels.ViewModelBase" />
    /// Implements the <see cref="RENRILIA.EDIDManager.II.Contracts.IEDIDOutputLibraryVM" />
    /// </summary>
    /// <seealso cref="RENRILIA.Infrastructure.ViewModels.ViewModelBase" />
    /// <seealso cref="RENRILIA.EDIDManager.II.Contracts.IEDIDOutputLibraryVM" />
    public class OutputLibraryVM : ViewModelBase, IEDIDOutputLibraryVM
    {
        #region Fields
        /// <summary>
        /// The edid filter
        /// </summary>
        private IEDIDFilterVM _edidFilterVM;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the output selection changed command.
        /// </summary>
        /// <value>The output selection changed command.</value>
        public CommandControl OutputSelectionChangedCommand { get; set; }

        /// <summary>
        /// Gets or sets the menu.
        /// </summary>
        /// <value>The menu.</value>
        public IMenuItem Menu { get; set; }

        /// <summary>
        /// Gets or sets the edid data.
        /// </summary>
        /// <value>The edid data.</value>
        public IEDIDDataRepositoryVM EDIDData { get; set; }

        /// <summary>
        /// Gets or sets the edid common timings vm.
        /// </summary>
        /// <value>The edid common timings vm.</value>
        public IEDIDCommonTimingsVM EDIDCommonTimingsVM { get; set; }

        /// <summary>
        /// Gets the filtered output ed ids.
        /// </summary>
        /// <value>The filtered output ed ids.</value>
        public IEnumerable<IEDIDOutputVM> FilteredOutputEDIDs
        {
            get
            {
                return EDIDData.OutputCollection.ToList().Where(output => this._edidFilterVM.ShouldFilter(output));
            }
        }

        /// <summary>
        /// Gets the is any output connected.
        /// </summary>
        /// <value>The is any output connected.</value>
        public ConditionDelegate IsAnyOutputConnected { get; protected set; }

        #endregion

        #region Member Functions
        /// <summary>
        /// Refreshes the filter.
        /// </summary>
        private void RefreshFilter()
        {
            this.RaisePropertyChanged(() => FilteredOutputEDIDs);
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="OutputLibraryVM"/> class.
        /// </summary>
        /// <param name="edidData">The edid data.</param>
        /// <param name="edidFilterVM">The edid filter vm.</param>
        /// <param name="edidCommonTimings">The edid common timings.</param>
        public OutputLibraryVM(IEDIDDataRepositoryVM edidData, IEDIDFilterVM edidFilterVM, IEDIDCommonTimingsVM edidCommonTimings = null)
        {
            this._edidFilterVM = edidFilterVM;
            this.EDIDData = edidData;
            this.EDIDCommonTimingsVM = edidCommonTimings;

            this.Init();
            this.InitEvents();
        }
        #endregion
        #region Overrides
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Init()
        {
            Menu = new OutputCopyPasteMenuVM(EDIDData, this._edidFilterVM, this.ResourceLocator);
            IsAnyOutputConnected = new ConditionDelegate(EvaluateOutputsConnectedCondition());
            InitOutputValueChangedTriggers();
            _edidFilterVM.OnSelectionChanged += EDIDFilterVM_OnSelectionChanged;
        }

        /// <summary>
        /// Initializes the output value changed triggers.
        /// </summary>
        private void InitOutputValueChangedTriggers()
        {
            foreach(var output in EDIDData.OutputCollection.ToList())
            {
                if (output == null)
                    continue;

                if (output.EDIDContent.Flags.ConnectedStatus != null)
                {
                    output.EDIDContent.Flags.ConnectedStatus.PropertyChanged += ConnectedStatus_PropertyChanged;
                }

                if(output.EDIDContent?.EDIDParameter?.EDID?.EDIDData != null)
                {
                    output.EDIDContent.EDIDParameter.EDID.EDIDData.OnModelValueChanged += EDIDData_OnModelValueChanged;
                }
            }

            IsAnyOutputConnected.RaiseConditionChanged();
            RefreshFilter();
        }

        /// <summary>
        /// Handles the PropertyChanged event of the ConnectedStatus control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void ConnectedStatus_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsAnyOutputConnected.RaiseConditionChanged();
        }

        /// <summary>
        /// Initializes the events.
        /// </summary>
        private void InitEvents()
        {
            EDIDData.OnOutputsCollectionChanged += EDIDData_OnOutputsCollectionChanged;
        }

        /// <summary>
        /// Handles the OnOutputsCollectionChanged event of the EDIDData control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void EDIDData_OnOutputsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var oldEDIDs = e.OldItems;
            if(oldEDIDs != null)
            {
                foreach(var old in oldEDIDs)
                {
                    var oldEDID = old as IEDIDOutputVM;

                    if(oldEDID != null)
                    {
                        if (oldEDID?.EDIDContent?.Flags?.ConnectedStatus != null)
                        {
                            oldEDID.EDIDContent.Flags.ConnectedStatus.PropertyChanged -= ConnectedStatus_PropertyChanged;
                        }

                        if (oldEDID.EDIDContent?.EDIDParameter?.EDID!=null)
                        {
                            oldEDID.EDIDContent.EDIDParameter.EDID.EDIDData.OnModelValueChanged -= EDIDData_OnModelValueChanged;
                        }
                    }
                }
            }

            var newEDIDs = e.NewItems;
            if(newEDIDs != null)
            {
                foreach(var named in newEDIDs)
                {
                    var namedEDID = named as IEDIDOutputVM;

                    if(namedEDID != null)
                    {
                        if (namedEDID?.EDIDContent?.Flags?.ConnectedStatus != null)
                        {
                            namedEDID.EDIDContent.Flags.ConnectedStatus.PropertyChanged += ConnectedStatus_PropertyChanged;
                        }

                        if(namedEDID.EDIDContent?.EDIDParameter?.EDID != null)
                        {
                            namedEDID.EDIDContent.EDIDParameter.EDID.EDIDData.OnModelValueChanged += EDIDData_OnModelValueChanged;
                        }
                    }
                }
            }

            IsAnyOutputConnected.RaiseConditionChanged();
            RefreshFilter();
        }

        /// <summary>
        /// Handles the OnModelValueChanged event of the EDIDData control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RENRILIA.Infrastructure.ViewModels.ParametersVM.ModelValueChangedArgs{byte[]}"/> instance containing the event data.</param>
        private void EDIDData_OnModelValueChanged(object sender, RENRILIA.Infrastructure.ViewModels.ParametersVM.ModelValueChangedArgs<byte[]> e)
        {
            RefreshFilter();
        }

        /// <summary>
        /// Handles the OnSelectionChanged event of the EDIDFilterVM control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="FilterColumnVM"/> instance containing the event data.</param>
        private void EDIDFilterVM_OnSelectionChanged(object sender, FilterColumnVM e)
        {
            RefreshFilter();
        }

        /// <summary>
        /// Evaluates the outputs connected condition.
        /// </summary>
        /// <returns>Func&lt;System.Boolean&gt;.</returns>
        private System.Func<bool> EvaluateOutputsConnectedCondition()
        {
            return new System.Func<bool>(() =>
            {
                return EDIDData.OutputCollection.ToList().Any(output => output.EDIDContent.Flags.IsEDIDSupported && output.EDIDContent.Flags.ConnectedStatus.Value);
            });
        }

        /// <summary>
        /// Cleanups this instance.
        /// </summary>
        protected override void CleanUp()
        {
            EDIDData.OnOutputsCollectionChanged -= EDIDData_OnOutputsCollectionChanged;
            foreach (var output in EDIDData.OutputCollection.ToList())
            {
                if (output?.EDIDContent?.Flags?.ConnectedStatus != null)
                {
                    output.EDIDContent.Flags.ConnectedStatus.PropertyChanged -= ConnectedStatus_PropertyChanged;
                }

                if (output?.EDIDContent?.EDIDParameter?.EDID?.EDIDData != null)
                {
                    output.EDIDContent.EDIDParameter.EDID.EDIDData.OnModelValueChanged -= EDIDData_OnModelValueChanged;
                }
            }
            _edidFilterVM.OnSelectionChanged -= EDIDFilterVM_OnSelectionChanged;

            base.CleanUp();

            IsAnyOutputConnected = null;

            Menu?.Dispose();
            Menu = null;
            EDIDData = null;
            _edidFilterVM = null;
        } 
        #endregion
    }
}
