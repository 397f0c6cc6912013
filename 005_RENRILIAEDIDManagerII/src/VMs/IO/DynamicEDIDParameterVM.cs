/*
 * Tracks the EDID in a selectable table slot and derives display text and a numeric rank for its
 * audio and video formats. The node comes from the selection: Init looks it up during the base
 * constructor, and each selection model change fetches it again through the EDID setter. Formats
 * are recomputed when the EDID data changes, when the selection changes, and when either business
 * rule reports a new Value, each followed by OnEDIDValueChanged. Every recomputation also signals
 * the validator's video-format condition.
 */
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.Contracts.Validation;
using RENRILIA.EDIDManager.II.Enums;
using RENRILIA.EDIDManager.II.Helpers;
using RENRILIA.EDIDManager.II.Validation;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using Lanterex.CDA.Parameter;

namespace RENRILIA.EDIDManager.II.VMs.IO
{
    public class DynamicEDIDParameterVM : BaseEDIDParameterVM, IEDIDVideoFormat, IEDIDAudioFormat
    {
        #region Private Members
        private BusinessRule<EDIDVideoFormat> _videoFormatRule;
        private BusinessRule<EDIDAudioFormat> _audioFormatRule;
        #endregion Private Members

        #region IEDIDVideoFormat Members

        public string VideoFormatToString { get; private set; }
        #endregion IEDIDVideoFormat Members

        #region IEDIDAudioFormat Members

        public string AudioFormatToString { get; private set; }
        #endregion IEDIDAudioFormat Members

        public int VideoFormatRank { get; private set; }
        public int AudioFormatRank { get; private set; }

        #region Construction / Destruction

        /// <summary>
        /// Init has already run inside the base constructor, so the table check and slot lookup
        /// happen before these argument checks.
        /// </summary>
        public DynamicEDIDParameterVM(IEDIDTable EDIDTable, IntParameterVM edidSelection, IEDIDValidator validator, BusinessRule<EDIDVideoFormat> videoFormatRule, BusinessRule<EDIDAudioFormat> audioFormatRule)
          : base(EDIDTable, edidSelection, validator)
        {
            if (videoFormatRule == null)
                throw new ArgumentNullException("videoFormatRule argument cannot be null.");
            if (audioFormatRule == null)
                throw new ArgumentNullException("audioFormatRule argument cannot be null.'");
            // A selection with Min and Max both -1 is rejected as missing; the base constructor
            // builds a selection from -1 arguments when none is given, and this check turns that
            // case into an exception.
            if (_EDIDSelection.Min == -1 && _EDIDSelection.Max == -1)
            {
                throw new ArgumentNullException("edidSelection argument cannot be null.");
            }
            _videoFormatRule = videoFormatRule;
            _audioFormatRule = audioFormatRule;

            InitializeRuleEvents();

            // Runs after the rules are stored, since both updates return early without a rule.
            UpdateAudioFormat();
            UpdateVideoFormat();
        }

        /// <summary>
        /// The chained constructor leaves a default DynamicEdidValidator in place, which is
        /// replaced here by one built from the connector and unsupported timings.
        /// </summary>
        public DynamicEDIDParameterVM(IEDIDTable EDIDTable, IntParameterVM edidSelection, IConnectorVM connector, List<IEDIDTiming> unsupportedTimings, BusinessRule<EDIDVideoFormat> videoFormatRule, BusinessRule<EDIDAudioFormat> audioFormatRule)
           : this(EDIDTable, edidSelection, null as IEDIDValidator, videoFormatRule, audioFormatRule)
        {
            _Validator = Disposable(new DynamicEdidValidator(this, connector, unsupportedTimings));
        }

        private void InitializeRuleEvents()
        {
            if (_videoFormatRule != null)
            {
                _videoFormatRule.PropertyChanged += VideoFormatRule_PropertyChanged;
            }

            if (_audioFormatRule != null)
            {
                _audioFormatRule.PropertyChanged += AudioFormatRule_PropertyChanged;
            }
        }
        #endregion Construction / Destruction

        #region BaseEDIDParameterVM Subclass Members

        /// <summary>
        /// Replaces the base Init without calling it: the table must hold at least one slot, and
        /// the node for the current selection is stored straight into the field, bypassing the EDID
        /// setter and its handler wiring.
        /// </summary>
        protected override void Init()
        {
            if (_edidTable == null || _edidTable.AllEDIDSlots.Count <= 0)
            {
                throw new ArgumentNullException("EDIDTable argument cannot be null or empty.");
            }
            
            _EDID = _edidTable.GetEDIDTableNodeVMForSlot(EDIDSelection.Value);
            InitValidation();
        }

        private void InitValidation()
        {
            if (_Validator == null)
            {
                _Validator = Disposable(new DynamicEdidValidator(this, Disposable(new ConnectorVM()), new List<IEDIDTiming>()));
            }
        }

