/*
 * Checks an EDID against a connector's supported video formats and a list of unsupported timings.
 * It also offers the same checks as two condition delegates over the current EDID of a parameter
 * view model. Each OnEDIDValueChanged replaces both delegates, and their setters raise
 * PropertyChanged; the delegates read the EDID only when evaluated. Both Validate overloads test
 * the video format first and reach the timing check only when it passes. For nodes, the format
 * comes from the parameter view model whenever it also implements IEDIDVideoFormat.
 */
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.Contracts.Validation;
using RENRILIA.EDIDManager.II.Enums;
using RENRILIA.EDIDManager.II.VMs.IO;
using RENRILIA.Infrastructure.Conditions;
using RENRILIA.Infrastructure.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace RENRILIA.EDIDManager.II.Validation
{
    public sealed class DynamicEdidValidator : ViewModel, IEDIDValidator, IEDIDTimingValidator, IEDIDVideoFormatValidator
    {
        #region Fields

        private IEDIDParameterVM _edidParameterVM;
        private ConditionDelegate _TimingValidity;
        private ConditionDelegate _VideoFormatValidity;
        #endregion Fields

        #region Properties

        /// <summary>
        /// Supported Connectors are used to validate the video and audio formats.
        /// </summary>
        public IConnectorVM Connector { get; private set; }

        /// <summary>
        /// Gets the set of unsupported EDIDTimings.
        /// </summary>
        public IList<IEDIDTiming> UnsupportedTimings { get; private set; }

        /// <summary>
        /// Gets the timings validity.
        /// </summary>
        /// <value>The timings validity.</value>
        public ConditionDelegate TimingValidity
        {
            get { return _TimingValidity; }
            private set
            {
                _TimingValidity = value;
                RaisePropertyChanged(() => TimingValidity);
            }
        }

        /// <summary>
        /// Gets the video format validity.
        /// </summary>
        /// <value>The video format validity.</value>
        public ConditionDelegate VideoFormatValidity
        {
            get { return _VideoFormatValidity; }
            private set
            {
                _VideoFormatValidity = value;
                RaisePropertyChanged(() => VideoFormatValidity);
            }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// No argument is checked. A null edidParameterVM fails at the subscription, and a null
        /// connector or timing list fails only when a check runs.
        /// </summary>
        public DynamicEdidValidator(IEDIDParameterVM edidParameterVM, IConnectorVM connectorVM, IList<IEDIDTiming> unsupportedTimings)
        {
            _edidParameterVM = edidParameterVM;
            Connector = connectorVM;
            UnsupportedTimings = unsupportedTimings;
            
            _edidParameterVM.OnEDIDValueChanged += EdidParameterVM_OnEDIDValueChanged;
            SetTimingValidity();
            SetVideoFormatValidity();
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Rebuilding both conditions raises PropertyChanged for each, so listeners learn that both
        /// may have changed.
        /// </summary>
        private void EdidParameterVM_OnEDIDValueChanged(object sender, System.EventArgs e)
        {
            SetTimingValidity();
            SetVideoFormatValidity();
        }

        /// <summary>
        /// Sets the timing validity.
        /// </summary>
        private void SetTimingValidity()
        {
            TimingValidity = new ConditionDelegate(() => ValidateTiming(_edidParameterVM.EDID.TimingsToString).IsValid);
        }

        /// <summary>
        /// Sets the video format validity.
        /// </summary>
        private void SetVideoFormatValidity()
        {
            VideoFormatValidity = new ConditionDelegate(() => ValidateVideoFormat(GetApplicableInputVideoFormat(_edidParameterVM.EDID)).IsValid);
        }

        /// <summary>
        /// When the parameter view model also implements IEDIDVideoFormat, its VideoFormatRank,
        /// cast to EDIDVideoFormat, replaces the argument. Validate(node) then tests every node
        /// against that one format, and edidNode is used only otherwise.
        /// </summary>
        private EDIDVideoFormat GetApplicableInputVideoFormat(IEDIDTableNodeVM edidNode)
        {
            IEDIDVideoFormat inputVideoFormatVM = _edidParameterVM as IEDIDVideoFormat;
            return inputVideoFormatVM != null ? (EDIDVideoFormat)inputVideoFormatVM.VideoFormatRank : edidNode.VideoFormatEnum;
        }

        /// <summary>
        /// Validate the specified Node.
        /// </summary>
        /// <param name="node">Node.</param>
        public EDIDValidationResult Validate(IEDIDTableNodeVM node)
        {
            EDIDValidationResult VideoValidationResult;
            if (!(VideoValidationResult = ValidateVideoFormat(GetApplicableInputVideoFormat(node))).IsValid)
            {
                return VideoValidationResult;
            }
            // A passing format falls through to the timing check, whose result is returned either
            // way: valid with MismatchTypes.None, or invalid with MismatchTypes.Timing.
            if ((VideoValidationResult = ValidateTiming(node.TimingsToString)).IsValid) { }
            return VideoValidationResult;
        }

        /// <summary>
        /// A file is tested on its own VideoFormat; the parameter view model plays no part here.
        /// </summary>
        public EDIDValidationResult Validate(IEDIDFileVM edid)
        {
            EDIDValidationResult VideoValidationResult;
            if (!(VideoValidationResult = ValidateVideoFormat(edid.VideoFormat)).IsValid)
            {
                return VideoValidationResult;
            }
            if ((VideoValidationResult = ValidateTiming(edid.TimingsToString)).IsValid) { }
            return VideoValidationResult;
        }

        /// <summary>
        /// Validate the specified timings string.
        /// </summary>
        private EDIDValidationResult ValidateTiming(string timingsString)
        {
            EDIDValidationResult validationResult;
            // Exact string match against each unsupported timing. An empty list passes every
            // timing, and a null list makes Any throw ArgumentNullException. Example: if one
            // unsupported timing's string equals the input, the result is invalid with
            // MismatchTypes.Timing.
            if (!UnsupportedTimings.Any((unsupportedTiming) => unsupportedTiming.TimingsToString.Equals(timingsString)))
            {
                validationResult = new EDIDValidationResult(true, MismatchTypes.None);
            }
            else
            {
                validationResult = new EDIDValidationResult(false, MismatchTypes.Timing);
            }
            return validationResult;
        }

        /// <summary>
        /// Validate the specified value.
        /// </summary>
        /// <param name="videoFormat">Video format.</param>
        private EDIDValidationResult ValidateVideoFormat(EDIDVideoFormat videoFormat)
        {
            EDIDValidationResult validationResult;
            // There is no fallback for an empty set. If SupportedVideoFormats holds nothing, every
            // format fails with MismatchTypes.Video, whereas EDIDValidator passes it.
            if (Connector.SupportedVideoFormats.Contains(videoFormat))
            {
                validationResult = new EDIDValidationResult(true, MismatchTypes.None);
            }
            else
            {
                validationResult = new EDIDValidationResult(false, MismatchTypes.Video);
            }
            return validationResult;
        }

        protected override void CleanUp()
        {
            // Unsubscribed before the reference is dropped, so the event no longer reaches a
            // validator whose fields are null.
            _edidParameterVM.OnEDIDValueChanged -= EdidParameterVM_OnEDIDValueChanged;
            base.CleanUp();
            TimingValidity = null;
            VideoFormatValidity = null;
            Connector = null;
            UnsupportedTimings = null;
            _edidParameterVM = null;
        }

        #endregion Methods
    }
}
