/*
 * View model for a dialog that derives CVT video timings from a requested horizontal active,
 * vertical active and refresh rate, in normal or reduced blanking mode, for version one or two.
 * Calculate fills the private timing fields, then sets CalculationNotice and Addable by comparing
 * the pixel clock with the edited parameters' limit. AddParameters copies those fields as strings
 * into the horizontal and vertical detailed timing descriptors and the pixel clock, then raises
 * the close request, so it writes whatever the last Calculate left (zeros if none ran). While the
 * dialog lives, validation rules are attached to the edited descriptors, and CleanUp detaches
 * them.
 */
using System;

using RENRILIA.EDIDEditor.Main.Interfaces;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Resources;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    /// <summary>
    /// Coordinated Video Timing Calculator view model that supports a number of standards (CVT-RB, CVT-RB2 for example.)
    /// </summary>
    internal class CVTCalculatorVM : ViewModel, ICVTCalculatorVM
    {
        /// <summary>
        /// The event that notifies when the dialog box needs to be closed.
        /// </summary>
        public event EventHandler OnCloseDialogRequest;

        /// <summary>
        /// Target of the calculator: supplies MaxSupportedPixelClock and the descriptors that
        /// receive validation rules and, on add, the results.
        /// </summary>
        private IPreferredDetailedTimingVM _editableParameters;

		/// <summary>
		/// Attached to the horizontal ActiveTime only while reduced blanking is on under version
		/// one; detached when either condition ends and in CleanUp.
		/// </summary>
		private readonly HActiveValueValidationRule hActiveValidationRule = new HActiveValueValidationRule();
		/// <summary>
		/// Attached to the vertical Frequency in the constructor and removed again in CleanUp.
		/// </summary>
		private readonly RefreshRateValueValidationRule _refreshRateValidationRule = new RefreshRateValueValidationRule();

        /// <summary>
        /// Starts as version one, matching _cVTOneRegion = true; SelectedCvtCalculatorVersion keeps
        /// the two region flags opposite to each other.
        /// </summary>
        private CVTVersion _curCvtCalculatorVersion;
        private bool _cVTTwoRegion;
        private bool _cVTOneRegion = true;

        private CommandControl _closeDialog;
        private CommandControl _calculateButton, _addButton;

        private float _inputHActive;        // Required horizontal active in pixels
        private float _inputVActive;        // Required vertical active in lines
        /// <summary>
        /// Starts at 1 rather than 0 because Calculate divides by the refresh rate.
        /// </summary>
        private float _inputRefreshRate = 1;   // Required vertical refresh rate (Hz)
        private float _actHFreq;            // Calculated horizontal frequency (kHz)
        private float _hPixelsRnd;          // Horizontal active pixels rounded to a multiple of 8, or of 1 for reduced blanking version 2
        private float _leftRightMargin;     // Left and right margins (usually 0)
        private float _hBlank;              // Horizontal blanking pixels
        private float _hFrontPorch;         // Horizontal sync offset
        private float _hSyncRnd;            // Horizontal sync width pixels rounded to a multiple of 8, otherwise 32 for reduced blanking
        private float _hBackPorch;          // Horizontal back porch pixesl
        private float _totalPixels;         // Horizontal active + blanking
        private float _vFieldRateRqd;       // Required vertical refresh rate (Hz)
        private float _actFrameRate;        // Calculated vertical refresh rate (Hz)
        private float _vLinesRnd;           // Vertical lines rounded
        private float _topBottomMargin;     // Top and bottom margins (usually 0)
        private float _vBlank;              // Vertical blanking lines
        private float _vFrontPorch;         // Vertical sync offset
        /// <summary>
        /// Chosen in Calculate from the aspect ratio of the requested active size.
        /// </summary>
        private int _vSyncRnd;              // Vertical sync width lines rounded
        private float _vBackPorch;          // Vertical back porch lines
        private float _totalVLines;         // Vertical active + blanking
        private float _actPixelFreq;        // Pixel clock (MHz)
        private Polarity hPolarity;         // Horizontal sync polarity
        private Polarity vPolarity;         // Vertical sync polarity

        private bool _reducedBlanking;      // Flag to indicate reduced blanking mode
        private bool _addable;              // Flag to indicate passing of the parameters
		
		private string _calculationNotice = "";	// The notice of the calculated parameters
        private float hImageSize;           // Horizontal image size mm
        private float vImageSize;           // Vertical image size mm

        public CVTCalculatorVM(IPreferredDetailedTimingVM editableParameters)
            : base(ResourceLocatorDefault.Instance)
        {
            _editableParameters = editableParameters;

            _curCvtCalculatorVersion = CVTVersion.One;

			// Skips adding the refresh-rate rule when the descriptor collection is empty.
			if (EditableParameters?.DetailedTimingDescriptors?.Count != 0)
			{
				EditableParameters.DetailedTimingDescriptors[Orientation.Vertical].Frequency.Validation.Rules.Add(_refreshRateValidationRule);
			}
        }

        //Commands
        public CommandControl CloseDialog
        {
            get
            {
                // Created on first access and reused afterwards, so bindings always see the same
                // command instance.
                return _closeDialog ?? (_closeDialog = InitializeCloseDialogCommand());
            }
        }

        private CommandControl InitializeCloseDialogCommand()
        {
            return new CommandControl
            {
                CommandReceiver = new CommandReceiverDelegate(Close)
            };
        }

        /// <summary>
        /// Notify to close the parameters dialog box.
        /// </summary>
        private void Close(object obj)
        {
            // Raised only when a handler is attached; AddParameters also ends by calling this.
            if (OnCloseDialogRequest != null)
            {
                OnCloseDialogRequest(this, new EventArgs());
            }
        }

        public CommandControl CalculateControl
        {
            get
            {
                return _calculateButton ?? (_calculateButton = InitializeCalculateButtonCommand());
            }
        }

        public CommandControl AddControl
        {
            get
            {
                return _addButton ?? (_addButton = InitializeAddButtonCommand());
            }
        }

        private CommandControl InitializeCalculateButtonCommand()
        {
            return new CommandControl
            {
                CommandReceiver = new CommandReceiverDelegate(Calculate)
            };
        }

        private CommandControl InitializeAddButtonCommand()
        {
            return new CommandControl
            {
                CommandReceiver = new CommandReceiverDelegate(AddParameters)
            };
        }

        /// <summary>
        /// Resets only derived outputs; inputs, mode flags, polarities, CalculationNotice and
        /// Addable keep their values. The margins are set nowhere else, so they are always 0 during
        /// Calculate.
        /// </summary>
        private void ClearData()
        {
            _actHFreq = 0;
            _hPixelsRnd = 0;
            _leftRightMargin = 0;
            _hBlank = 0;
            _hFrontPorch = 0;
            _hSyncRnd = 0;
            _hBackPorch = 0;
            _totalPixels = 0;
            _vFieldRateRqd = 0;
            _actFrameRate = 0;
            _vLinesRnd = 0;
            _topBottomMargin = 0;
            _vBlank = 0;
            _vFrontPorch = 0;
            _vSyncRnd = 0;
            _vBackPorch = 0;
            _totalVLines = 0;
            _actPixelFreq = 0;
            hImageSize = 0;
            vImageSize = 0;
        }

        /// <summary>
        /// Runs the calculation through the CalculateControl command, whose receiver is the private
        /// overload below.
        /// </summary>
        public void Calculate()
        {
            CalculateControl.Execute(null);
        }

        /// <summary>
        /// interlace and doubleScan stay false and interlaceLines stays 0, so every term that uses
        /// them leaves the result unchanged.
        /// </summary>
        private void Calculate(object obj)
        {       
            float hPeriod_Est;
            float interlaceLines = 0;
            bool interlace = false;
            bool doubleScan = false;
            float vSyncBp = 0;

            // Default CVT timing values
            float C_PRIME = 30;             // Blanking formula offset (%)
            float M_PRIME = 300;            // Blanking formula gradient (%/kHz)
            float MIN_V_BPORCH_RB = 6;      // lines
            // Reduced blanking version two uses a 1-line vertical front porch; every other mode
            // uses 3.
            float V_FPORCH_RB = (ReducedBlanking && VersionTwoRegion) ? 1 : 3;     // lines
            float MIN_V_BPORCH = 6;         // lines
            // Pixel granularity is 1 for reduced blanking version two and 8 otherwise; it drives
            // the rounding of active width, horizontal blank and horizontal sync.
            float CELL_GRAN_RND = (ReducedBlanking && VersionTwoRegion) ? 1 : 8;   // pixels
            float MIN_V_PORCH_RND = 3;      // lines
            float MIN_VSYNC_BP = 550;       // us
            float H_SYNC_PERCENT = 8;       // Sync width %
            float MIN_V_BLANK = 460;        // us
            float H_SYNC_RB = 32;           // Pixels
            // Fixed reduced-blanking horizontal blank: 160 pixels for version one, 80 for version
            // two.
            float H_BLANK_FIXED_RB = VersionOneRegion ? 160 : 80;      // Pixels (CVT-RB, CVT-RB2)
            // Pixel clock is cut down to a multiple of this step: 0.001 MHz for reduced blanking
            // version two, 0.25 MHz otherwise.
            float CLOCK_STEP = (ReducedBlanking && VersionTwoRegion) ? 0.001f : 0.25f;    // Max pixel clock quantization (MHz)

            ClearData();
            // Vertical sync defaults to 10 lines; each later aspect-ratio match overrides an
            // earlier one. For 1920x1080, 1080 × 16/9 = 1920, which is already a multiple of 8, so
            // only the 16:9 test matches and the sync width is 5. Reduced blanking version two
            // forces 8.
            _vSyncRnd = 10;
            if (InputHActive == CELL_GRAN_RND * Math.Floor(InputVActive * (4f / 3) / CELL_GRAN_RND))
                _vSyncRnd = 4;
            if (InputHActive == CELL_GRAN_RND * Math.Floor(InputVActive * (16f / 9) / CELL_GRAN_RND))
                _vSyncRnd = 5;
            if (InputHActive == CELL_GRAN_RND * Math.Floor(InputVActive * (16f / 10) / CELL_GRAN_RND))
                _vSyncRnd = 6;
            if (InputHActive == CELL_GRAN_RND * Math.Floor(InputVActive * (5f / 4) / CELL_GRAN_RND))
                _vSyncRnd = 7;
            if (InputHActive == CELL_GRAN_RND * Math.Floor(InputVActive * (5f / 3) / CELL_GRAN_RND))
                _vSyncRnd = 7;
            if (ReducedBlanking && VersionTwoRegion)
                _vSyncRnd = 8;

            _vFieldRateRqd = InputRefreshRate;
            // Rounds the width down to the granularity, e.g. 1366 becomes 1360 with granularity 8.
            _hPixelsRnd = (float)Math.Floor(InputHActive / CELL_GRAN_RND) * CELL_GRAN_RND;
            float hPixels = _hPixelsRnd + _leftRightMargin;
            // Vertical lines are taken as entered, without rounding.
            _vLinesRnd = InputVActive;
            if (!ReducedBlanking)
            {
                // Normal blanking: the estimated line period in µs is (frame time − 550 µs) /
                // (lines + 3). For 1920x1080 at 60 Hz: (16666.7 − 550) / 1083 ≈ 14.881 µs.
                hPeriod_Est = (float)Math.Round((1 / _vFieldRateRqd - MIN_VSYNC_BP / 1000000) / (_vLinesRnd + (2 * _topBottomMargin) + MIN_V_PORCH_RND + interlaceLines) * 1000000, 3);
                // Lines needed to cover 550 µs of sync plus back porch: floor(550 / 14.881) + 1 =
                // 37, giving 1080 + 37 + 3 = 1120 total lines.
                vSyncBp = (float)(Math.Floor(MIN_VSYNC_BP / hPeriod_Est) + 1);
                _vBackPorch = vSyncBp - _vSyncRnd;
                _totalVLines = _vLinesRnd + vSyncBp + interlaceLines + MIN_V_PORCH_RND;
                // Blanking duty cycle in percent: 30 − 300 × 14.881 / 1000 ≈ 25.536.
                float idealDutyCycle = (float)(Math.Round(C_PRIME - M_PRIME * hPeriod_Est / 1000, 3));
                // Fallback blank of 25% of the active width, rounded down to twice the
                // granularity; it is used only when the duty cycle falls below 20%.
                float hSync = (float)(Math.Floor(hPixels * 20 / 80 / (2 * CELL_GRAN_RND)) * (2 * CELL_GRAN_RND));
                // Blank = active × duty / (100 − duty), rounded down to a multiple of 2 ×
                // granularity: 1920 × 25.536 / 74.464 ≈ 658.4, which becomes 656.
                int hBlankNormal = (int)Math.Floor((hPixels * idealDutyCycle / (100 - idealDutyCycle)) / (2 * CELL_GRAN_RND)) * (int)(2 * CELL_GRAN_RND);
                _hBlank = (int)((idealDutyCycle < 20) ? hSync : hBlankNormal);
                _totalPixels = hPixels + _hBlank;
                // 2576 total pixels / 14.881 µs ≈ 173.107 MHz, which the step trims to 173.0 MHz.
                // The line rate is then 173000 / 2576 ≈ 67.158 kHz, and the frame rate is 67158 /
                // 1120 ≈ 59.96 Hz.
                _actPixelFreq = (_totalPixels / hPeriod_Est);
                _actPixelFreq = _actPixelFreq - (_actPixelFreq % CLOCK_STEP);
                _actHFreq = (float)(Math.Round(1000 * _actPixelFreq / _totalPixels, 3));
                float v = 1000 * _actHFreq / _totalVLines;
                _actFrameRate = doubleScan ? (v / 2) : v;
            }
            else
            {
                // Reduced blanking uses a fixed horizontal blank and needs at least 460 µs of
                // vertical blank. For 1920x1080 at 60 Hz version one: (16666.7 − 460) / 1080 ≈
                // 15.006 µs per line.
                _hBlank = H_BLANK_FIXED_RB;
                hPeriod_Est = (float)(Math.Round((1000000 / _vFieldRateRqd - MIN_V_BLANK) / (_vLinesRnd + _topBottomMargin), 3));
                float vBlankCalc = (MIN_V_BLANK / hPeriod_Est);
                float minVBlankLines = V_FPORCH_RB + _vSyncRnd + MIN_V_BPORCH_RB;
                // 460 / 15.006 ≈ 30.65 lines, which beats the minimum of 3 + 5 + 6 = 14 and is
                // rounded up to 31, so total lines are 1111.
                _vBlank = (float)Math.Ceiling((vBlankCalc < minVBlankLines) ? minVBlankLines : vBlankCalc);
                _totalVLines = _vBlank + _vLinesRnd + _topBottomMargin + interlaceLines;
                _totalPixels = H_BLANK_FIXED_RB + hPixels;
                // 60 × 1111 × 2080 / 1e6 ≈ 138.65 MHz, trimmed to 138.5 MHz. The 0.999001 factor
                // applies only for version two with interlace, which stays false here.
                _actPixelFreq = ((_vFieldRateRqd * _totalVLines * _totalPixels / 1000000) * ((VersionTwoRegion && interlace) ? 0.999001f : 1));
                _actPixelFreq = _actPixelFreq - (_actPixelFreq % CLOCK_STEP);
                _actHFreq = (float)(Math.Round(1000 * _actPixelFreq / _totalPixels, 3));
                float v = 1000 * _actHFreq / _totalVLines;
                _actFrameRate = doubleScan ? (v / 2) : v;
            }

            // Back porch is half the blank, sync is 32 pixels for reduced blanking or else 8% of
            // the total rounded down to the granularity, and front porch is the remainder. Normal
            // 1080p: back 328, sync floor(206.08 / 8) × 8 = 200, front 656 − 328 − 200 = 128.
            // Reduced blanking version one: 80, 32 and 48.
            _hBackPorch = _hBlank / 2;
            _hSyncRnd = (ReducedBlanking) ? H_SYNC_RB : (float)(Math.Floor(H_SYNC_PERCENT / 100 * _totalPixels / CELL_GRAN_RND) * CELL_GRAN_RND);
            _hFrontPorch = _hBlank - _hBackPorch - _hSyncRnd;
            hPolarity = ReducedBlanking ? Polarity.Positive : Polarity.Negative;
            // The image size fields receive the requested active counts.
            hImageSize = InputHActive;
            // In normal mode the vertical blank is sync-plus-back-porch lines plus the 3-line
            // front porch: 37 + 3 = 40.
            _vBlank = ReducedBlanking ? _vBlank : vSyncBp + MIN_V_PORCH_RND;
            // The back porch is temporarily 6 here, because version two reduced blanking derives
            // its front porch from it before it is recomputed below. Changing this order changes
            // that result.
            _vBackPorch = MIN_V_BPORCH;
            _vFrontPorch = ReducedBlanking
                ? (VersionTwoRegion
                    ? _vBlank - _vBackPorch - _vSyncRnd 
                    : V_FPORCH_RB) 
                : MIN_V_PORCH_RND;
            // Version two reduced blanking keeps a 6-line back porch; the other modes take the
            // remainder. Normal 1080p: 40 − 3 − 5 = 32. Reduced blanking version one: 31 − 3 − 5 =
            // 23.
            _vBackPorch = ReducedBlanking && VersionTwoRegion
                ? MIN_V_BPORCH
                : _vBlank - _vFrontPorch - _vSyncRnd;
            vPolarity = ReducedBlanking ? Polarity.Negative : Polarity.Positive;
            vImageSize = InputVActive;

            // Addable records whether the trimmed pixel clock stays within the edited parameters'
            // maximum.
            if (_actPixelFreq > EditableParameters.MaxSupportedPixelClock)
            {
                CalculationNotice = "One or more parameters are out of range!";
                Addable = false;
            }
            else
            {
                // For example "1920 x 1080p @60 Hz, 173 MHz".
                CalculationNotice = InputHActive + " x " + InputVActive + "p @" + InputRefreshRate + " Hz, " + _actPixelFreq + " MHz";
                Addable = true;
            }
        }

        /// <summary>
        /// Horizontal active is written from the rounded width, while vertical active is written
        /// from the input, since vertical lines are not rounded. ToString formats with the current
        /// culture.
        /// </summary>
        public void AddParameters(object obj)
        {
            EditableParameters.DetailedTimingDescriptors[Orientation.Horizontal].ActiveTime.Value = _hPixelsRnd.ToString();
            EditableParameters.DetailedTimingDescriptors[Orientation.Horizontal].Frequency.Value = _actHFreq.ToString();
            EditableParameters.DetailedTimingDescriptors[Orientation.Horizontal].Border.Value = _leftRightMargin.ToString();
            EditableParameters.DetailedTimingDescriptors[Orientation.Horizontal].BlankingTime.Value = _hBlank.ToString();
            EditableParameters.DetailedTimingDescriptors[Orientation.Horizontal].SyncOffset.Value = _hFrontPorch.ToString();
            EditableParameters.DetailedTimingDescriptors[Orientation.Horizontal].SyncPulseWidth.Value = _hSyncRnd.ToString();
            EditableParameters.DetailedTimingDescriptors[Orientation.Horizontal].ImageSize.Value = hImageSize.ToString();
            EditableParameters.DetailedTimingDescriptors[Orientation.Horizontal].Polarity.Value = hPolarity;

            EditableParameters.DetailedTimingDescriptors[Orientation.Vertical].ActiveTime.Value = InputVActive.ToString();
            EditableParameters.DetailedTimingDescriptors[Orientation.Vertical].Frequency.Value = _actFrameRate.ToString();
            EditableParameters.DetailedTimingDescriptors[Orientation.Vertical].Border.Value = _topBottomMargin.ToString();
            EditableParameters.DetailedTimingDescriptors[Orientation.Vertical].BlankingTime.Value = _vBlank.ToString();
            EditableParameters.DetailedTimingDescriptors[Orientation.Vertical].SyncOffset.Value = _vFrontPorch.ToString();
            EditableParameters.DetailedTimingDescriptors[Orientation.Vertical].SyncPulseWidth.Value = _vSyncRnd.ToString();
            EditableParameters.DetailedTimingDescriptors[Orientation.Vertical].ImageSize.Value = vImageSize.ToString();
            EditableParameters.DetailedTimingDescriptors[Orientation.Vertical].Polarity.Value = vPolarity;

            EditableParameters.PixelClock.Value = _actPixelFreq.ToString();
            Close(obj);
        }

        /// <summary>
        /// Each input setter stores the value and raises change notification, without checks or an
        /// equality test.
        /// </summary>
        public float InputHActive
        {
            get
            {
                return _inputHActive;
            }
            set
            {
                _inputHActive = value;
                RaisePropertyChanged(() => InputHActive);
            }
        }

        public float InputVActive
        {
            get
            {
                return _inputVActive;
            }
            set
            {
                _inputVActive = value;
                RaisePropertyChanged(() => InputVActive);
            }
        }

        public float InputRefreshRate
        {
            get
            {
                return _inputRefreshRate;
            }
            set
            {
                _inputRefreshRate = value;
				RaisePropertyChanged(() => InputRefreshRate);
            }
        }

        /// <summary>
        /// Turning reduced blanking on attaches the divisible-by-8 rule only under version one;
        /// turning it off detaches it. Version changes resync the rule in
        /// SelectedCvtCalculatorVersion.
        /// </summary>
        public bool ReducedBlanking
        {
            get
            {
                return _reducedBlanking;
            }
            set
            {
                _reducedBlanking = value;
                if (_reducedBlanking)
                {
                    if (VersionOneRegion)
                    {
                        if (EditableParameters?.DetailedTimingDescriptors?.Count != 0)
                        {
                            _editableParameters.DetailedTimingDescriptors[Orientation.Horizontal].ActiveTime.Validation.Rules.Add(hActiveValidationRule);
                        }
                    }
                }
                else
                {
                    if (EditableParameters?.DetailedTimingDescriptors?.Count != 0)
                    {
                        _editableParameters.DetailedTimingDescriptors[Orientation.Horizontal].ActiveTime.Validation.Rules.Remove(hActiveValidationRule);
                    }
                }
                RaisePropertyChanged(() => ReducedBlanking);
            }
        }

        /// <summary>
        /// The setter changes only the flag and raises no notification;
        /// SelectedCvtCalculatorVersion sets it.
        /// </summary>
        public bool VersionOneRegion
        {
            get
            {
                return _cVTOneRegion;
            }
            set
            {
                if (_cVTOneRegion != value)
                {
                    _cVTOneRegion = value;
                }
            }
        }

        public bool VersionTwoRegion
        {
            get
            {
                return _cVTTwoRegion;
            }
            set
            {
                if (_cVTTwoRegion != value)
                {
                    _cVTTwoRegion = value;
                }
            }
        }

        /// <summary>
        /// Selecting a version sets exactly one of the two region flags, then attaches or detaches
        /// the horizontal active rule to match the current reduced blanking state. Choosing the
        /// same version again does nothing.
        /// </summary>
        public CVTVersion SelectedCvtCalculatorVersion
        {
            get
            {
                return _curCvtCalculatorVersion;
            }
            set
            {
                if (value != _curCvtCalculatorVersion)
                {
                    _curCvtCalculatorVersion = value;
                    VersionOneRegion = _curCvtCalculatorVersion == CVTVersion.One;
                    VersionTwoRegion = !_cVTOneRegion;
                    if (VersionOneRegion && ReducedBlanking)
                    {
						if (EditableParameters?.DetailedTimingDescriptors?.Count != 0)
						{
							_editableParameters.DetailedTimingDescriptors[Orientation.Horizontal].ActiveTime.Validation.Rules.Add(hActiveValidationRule);
						}
                    }
                    else
                    {
						if (EditableParameters?.DetailedTimingDescriptors?.Count != 0)
						{
							_editableParameters.DetailedTimingDescriptors[Orientation.Horizontal].ActiveTime.Validation.Rules.Remove(hActiveValidationRule);
						}
                    }
                    RaisePropertyChanged(() => SelectedCvtCalculatorVersion);
                }
            }
        }

        public string CalculationNotice
        {
			get
            {
                return _calculationNotice;
            }
            set
            {
                _calculationNotice = value;
                RaisePropertyChanged(() => CalculationNotice);
            }
        }

        public bool Addable
        {
            get
            {
                return _addable;
            }
            set
            {
                _addable = value;
                RaisePropertyChanged(() => Addable);
            }
        }

        /// <summary>
        /// Returns the parameters to be edited by the calculator.
        /// </summary>
        public IPreferredDetailedTimingVM EditableParameters
        {
            get
            {
                return _editableParameters;
            }
        }

        /// <summary>
        /// Detaches both rules from the shared descriptors, so they do not outlive the dialog.
        /// </summary>
        protected override void CleanUp()
        {
            base.CleanUp();
            EditableParameters.DetailedTimingDescriptors[Orientation.Vertical].Frequency.Validation.Rules.Remove(_refreshRateValidationRule);
            EditableParameters.DetailedTimingDescriptors[Orientation.Horizontal].ActiveTime.Validation.Rules.Remove(hActiveValidationRule);
        }
    }
}