        /// <summary>
        /// The direct subscription covers only model changes for the initial node; later nodes set
        /// through EDID get both data handlers from the base setter.
        /// </summary>
        protected override void InitializeEvents()
        {
            base.InitializeEvents();

            _EDID.EDIDData.OnModelValueChanged += EDIDData_OnModelValueChanged;            
        }

        /// <summary>
        /// Formats are refreshed before the base raises OnEDIDValueChanged, so listeners read the
        /// new strings.
        /// </summary>
        protected override void EDIDData_OnModelValueChanged(object sender, ModelValueChangedArgs<byte[]> e)
        {
            UpdateAudioFormat();
            UpdateVideoFormat();

            base.EDIDData_OnModelValueChanged(sender, e);
        }

        protected override void EDIDSelection_OnModelValueChanged(object sender, ModelValueChangedArgs<int> e)
        {
            // The setter moves the data handlers to the new node and raises OnEDIDValueChanged
            // once; it is raised again below after the formats are refreshed.
            EDID = _edidTable.GetEDIDTableNodeVMForSlot(EDIDSelection.Value);

            // Owner must be null or an IEDIDContentVM, or the cast throws.
            var edid = (IEDIDContentVM)Owner;

            // When Input EDIDSelection is read from file and file has not valid EDID it returns EDID data null.
            if (edid != null && EDID is EDIDTableNodeVM && edid.Owner is IEDIDOutputVM)
            {
                (EDID as EDIDTableNodeVM).Owner = this;
            }

            UpdateAudioFormat();
            UpdateVideoFormat();
            RaiseOnEDIDValueChangedEvent();

            // Called last so the selection counts as synchronized only after the new node and
            // formats are in place.
            base.EDIDSelection_OnModelValueChanged(sender, e);
        }

        #endregion BaseEDIDParameterVM Subclass Members

        #region Private Methods


        /// <summary>
        /// Only a change of the rule's Value property triggers an update; other property names are
        /// ignored.
        /// </summary>
        private void AudioFormatRule_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Value"))
            {
                UpdateAudioFormat();
                RaiseOnEDIDValueChangedEvent();
            }
        }

        private void VideoFormatRule_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Value"))
            {
                UpdateVideoFormat();
                RaiseOnEDIDValueChangedEvent();
            }
        }

        /// <summary>
        /// Example: if the table's default output slot key is 0 and the selection is 3 on a node
        /// read only from file, the text and rank come from the node; with selection 0, or a node
        /// not file-only, they come from the rule's Value through the audio formatter.
        /// </summary>
        private void UpdateAudioFormat()
        {
            if (_audioFormatRule == null)
            {
                return;
            }

            int defaultInputOutputEDIDSlot = _edidTable.DefaultOutputEDIDSlot.Key;
            bool isDefaultInputOutEDID = defaultInputOutputEDIDSlot.Equals(EDIDSelection.Value);

            if (EDID.IsReadFromFileOnly && !isDefaultInputOutEDID)
            {
                AudioFormatToString = (EDID as IEDIDAudioFormat).AudioFormatToString;
                AudioFormatRank = (int)EDID.AudioFormatEnum;
            }
            else
            {
                AudioFormatToString = EdidManagerGlobal.Formatters.Audio((int)_audioFormatRule.Value);
                AudioFormatRank = (int)_audioFormatRule.Value;
            }

            // Only the text raises PropertyChanged; the rank has no notification.
            RaisePropertyChanged(() => AudioFormatToString);

            Validator.VideoFormatValidity.RaiseConditionChanged();
        }

        /// <summary>
        /// Makes the same choice as UpdateAudioFormat: node values for a file-only node outside the
        /// default output slot, rule values otherwise.
        /// </summary>
        private void UpdateVideoFormat()
        {
            if (_videoFormatRule == null)
            {
                return;
            }

            int defaultInputOutputEDIDSlot = _edidTable.DefaultOutputEDIDSlot.Key;
            bool isDefaultInputOutEDID = defaultInputOutputEDIDSlot.Equals(EDIDSelection.Value);

            if (EDID.IsReadFromFileOnly && !isDefaultInputOutEDID)
            {
                VideoFormatToString = (EDID as IEDIDVideoFormat).VideoFormatToString;
                VideoFormatRank = (int)EDID.VideoFormatEnum;
            }
            else
            {

                VideoFormatToString = EdidManagerGlobal.Formatters.Video((int)_videoFormatRule.Value);
                VideoFormatRank = (int)_videoFormatRule.Value;
            }

            RaisePropertyChanged(() => VideoFormatToString);

            Validator.VideoFormatValidity.RaiseConditionChanged();
        }

        #endregion Private Methods

        #region Protected Methods

        /// <summary>
        /// The rule handlers are removed before base cleanup, which detaches the EDID and selection
        /// handlers.
        /// </summary>
        protected override void CleanUp()
        {
            _videoFormatRule.PropertyChanged -= VideoFormatRule_PropertyChanged;
            _audioFormatRule.PropertyChanged -= AudioFormatRule_PropertyChanged;
            base.CleanUp();
            _videoFormatRule = null;
            _audioFormatRule = null;
        }
        #endregion Protected Methods

    }
}
