/*
 * Bindable state flags for an EDID input or output port: selection, enablement, EDID support, a
 * tooltip and a connected-status rule. Each setter raises change notification only when the value
 * actually changes, so same-value writes do not refresh bindings. The constructor writes most
 * backing fields directly, so no notifications fire during construction except for
 * ConnectedStatus, which goes through its setter. The input subclass adds a tab header on top of
 * the same flags.
 */
using System;
using RENRILIA.EDIDManager.II.Contracts.Flags;
using RENRILIA.Infrastructure.ViewModels;

// ReSharper disable once CheckNamespace
// ReSharper disable once IdentifierTypo

namespace RENRILIA.EDIDManager.II.VMs.Flags
{
    public class EDIDFlagsVM : ViewModelBase, IEDIDFlags
    {
        #region Fields
        private bool _IsSelected;
        private bool _IsEnabled;
        private bool _IsEDIDSupported;
        private string _ToolTip;
        /// <summary>
        /// Rule object reporting whether the port is connected; it is held here and disposed in
        /// CleanUp.
        /// </summary>
        private BusinessRule<bool> _ConnectedStatus;
        #endregion Fields


        #region Events
        /// <summary>
        /// Raised from the IsSelected setter on every real change, both to true and to false.
        /// </summary>
        public event EventHandler OnSelected;
        #endregion Events
        #region Properties
        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                if (_IsSelected != value)
                {
                    _IsSelected = value;
                    // OnSelected fires before PropertyChanged, so its handlers already see the new
                    // value while bound views have not yet been notified.
                    OnSelected?.Invoke(this, new EventArgs());
                    RaisePropertyChanged(() => IsSelected);
                }
            }
        }
        /// <summary>
        /// If Enabled = false;  Content (i.e. EDID Menu) attached to this Input/Output should be disabled as well.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                if (_IsEnabled != value)
                {
                    _IsEnabled = value;
                    RaisePropertyChanged(() => IsEnabled);
                }
            }
        }
        /// <summary>
        /// This Flag is used for EDID Editor. If this field is set to false, it means that this port on product is not supported. Only menu items in EDID editor will be disabled.
        /// </summary>
        public bool IsEDIDSupported
        {
            get
            {
                return _IsEDIDSupported;
            }
            set
            {
                if (_IsEDIDSupported != value)
                {
                    _IsEDIDSupported = value;
                    RaisePropertyChanged(() => IsEDIDSupported);
                }
            }
        }

        public string ToolTip
        {
            get
            {
                return _ToolTip;
            }
            set
            {
                if (_ToolTip != value)
                {
                    _ToolTip = value;
                    RaisePropertyChanged(() => ToolTip);
                }
            }
        }

        public BusinessRule<bool> ConnectedStatus
        {
            get
            {
                return _ConnectedStatus;
            }
            set
            {
                if (_ConnectedStatus != value)
                {
                    _ConnectedStatus = value;
                    RaisePropertyChanged(() => ConnectedStatus);
                }
            }
        }
        #endregion Properties
        #region Constructor

        public EDIDFlagsVM(BusinessRule<bool> connectedStatus = null,
                            bool isEnabled = true,
                            bool isSelected = false,
                            bool isEDIDSupported = true,
                            string toolTip = null)
        {
            // With no rule supplied, a default rule that always yields true is created, so a port
            // counts as connected unless the caller says otherwise.
            ConnectedStatus = connectedStatus ?? new BusinessRule<bool>("default: connected", () => true);
            // Backing fields are written directly so that construction raises neither
            // PropertyChanged nor OnSelected, even when isSelected is true.
            _IsEnabled = isEnabled;
            _IsSelected = isSelected;
            _IsEDIDSupported = isEDIDSupported;
            _ToolTip = toolTip;
        }
        #endregion Constructor
        #region CleanUp
        protected override void CleanUp()
        {
            base.CleanUp();
            // The rule is disposed before the reference is cleared; assigning null goes through
            // the setter and raises PropertyChanged, as does clearing ToolTip.
            ConnectedStatus?.Dispose();
            ConnectedStatus = null;
            ToolTip = null;
        }
        #endregion CleanUp

    }

    /// <summary>
    /// If the IsSelected property of parameter is set to true, XAML will show UI element (i.e. UserControl) at that parameter index.
    /// </summary>
    [Snippets.SnippetPropVM(propertyName = "Header", type = "string")]
    public class EDIDInputFlagsVM : EDIDFlagsVM, IEDIDInputFlags
    {
        #region Fields
        private string _Header;
        #endregion Fields
        #region Properties
        /// <summary>
        /// Header of each tab item.
        /// </summary>
        public string Header {
            get {
                return _Header;
            }
            set {
                if (_Header != value) {
                    _Header = value;
                    RaisePropertyChanged(() => Header);
                }
            }
        }
        #endregion Properties
        #region Constructor
        /// <summary>
        /// The tooltip is not forwarded to the base, so input flags always start with a null
        /// ToolTip, and the header falls back to a placeholder text when the caller passes none.
        /// </summary>
        public EDIDInputFlagsVM(BusinessRule<bool> connectedStatus = null,
                                bool isEnabled = true,
                                bool isSelected = false,
                                string header = "Sub-Input test header.",
                                bool isEDIDSupported = true) 
            : base(connectedStatus, isEnabled, isSelected, isEDIDSupported)
        {
            // Header is set through its property, unlike the base fields, so one PropertyChanged
            // for Header is raised during construction unless header is null.
            Header = header;
        }
        #endregion Constructor
    }
}
