namespace RENRILIA.EDIDManager.II.VMs
{
    using Contracts;
    using RENRILIA.Infrastructure.Control;
    using RENRILIA.Infrastructure.ViewModels;

    using Contracts.IO;

    /// <summary>
    /// Implements the <see cref="RENRILIA.Infrastructure.ViewModels.ViewModelBase" />
    /// Implements the <see cref="RENRILIA.EDIDManager.II.Contracts.IEDIDMatchOutputVM" />
    /// </summary>
    /// <seealso cref="RENRILIA.Infrastructure.ViewModels.ViewModelBase" />
    /// <seealso cref="RENRILIA.EDIDManager.II.Contracts.IEDIDMatchOutputVM" />
    public class MatchOutputVM : ViewModelBase, IEDIDMatchOutputVM
    {
        #region Properties
        /// <summary>
        /// Gets or sets the edid assignment inputs.
        /// </summary>
        /// <value>The edid assignment inputs.</value>
        private IEDIDAssignmentInputs _edidAssignmentInputs { get; set; }

        /// <summary>
        /// Gets or sets the edid assignment.
        /// </summary>
        /// <value>The edid assignment.</value>
        private IEDIDAssignment _edidAssignment { get; set; }

        /// <summary>
        /// Gets or sets the match output command.
        /// </summary>
        /// <value>The match output command.</value>
        public CommandControl MatchOutputCommand { get; set; }

        /// <summary>
        /// Gets or sets the edid data.
        /// </summary>
        /// <value>The edid data.</value>
        public IEDIDDataRepositoryVM EDIDData { get; set; }
        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="MatchOutputVM"/> class.
        /// </summary>
        /// <param name="edidData">The edid data.</param>
        /// <param name="edidAssignmentInputs">The edid assignment inputs.</param>
        /// <param name="edidAssignment">The edid assignment.</param>
        public MatchOutputVM(IEDIDDataRepositoryVM edidData, IEDIDAssignmentInputs edidAssignmentInputs, IEDIDAssignment edidAssignment)
        {
            EDIDData = edidData;

            this._edidAssignmentInputs = edidAssignmentInputs;
            this._edidAssignment = edidAssignment;

            this.Init();
        }

        #endregion

        #region Member Functions
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Init()
        {
            this.MatchOutputCommand = new CommandControl()
            {
                CommandReceiver = new CommandReceiverDelegate(this.MatchOutputHandler),
            };
        }

        /// <summary>
        /// Matches the output handler.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void MatchOutputHandler(object parameter)
        {
            this.MatchOutput();
        }

        /// <summary>
        /// Matches the output.
        /// </summary>
        /// <returns>Always <c>true</c>.</returns>
        public bool MatchOutput()
        {
            var toAssignInputs = this._edidAssignmentInputs.GetToAssignInputs();
            this._edidAssignment.AssignEDIDToInputs(EDIDData.EDIDTable.DefaultOutputEDIDSlot.Value, toAssignInputs);

            return true;
        }

        /// <summary>
        /// Cleanups this instance.
        /// </summary>
        protected override void CleanUp()
        {
            base.CleanUp();

            this._edidAssignment = null;
            this._edidAssignmentInputs = null;
            this.MatchOutputCommand = null;
            this.EDIDData = null;
        }

        #endregion
    }

}
