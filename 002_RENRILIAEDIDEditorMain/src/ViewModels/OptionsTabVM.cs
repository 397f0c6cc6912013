/*
 * Backs the options tab of an EDID editor: product name, product ID code and, for DisplayPort and
 * HDMI formats, the YCbCr 4:2:2 and 4:4:4 flags and the 10, 12 and 16-bit colour depth checkboxes,
 * including a 4:2:0 depth set. The constructor reads the EDID content into plain backing fields.
 * Each field is then exposed through a lazily created ParameterWrapperVM whose setter writes the
 * edit back into the VESA block, the CEA block or its HDMI vendor-specific blocks. The video
 * format passed in picks which of these paths runs. Apply validates the product ID, calls Save,
 * then the owner's callback; discard only calls the owner's callback.
 */
using RENRILIA.EDIDEditor.Main.Interfaces;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Conditions;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Helpers;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using Lanterex.Windows.Data.Validation.Rules;
using System;
using System.Windows.Controls;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    /// <summary>
    /// The setters write into the IEDIDContentDTO reference received by the constructor, not into a
    /// private copy of it.
    /// </summary>
    public class OptionsTabVM : DirtyableObserverVM, IEdidEditorTabsCommon
    {
        #region Private Members
        /// <summary>
        /// The EDID content being edited; every setter below writes into its VESA block or its CEA
        /// block.
        /// </summary>
        private IEDIDContentDTO _edidContentDTO;
        /// <summary>
        /// Callbacks supplied by the owner; each is invoked only when non-null, the apply one after
        /// Save and the discard one on its own.
        /// </summary>
        private Action _applyChanges;
        private Action _discardChanges;

        /// <summary>
        /// Backing values for the name and code wrappers; the wrapper getter lambdas read these,
        /// and the setters keep them in step with the descriptor and the vendor/product
        /// information.
        /// </summary>
        private string _productNameModel;
        private string _productIdCodeModel;

        /// <summary>
        /// These decide where the product name lives: a monitor descriptor is edited in place,
        /// while a dummy descriptor is replaced by a new monitor descriptor on the first name edit.
        /// </summary>
        private IMonitorDescriptor _monitorDescriptor;
        private IDummyDescriptor _dummyDescriptor;

        /// <summary>
        /// Fixed by the constructor; it picks the initialisation and the write path each setter
        /// takes, with VESA display parameters for DP and CEA blocks otherwise.
        /// </summary>
        private DetailedVideoFormat _videoFormat;
        /// <summary>
        /// Fetched from the service container at the end of the constructor and used only by the
        /// two command handlers.
        /// </summary>
        private ICurrentTabService _currentTabService;

        /// <summary>
        /// Set only by FindIf420RatesAvailable during construction and never reset, so it reflects
        /// the EDID as it was loaded.
        /// </summary>
        private bool _420RatesAvailable = false;

        /// <summary>
        /// Colour-space states; they stay false unless the format is DP or HDMI and the EDID
        /// reports support.
        /// </summary>
        private bool _yuv422Model = false;
        private bool _yuv444Model = false;

        /// <summary>
        /// Ordinary depth states, filled cumulatively: a deeper depth being present also sets every
        /// shallower one, so 12-bit support turns on both ten and twelve.
        /// </summary>
        private bool _tenBitCheckBoxModel = false;
        private bool _twelveBitCheckBoxModel = false;
        private bool _sixteenBitCheckBoxModel = false;

        /// <summary>
        /// These strings serve both as the DP ColorBitDepth value and as entries of the HDMI vendor
        /// block's ColorBitDepth list, so they must match what the model stores; "8" is only
        /// written for DP, when every depth box is cleared.
        /// </summary>
        private const string _eightBitString = "8";
        private const string _tenBitString = "10";
        private const string _twelveBitString = "12";
        private const string _sixteenBitString = "16";

        /// <summary>
        /// The 4:2:0 depth states, filled from the HDMI Forum block's DC30, DC36 and DC48 flags
        /// with the same cumulative rule.
        /// </summary>
        private bool _tenBitCheckBox420Model = false;
        private bool _twelveBitCheckBox420Model = false;
        private bool _sixteenBitCheckBox420Model = false;

        /// <summary>
        /// False when the EDID has neither a monitor nor a dummy descriptor, since the name then
        /// has nowhere to be written.
        /// </summary>
        private bool _isProductNameAvailable = false;

        #region CommandControl
        /// <summary>
        /// Created lazily by their properties; both are enabled only while IsDirty.
        /// </summary>
        private CommandControl _applyChangesCommand, _discardChangesCommand;
        #endregion CommandControl

        #region ParameterWrapperVM
        /// <summary>
        /// Filled lazily through InitializeParameterVM; a field stays null if its property is first
        /// read while this view model is disposed or disposing.
        /// </summary>
        private ParameterWrapperVM<string> _productName, _productIdCode;
        private ParameterWrapperVM<bool> _yuv422, _yuv444,
            _tenBitCheckBox, _twelveBitCheckBox, _sixteenBitCheckBox,
            _tenBitCheckBox420, _twelveBitCheckBox420, _sixteenBitCheckBox420;
        #endregion ParameterWrapperVM

        /// <summary>
        /// Cache for the HDMI Forum vendor block lookup, filled by the property of the same name.
        /// </summary>
        private ICEAHDMIForumVendorSpecificDataBlock _cEAHDMIForumVendorSpecificDataBlock;
        #endregion Private Members

        #region Public Constructors
        /// <summary>
        /// Order matters here: ResourceLocator must be set before InitializeValidationRules reads a
        /// resource string, and InitializeVariables fills the backing fields before any wrapper is
        /// created.
        /// </summary>
        public OptionsTabVM(DetailedVideoFormat videoFormat, IEDIDContentDTO edidContentDTO, Action applyChanges, Action discardChanges)
        {
            _videoFormat = videoFormat;
            _edidContentDTO = edidContentDTO;
            _applyChanges = applyChanges;
            _discardChanges = discardChanges;
            ResourceLocator = Infrastructure.Resources.ResourceLocatorDefault.Instance;

            InitializeVariables();

            //initialize validation rules
            InitializeValidationRules();

            // Colour-space and depth wrappers are initialised and added only for DP 1.1, 1.2, 1.4
            // and HDMI 1.3 to 2.1.
            if (IsHdmiOrDp)
            {
                InitializeColorspaceVariables();
                InitializeColorBitDepthVariables();
            }

            // ProductIdCode already exists at this point because InitializeValidationRules created
            // it; name and code are added for every format.
            Add(ProductName);
            Add(ProductIdCode);

            // The handler only refreshes the command enable conditions, so it is attached after
            // everything else is set up.
            SubscribeToEvents();

            _currentTabService = Infrastructure.Services.ServiceContainer.Instance.GetService<ICurrentTabService>();
        }
        #endregion Public Constructors

        #region Private Methods
        private void InitializeVariables()
        {
            // The product code is copied whatever descriptors exist; only the name depends on the
            // descriptor lookup.
            _productIdCodeModel = _edidContentDTO.VESABlock.VendorProductInformation.ProductCode;

            // Both lookups always run; when both descriptors exist the monitor descriptor takes
            // precedence below.
            _dummyDescriptor = Model.DescriptorHelper.GetDescriptor(_edidContentDTO.VESABlock.Descriptors, typeof(IDummyDescriptor)) as IDummyDescriptor;
            _monitorDescriptor = Model.DescriptorHelper.GetDescriptor(_edidContentDTO.VESABlock.Descriptors, typeof(IMonitorDescriptor)) as IMonitorDescriptor;

            if (_monitorDescriptor != null)
            {
                _isProductNameAvailable = true;
                _productNameModel = _monitorDescriptor.MonitorName;
            }
            else if (_dummyDescriptor != null)
            {
                _isProductNameAvailable = true;
                // A dummy descriptor carries no name, so the field starts empty but stays
                // editable, because SetProductName can turn the dummy into a monitor descriptor.
                _productNameModel = string.Empty;
            }
            else
                _isProductNameAvailable = false;
        }

        private void InitializeColorspaceVariables()
        {
            // DP formats read the flags from the VESA 1.4 display parameters' colour-space list;
            // other formats read the CEA DisplaySupport, and with neither source both flags stay
            // false.
            if (IsDP11Or12Or14)
            {
                var vesaV14 = _edidContentDTO.VESABlock.DisplayParameters as IEDIDv14DisplayParameters;
                if (vesaV14 != null)
                {
                    foreach (var colorSpaceValue in vesaV14.ColorSpace.ColorSpaces)
                    {
                        if (colorSpaceValue == ColorSpaceValue.YCbCr422)
                            _yuv422Model = true;
                        else if (colorSpaceValue == ColorSpaceValue.YCbCr444)
                            _yuv444Model = true;
                    }
                }
            }
            else if (_edidContentDTO.CEABlock != null)
            {
                // Only Supported.Yes counts as checked; any other Supported value maps to false.
                _yuv422Model = _edidContentDTO.CEABlock.DisplaySupport.YCbCr422 == Supported.Yes ? true : false;
                _yuv444Model = _edidContentDTO.CEABlock.DisplaySupport.YCbCr444 == Supported.Yes ? true : false;
            }

            // HDMI 1.3 passes IsHdmiOrDp but is skipped here, so its 4:2:0 flag stays false.
            if (IsHdmi14Or20Or21)
            {
                FindIf420RatesAvailable();
            }

            Add(Yuv422);
            Add(Yuv444);
        }

        private void InitializeColorBitDepthVariables()
        {
            // DP keeps one depth string, and the switch expands it into cumulative boxes: "12"
            // checks ten and twelve but not sixteen, while "8", null or any other string leaves
            // all three cleared.
            if (IsDP11Or12Or14)
            {
                var vesaV14DisplayParameters = _edidContentDTO.VESABlock.DisplayParameters as IEDIDv14DisplayParameters;
                var bitDepth = vesaV14DisplayParameters != null ? vesaV14DisplayParameters.ColorBitDepth : null;
                switch (bitDepth)
                {
                    case _tenBitString:
                        _tenBitCheckBoxModel = true;
                        break;
                    case _twelveBitString:
                        _tenBitCheckBoxModel = true;
                        _twelveBitCheckBoxModel = true;
                        break;
                    case _sixteenBitString:
                        _tenBitCheckBoxModel = true;
                        _twelveBitCheckBoxModel = true;
                        _sixteenBitCheckBoxModel = true;
                        break;
                }
            }
            else if (_edidContentDTO.CEABlock != null)
            {
                // HDMI keeps a list of depth strings; each listed depth sets itself and every
                // shallower box, so a list holding only "16" still checks all three.
                var hdmiVSDB = FindCEAHDMIVendorSpecificDataBlock();
                if (hdmiVSDB != null)
                {
                    if (hdmiVSDB.ColorBitDepth.Contains(_tenBitString))
                        _tenBitCheckBoxModel = true;
                    if (hdmiVSDB.ColorBitDepth.Contains(_twelveBitString))
                    {
                        _tenBitCheckBoxModel = true;
                        _twelveBitCheckBoxModel = true;
                    }
                    if (hdmiVSDB.ColorBitDepth.Contains(_sixteenBitString))
                    {
                        _tenBitCheckBoxModel = true;
                        _twelveBitCheckBoxModel = true;
                        _sixteenBitCheckBoxModel = true;
                    }
                }


                // Read through the caching property; the 4:2:0 wrappers are added only when an
                // HDMI Forum block exists.
                var hdmiForumBlock = CEAHDMIForumVendorSpecificDataBlock;
                if (hdmiForumBlock != null)
                {
                    // Same cumulative rule for the Forum flags: DC36 alone still checks both the
                    // ten and twelve 4:2:0 boxes.
                    if (hdmiForumBlock.DC30Bit420 == Supported.Yes)
                        _tenBitCheckBox420Model = true;
                    if (hdmiForumBlock.DC36Bit420 == Supported.Yes)
                    {
                        _tenBitCheckBox420Model = true;
                        _twelveBitCheckBox420Model = true;
                    }

                    if (hdmiForumBlock.DC48Bit420 == Supported.Yes)
                    {
                        _tenBitCheckBox420Model = true;
                        _twelveBitCheckBox420Model = true;
                        _sixteenBitCheckBox420Model = true;
                    }
                    Add(TenBitCheckBox420);
                    Add(TwelveBitCheckBox420);
                    Add(SixteenBitCheckBox420);
                };
            }
            
            // The ordinary depth wrappers are added for every DP or HDMI format, even when no HDMI
            // vendor block exists for them to write to.
            Add(TenBitCheckBox);
            Add(TwelveBitCheckBox);
            Add(SixteenBitCheckBox);
        }

        private void FindIf420RatesAvailable()
        {
            // Either a 4:2:0 capability map with at least one SVD index or a 4:2:0 video data
            // block with at least one descriptor is enough; empty blocks of either kind don't
            // count.
            if (_edidContentDTO.CEABlock != null && _edidContentDTO.CEABlock.DataBlocks != null)
            {
                foreach (var dataBlock in _edidContentDTO.CEABlock.DataBlocks)
                {
                    var cap420DB = dataBlock as ICEAYCbCr420CapabilityMapDataBlock;
                    if (cap420DB != null && cap420DB.ShortVideoDescriptorIndexes.Count != 0)
                    {
                        _420RatesAvailable = true;
                    }

                    var video420DB = dataBlock as ICEAYCbCr420VideoDataBlock;
                    if (video420DB != null && video420DB.ShortVideoDescriptors.Count != 0)
                    {
                        _420RatesAvailable = true;
                    }
                }
            }
        }

        private void InitializeValidationRules()
        {
            //intialize ProductIdCode
            var illegalCharsForProductId = new System.Collections.Generic.List<char>("GHIJKLMNOPQRSTUVWXYZ" +
                                                                           "ghijklmnopqrstuvwxyz" +
                                                                           "!&@#$%^|*()_+=-\\`~[]{ };':<>,/?.\"".ToCharArray()).ToArray();
            var invalidCharMessage = ResourceLocator.GetResourceString("Validation_InvalidCharMessage_ProductId");

            // ProductIdCode is only null when the view model is already disposed or disposing; in
            // that case no rules are attached.
            if (ProductIdCode != null)
            {
                ProductIdCode.Validation.Rules.Add(new LiveNameValidationRule("Product Id", 4u, 4u));
                ProductIdCode.Validation.CustomInvalidCharMessage = invalidCharMessage;
                ProductIdCode.Validation.InvalidCharacters = illegalCharsForProductId;
            }
        }

        //subscribe to events from other models
        private void SubscribeToEvents()
        {
            //add handler in PropertyChanged event
            this.PropertyChanged += (s, e) =>
            {
                // The names come from CETimingsTabVM's IsSavable and IsDirty members via
                // PropertyHelper and are compared with this object's own notifications, so a
                // change of either state makes both commands recheck their IsDirty condition.
                if (e.PropertyName == PropertyHelper.GetPropertyName<CETimingsTabVM>(o => o.IsSavable) ||
                    e.PropertyName == PropertyHelper.GetPropertyName<CETimingsTabVM>(o => o.IsDirty))
                {
                    ApplyChangesCommand.EnableConditions.RaiseConditionsChanged();
                    DiscardChangesCommand.EnableConditions.RaiseConditionsChanged();
                }
            };
        }

        /// <summary>
        /// Initialize the parameter view model.
        /// </summary>
        /// <typeparam name="T">Type of the data</typeparam>
        /// <param name="setValueAction">Action that will set the value.</param>
        /// <param name="getValue">Function that will get the value.</param>
        /// <returns>A dirtyable parameter wrapper view model, or null if this view model is disposed or disposing.</returns>
        private ParameterWrapperVM<T> InitializeParameterVM<T>(Action<T> setValueAction, Func<T> getValue)
        {
            // Returning null leaves the calling property's field null, so its null-coalescing
            // getter tries again on the next access.
            if (IsDisposed || IsDisposing) { return null; }

            // Every wrapper this class exposes is created here, each with IsDirtyable set.
            var result = Disposable(new ParameterWrapperVM<T>(setValueAction, getValue));
            result.IsDirtyable = true;
            return result;
        }

        /// <summary>
        /// True for DP 1.1, 1.2 and 1.4 and for HDMI 1.3 to 2.1; the constructor uses it to gate
        /// the colour-space and depth setup.
        /// </summary>
        public bool IsHdmiOrDp
        {
            get { return _videoFormat == DetailedVideoFormat.DisplayPortVersion11 ||
                         _videoFormat == DetailedVideoFormat.DisplayPortVersion12 ||
                         _videoFormat == DetailedVideoFormat.DisplayPortVersion14 ||
                         _videoFormat == DetailedVideoFormat.HDMIv13 ||
                         _videoFormat == DetailedVideoFormat.HDMIv14 ||
                         _videoFormat == DetailedVideoFormat.HDMIv20 ||
                         _videoFormat == DetailedVideoFormat.HDMIv21; }
        }

        /// <summary>
        /// Gates the 4:2:0 availability scan during colour-space setup.
        /// </summary>
        public bool IsHdmi14Or20Or21
        {
            get { return _videoFormat == DetailedVideoFormat.HDMIv14 ||
                         _videoFormat == DetailedVideoFormat.HDMIv20 ||
                         _videoFormat == DetailedVideoFormat.HDMIv21; }
        }

        public bool IsHdmi20Or21
        {
            get { return _videoFormat == DetailedVideoFormat.HDMIv20 ||
                         _videoFormat == DetailedVideoFormat.HDMIv21; }
        }

        public bool IsHdmi21
        {
            get { return _videoFormat == DetailedVideoFormat.HDMIv21; }
        }

        /// <summary>
        /// Selects the VESA display-parameter path in the colour-space and depth setters instead of
        /// the CEA path.
        /// </summary>
        public bool IsDP11Or12Or14
        {
            get { return _videoFormat == DetailedVideoFormat.DisplayPortVersion11 ||
                         _videoFormat == DetailedVideoFormat.DisplayPortVersion12 ||
                         _videoFormat == DetailedVideoFormat.DisplayPortVersion14; }
        }

        public bool IsDP12OrDP14OrHdmi20OrHdmi21
        {
            get { return _videoFormat == DetailedVideoFormat.DisplayPortVersion12 ||
                         _videoFormat == DetailedVideoFormat.DisplayPortVersion14 ||
                         _videoFormat == DetailedVideoFormat.HDMIv20 ||
                         _videoFormat == DetailedVideoFormat.HDMIv21; }
        }

        /// <summary>
        /// Fixed after construction; see FindIf420RatesAvailable.
        /// </summary>
        public bool Is420RatesAvailable { get { return _420RatesAvailable; } }

        public bool IsProductNameAvailable { get { return _isProductNameAvailable; } }

        /// <summary>   Validate the product id code input. </summary>
        ///
        /// <returns>   True if inputs valid else false. </returns>
        private bool ValidateInputs()
        {
           // Only the product ID code is checked; the name and the checkbox wrappers never block
           // apply.
           return ProductIdCode.IsSavable;
        }

        private void ApplyChangesAndUpdateTabIndex(object obj)
        {
            // The command path sets the current tab index to 4 before applying, while a direct
            // call to ApplyChanges skips this.
            _currentTabService.IndexOfCurrentTab = 4;
            ApplyChanges(obj);
        }
        #endregion Private Methods

        #region IEDIDEditorTabsCommon Implementation
        public void ApplyChanges(object o)
        {
            // An invalid product ID aborts without notice: nothing is saved and the apply callback
            // isn't invoked.
            if (!ValidateInputs()) { return; }
            Save();
            if (_applyChanges != null) { _applyChanges.Invoke(); }
        }

        public CommandControl ApplyChangesCommand
        {
            get
            {
                // Created on first access and then reused for the life of the view model.
                return _applyChangesCommand ?? (_applyChangesCommand = InitializeApplyChangesCommand());
            }
        }
        private CommandControl InitializeApplyChangesCommand()
        {
            var result = new CommandControl
            {
                CommandReceiver = new CommandReceiverDelegate(ApplyChangesAndUpdateTabIndex)
            };

            // Enabled only while IsDirty; the PropertyChanged handler raises the condition change
            // so the state is rechecked.
            result.EnableConditions.AddCondition(new ConditionDelegate(() => IsDirty));

            return result;
        }

        public CommandControl DiscardChangesCommand
        {
            get
            {
                return _discardChangesCommand ?? (_discardChangesCommand = InitializeDiscardChangesCommand());
            }
        }
        private CommandControl InitializeDiscardChangesCommand()
        {
            var result = new CommandControl
            {
                CommandReceiver = new CommandReceiverDelegate(DiscardChanges)
            };

            result.EnableConditions.AddCondition(new ConditionDelegate(() => IsDirty));

            return result;
        }

        /// <summary>
        /// Discard only sets the tab index and calls the owner's callback; the backing fields are
        /// not reset here.
        /// </summary>
        private void DiscardChanges(object obj)
        {
            _currentTabService.IndexOfCurrentTab = 4;

            if (_discardChanges != null) { _discardChanges.Invoke(); }
        }
        #endregion IEDIDEditorTabsCommon Implementation

        #region ParameterWrapperVM Properties
        /// <summary>
        /// Gets or sets the ProductName associated with this options tab VM.
        /// </summary>
        public ParameterWrapperVM<string> ProductName
        {
            get
            {
                // The getter lambda reads the backing field at call time, so it sees whatever
                // SetProductName stored last.
                return _productName ?? (_productName = InitializeParameterVM(SetProductName, () => _productNameModel));
            }
        }

        private void SetProductName(string value)
        {
            _productNameModel = value;
            if (_monitorDescriptor != null)
            {
                _monitorDescriptor.MonitorName = value;
            }
            else if(_dummyDescriptor != null)
            {
                // First edit when only a dummy descriptor exists: a monitor descriptor is built at
                // the dummy's address with both flags zero and put into the dummy's slot. Later
                // edits take the branch above because _monitorDescriptor is now set.
                _monitorDescriptor = new MonitorDescriptor();
                _monitorDescriptor.IsRequired = 0;
                _monitorDescriptor.IsReserved = 0;
                _monitorDescriptor.MonitorName = value;
                _monitorDescriptor.DescriptorAddress = _dummyDescriptor.DescriptorAddress;

                int dummyDescriptorIndex = _edidContentDTO.VESABlock.Descriptors.IndexOf(_dummyDescriptor);

                // Removing and inserting at the same index keeps the order, so a dummy at index 2
                // of four descriptors is replaced at index 2 and the rest stay in place.
                _edidContentDTO.VESABlock.Descriptors.RemoveAt(dummyDescriptorIndex);
                _edidContentDTO.VESABlock.Descriptors.Insert(dummyDescriptorIndex, _monitorDescriptor as IDescriptor);
            }
        }

        /// <summary>
        /// Gets or sets the ProductIdCode associated with this options tab VM.
        /// </summary>
        public ParameterWrapperVM<string> ProductIdCode
        {
            get
            {
                return _productIdCode ?? (_productIdCode = InitializeParameterVM(SetProductIdCode, () => _productIdCodeModel));
            }
        }

        private void SetProductIdCode(string value)
        {
            // The format is checked by the validation rules attached in InitializeValidationRules,
            // not here.
            _productIdCodeModel = value;
            _edidContentDTO.VESABlock.VendorProductInformation.ProductCode = value;
        }

        /// <summary>
        /// Gets or sets the Yuv422 associated with this options tab VM.
        /// </summary>
        public ParameterWrapperVM<bool> Yuv422
        {
            get
            {
                return _yuv422 ?? (_yuv422 = InitializeParameterVM(SetYuv422, () => _yuv422Model));
            }
        }

        private void SetYuv422(bool value)
        {
            _yuv422Model = value;
            //refer CQ11068, DP1.1, 1.2 and 1.3 dont have a CEA extension
            if (IsDP11Or12Or14)
            {
                if (value)
                {
                    if (!IsColorSpacePresent(ColorSpaceValue.YCbCr422))
                        AddColorSpaceInVesa(ColorSpaceValue.YCbCr422);
                }
                else
                {
                    if (IsColorSpacePresent(ColorSpaceValue.YCbCr422))
                        RemoveColorSpaceInVesa(ColorSpaceValue.YCbCr422);
                }
            }
            
            // Independent of the format branch: whenever a CEA block exists, its DisplaySupport
            // flag is written as well.
            if (_edidContentDTO.CEABlock != null)
                _edidContentDTO.CEABlock.DisplaySupport.YCbCr422 = value ? Supported.Yes : Supported.No;
        }

        /// <summary>
        /// Gets or sets the Yuv444 associated with this options tab VM.
        /// </summary>
        public ParameterWrapperVM<bool> Yuv444
        {
            get
            {
                return _yuv444 ?? (_yuv444 = InitializeParameterVM(SetYuv444, () => _yuv444Model));
            }
        }

        private void SetYuv444(bool value)
        {
            _yuv444Model = value;
            //refer CQ11068, DP1.1, 1.2 and 1.3 dont have a CEA extension
            if (IsDP11Or12Or14)
            {
                if (value)
                {
                    if (!IsColorSpacePresent(ColorSpaceValue.YCbCr444))
                        AddColorSpaceInVesa(ColorSpaceValue.YCbCr444);
                }
                else
                {
                    if (IsColorSpacePresent(ColorSpaceValue.YCbCr444))
                        RemoveColorSpaceInVesa(ColorSpaceValue.YCbCr444);
                }
            }

            // Besides DisplaySupport, the HDMI vendor block's IsYUV444Supported follows the box:
            // unchecking always clears it, while checking sets it only when the block already
            // lists a 10, 12 or 16-bit depth, and otherwise leaves it as it was.
            if (_edidContentDTO.CEABlock != null)
            {
                _edidContentDTO.CEABlock.DisplaySupport.YCbCr444 = value ? Supported.Yes : Supported.No;
                var cEAHDMIVSDB = FindCEAHDMIVendorSpecificDataBlock();
                if (cEAHDMIVSDB != null)
                {
                    if (!value)
                    {
                        cEAHDMIVSDB.IsYUV444Supported = Supported.No;
                    }
                    else
                    {
                        //refer CQ11068
                        if (cEAHDMIVSDB.ColorBitDepth.Contains(_tenBitString) || cEAHDMIVSDB.ColorBitDepth.Contains(_twelveBitString) || cEAHDMIVSDB.ColorBitDepth.Contains(_sixteenBitString))
                            cEAHDMIVSDB.IsYUV444Supported = Supported.Yes;
                    }
                }
            }
        }

        private bool IsColorSpacePresent(ColorSpaceValue colorSpaceValue)
        {
            // These three helpers expect the display parameters to be the v1.4 kind; they are
            // called only on the DP path.
            return (_edidContentDTO.VESABlock.DisplayParameters as IEDIDv14DisplayParameters).ColorSpace.ColorSpaces.Contains(colorSpaceValue);
        }

        private void AddColorSpaceInVesa(ColorSpaceValue colorSpaceValue)
        {
            (_edidContentDTO.VESABlock.DisplayParameters as IEDIDv14DisplayParameters).ColorSpace.ColorSpaces.Add(colorSpaceValue);
        }

        private void RemoveColorSpaceInVesa(ColorSpaceValue colorSpaceValue)
        {
            (_edidContentDTO.VESABlock.DisplayParameters as IEDIDv14DisplayParameters).ColorSpace.ColorSpaces.Remove(colorSpaceValue);
        }

        /// <summary>
        /// Gets or sets the TenBitCheckBox associated with this options tab VM.
        /// </summary>
        public ParameterWrapperVM<bool> TenBitCheckBox
        {
            get
            {
                return _tenBitCheckBox ?? (_tenBitCheckBox = InitializeParameterVM(SetTenBitCheckBox, () => _tenBitCheckBoxModel));
            }
        }

        private void SetTenBitCheckBox(bool value)
        {
            // Each depth setter stores its own box, then passes its depth string to
            // SetBitCheckBoxInDto.
            _tenBitCheckBoxModel = value;
            SetBitCheckBoxInDto(value, _tenBitString);
        }

        /// <summary>
        /// Gets or sets the TwelveBitCheckBox associated with this options tab VM.
        /// </summary>
        public ParameterWrapperVM<bool> TwelveBitCheckBox
        {
            get
            {
                return _twelveBitCheckBox ?? (_twelveBitCheckBox = InitializeParameterVM(SetTwelveBitCheckBox, () => _twelveBitCheckBoxModel));
            }
        }

        private void SetTwelveBitCheckBox(bool value)
        {
            _twelveBitCheckBoxModel = value;
            SetBitCheckBoxInDto(value, _twelveBitString);
        }

        /// <summary>
        /// Gets or sets the SixteentBitCheckBox associated with this options tab VM.
        /// </summary>
        public ParameterWrapperVM<bool> SixteenBitCheckBox
        {
            get
            {
                return _sixteenBitCheckBox ?? (_sixteenBitCheckBox = InitializeParameterVM(SetSixteentCheckBox, () => _sixteenBitCheckBoxModel));
            }
        }

        private void SetSixteentCheckBox(bool value)
        {
            _sixteenBitCheckBoxModel = value;
            SetBitCheckBoxInDto(value, _sixteenBitString);
        }

        private void SetBitCheckBoxInDto(bool checkStatus, string colorBitDepthValue)
        {
            // DP writes one depth value into the VESA parameters; HDMI edits the vendor block's
            // depth list, and does nothing when there is no such block.
            if (IsDP11Or12Or14)
            {
                SetColorBitDepthForDP(checkStatus, colorBitDepthValue);
            }
            else
            {
                var hdmiVSDB = FindCEAHDMIVendorSpecificDataBlock();
                if (hdmiVSDB == null) { return; }
                // Checking a depth adds it and every shallower one, so checking 16 leaves the list
                // holding 16, 12 and 10; entries already present are skipped.
                if (checkStatus)
                {
                    //check which checkbox has changed and update the color bit depth here(these are checkboxes for hdmi1.4, for 20 and 21 we have combo)
                    if (colorBitDepthValue == _sixteenBitString)
                    {
                        AddColorBitDepthItem(hdmiVSDB, _sixteenBitString);
                        AddColorBitDepthItem(hdmiVSDB, _twelveBitString);
                        AddColorBitDepthItem(hdmiVSDB, _tenBitString);
                    }
                    else if (colorBitDepthValue == _twelveBitString)
                    {
                        AddColorBitDepthItem(hdmiVSDB, _twelveBitString);
                        AddColorBitDepthItem(hdmiVSDB, _tenBitString);
                    }
                    else if (colorBitDepthValue == _tenBitString)
                    {
                        AddColorBitDepthItem(hdmiVSDB, _tenBitString);
                    }
                    //refer CQ11068
                    hdmiVSDB.IsYUV444Supported = _edidContentDTO.CEABlock.DisplaySupport.YCbCr444;
                }
                else
                {
                    // Unchecking removes only that depth, and only when no deeper box still needs
                    // it; with no deep depth left, 4:4:4 deep-colour support is cleared, and
                    // otherwise it mirrors DisplaySupport.
                    CheckRemoveConditionForColorBitDepthItemAndRemove(hdmiVSDB, colorBitDepthValue);

                    if (!hdmiVSDB.ColorBitDepth.Contains(_tenBitString) &&
                       !hdmiVSDB.ColorBitDepth.Contains(_twelveBitString) &&
                       !hdmiVSDB.ColorBitDepth.Contains(_sixteenBitString))
                        hdmiVSDB.IsYUV444Supported = Supported.No;
                    else
                        hdmiVSDB.IsYUV444Supported = _edidContentDTO.CEABlock.DisplaySupport.YCbCr444;
                }
            } 
        }

        private void SetColorBitDepthForDP(bool checkStatus, string colorBitDepthValue)
        {
            // Display parameters of another kind have no depth field to edit, so the call is
            // ignored.
            if (!(_edidContentDTO.VESABlock.DisplayParameters is IEDIDv14DisplayParameters)) { return; }
            // The stored depth is parsed as an integer; Convert.ToInt32 gives 0 for a null string,
            // so any check then raises it.
            var colorBitDepthDP = Convert.ToInt32((_edidContentDTO.VESABlock.DisplayParameters as IEDIDv14DisplayParameters).ColorBitDepth);
            var currentColrBitDepthConvertedToInt = Convert.ToInt32(colorBitDepthValue);
            if (checkStatus)
            {
                // Checking never lowers the depth: with "12" stored, checking 10 changes nothing,
                // while with "10" stored, checking 16 writes "16".
                if (colorBitDepthDP >= currentColrBitDepthConvertedToInt)
                    return;

                (_edidContentDTO.VESABlock.DisplayParameters as IEDIDv14DisplayParameters).ColorBitDepth = colorBitDepthValue;
            }
            else
            {
                // Unchecking a box below the stored depth changes nothing, as when 10 is unchecked
                // while "16" is stored. Otherwise the depth is recomputed from the highest box
                // whose Value is true, falling back to "8".
                if (colorBitDepthDP > currentColrBitDepthConvertedToInt)
                    return;
                //refer CQ11068
                if (SixteenBitCheckBox.Value)
                    (_edidContentDTO.VESABlock.DisplayParameters as IEDIDv14DisplayParameters).ColorBitDepth = _sixteenBitString;
                else if (TwelveBitCheckBox.Value)
                    (_edidContentDTO.VESABlock.DisplayParameters as IEDIDv14DisplayParameters).ColorBitDepth = _twelveBitString;
                else if (TenBitCheckBox.Value)
                    (_edidContentDTO.VESABlock.DisplayParameters as IEDIDv14DisplayParameters).ColorBitDepth = _tenBitString;
                else
                    (_edidContentDTO.VESABlock.DisplayParameters as IEDIDv14DisplayParameters).ColorBitDepth = _eightBitString;
            }
        }

        /// <summary>
        /// Keeps the list free of duplicates and accepts a null block.
        /// </summary>
        private static void AddColorBitDepthItem(ICEAHDMIVendorSpecificDataBlock hdmiVSDB, string item)
        {
            if (hdmiVSDB != null && !hdmiVSDB.ColorBitDepth.Contains(item))
            {
                hdmiVSDB.ColorBitDepth.Add(item);
            }
        }

        /// <summary>
        /// Keeps the HDMI list cumulative on uncheck: 12 stays while 16 is checked, 10 stays while
        /// 12 or 16 is checked, and 16 is always removed.
        /// </summary>
        private void CheckRemoveConditionForColorBitDepthItemAndRemove(ICEAHDMIVendorSpecificDataBlock hdmiVSDB, string item)
        {
            if (item == _twelveBitString && SixteenBitCheckBox.Value)
            {
                return;
            }
            else if (item == _tenBitString)
            {
                if (SixteenBitCheckBox.Value || TwelveBitCheckBox.Value)
                    return;
            }
            RemoveColorBitDepthItem(hdmiVSDB, item);
        }

        private static void RemoveColorBitDepthItem(ICEAHDMIVendorSpecificDataBlock hdmiVSDB, string item)
        {
            if (hdmiVSDB != null && hdmiVSDB.ColorBitDepth.Contains(item))
            {
                hdmiVSDB.ColorBitDepth.Remove(item);
            }
        }

        /// <summary>
        /// Returns the first HDMI vendor block in CEA data-block order, or null; the result isn't
        /// cached, so each setter call repeats the scan.
        /// </summary>
        private ICEAHDMIVendorSpecificDataBlock FindCEAHDMIVendorSpecificDataBlock()
        {
            if (_edidContentDTO.CEABlock != null && _edidContentDTO.CEABlock.DataBlocks != null)
            {
                foreach (var db in _edidContentDTO.CEABlock.DataBlocks)
                {
                    var cEAHDMIVSDB = db as ICEAHDMIVendorSpecificDataBlock;
                    if (cEAHDMIVSDB != null)
                    {
                        return cEAHDMIVSDB;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets or sets the TenBitCheckBox420 associated with this options tab VM.
        /// </summary>      
        public ParameterWrapperVM<bool> TenBitCheckBox420
        {
            get
            {
                return _tenBitCheckBox420 ?? (_tenBitCheckBox420 = InitializeParameterVM(SetTenBitCheckBox420, () => _tenBitCheckBox420Model));
            }
        }

        private void SetTenBitCheckBox420(bool value)
        {
            // Checking sets DC30; unchecking clears it only when neither the 12 nor the 16-bit
            // 4:2:0 box is checked. Nothing is written when there is no HDMI Forum block.
            _tenBitCheckBox420Model = value;
            if (CEAHDMIForumVendorSpecificDataBlock != null)
            {
                if (value)
                {
                    CEAHDMIForumVendorSpecificDataBlock.DC30Bit420 = Supported.Yes;
                }
                else
                {
                    //refer CQ11068
                    if(SixteenBitCheckBox420.Value || TwelveBitCheckBox420.Value)
                        return;
                    CEAHDMIForumVendorSpecificDataBlock.DC30Bit420 = Supported.No;
                }
            }
        }

        /// <summary>
        /// Gets or sets the TwelveBitCheckBox420 associated with this options tab VM.
        /// </summary>
        public ParameterWrapperVM<bool> TwelveBitCheckBox420
        {
            get
            {
                return _twelveBitCheckBox420 ?? (_twelveBitCheckBox420 = InitializeParameterVM(SetTwelveBitCheckBox420, () => _twelveBitCheckBox420Model));
            }
        }

        private void SetTwelveBitCheckBox420(bool value)
        {
            // Checking sets DC30 and DC36; unchecking clears only DC36, and keeps it while 16-bit
            // 4:2:0 is checked, so DC30 stays set until the ten-bit box is unchecked.
            _twelveBitCheckBox420Model = value;
            if (CEAHDMIForumVendorSpecificDataBlock != null)
            {
                if (value)
                {
                    CEAHDMIForumVendorSpecificDataBlock.DC30Bit420 = Supported.Yes;
                    CEAHDMIForumVendorSpecificDataBlock.DC36Bit420 = Supported.Yes;
                }
                else
                {
                    //refer CQ11068
                    if (SixteenBitCheckBox420.Value)
                        return;
                    CEAHDMIForumVendorSpecificDataBlock.DC36Bit420 = Supported.No;
                }
            }
        }

        /// <summary>
        /// Gets or sets the SixteenBitCheckBox420 associated with this options tab VM.
        /// </summary>
        public ParameterWrapperVM<bool> SixteenBitCheckBox420
        {
            get
            {
                return _sixteenBitCheckBox420 ?? (_sixteenBitCheckBox420 = InitializeParameterVM(SetSixteentCheckBox420, () => _sixteenBitCheckBox420Model));
            }
        }

        private void SetSixteentCheckBox420(bool value)
        {
            // Checking sets all three 4:2:0 flags; unchecking clears DC48 alone, leaving DC30 and
            // DC36 to the shallower boxes.
            _sixteenBitCheckBox420Model = value;
            if (CEAHDMIForumVendorSpecificDataBlock != null)
            {
                if (value)
                {
                    CEAHDMIForumVendorSpecificDataBlock.DC30Bit420 = Supported.Yes;
                    CEAHDMIForumVendorSpecificDataBlock.DC36Bit420 = Supported.Yes;
                    CEAHDMIForumVendorSpecificDataBlock.DC48Bit420 = Supported.Yes;
                }
                else
                {
                    //refer CQ11068
                    CEAHDMIForumVendorSpecificDataBlock.DC48Bit420 = Supported.No;
                }
            }
        }

        private ICEAHDMIForumVendorSpecificDataBlock CEAHDMIForumVendorSpecificDataBlock
        {
            // Only a found block is cached; while the lookup returns null, the scan repeats on
            // every access.
            get { return _cEAHDMIForumVendorSpecificDataBlock ?? (_cEAHDMIForumVendorSpecificDataBlock = FindCEAHDMIForumVendorSpecificDataBlock()); }
        }

        /// <summary>
        /// Returns the first HDMI Forum vendor block among the CEA data blocks, or null when there
        /// is no CEA block, no data-block list or no such block.
        /// </summary>
        private ICEAHDMIForumVendorSpecificDataBlock FindCEAHDMIForumVendorSpecificDataBlock()
        {
            if (_edidContentDTO.CEABlock != null && _edidContentDTO.CEABlock.DataBlocks != null)
            {
                foreach (var db in _edidContentDTO.CEABlock.DataBlocks)
                {
                    var cEAHDMIFVSDB = db as ICEAHDMIForumVendorSpecificDataBlock;
                    if (cEAHDMIFVSDB != null)
                    {
                        return cEAHDMIFVSDB;
                    }
                }
            }
            return null;
        }
        #endregion ParameterWrapperVM Properties
    }
}
