/*
 * Binds one standard timing of an EDID to an editor row, and separately pairs stereo modes with
 * their display text. SelectableStandardTimingVM wraps each field of the IStandardTiming in a
 * dirty-tracked ParameterWrapperVM whose setter writes straight into that timing object.
 * Horizontal width is snapped to a multiple of 8, and changes to width or aspect ratio recompute
 * the vertical line count. Choosing a preset pushes its values through the same wrappers. The
 * constructor forces every wrapper into existence, so these handlers are attached before any edit.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Resources;
using Lanterex.EDIDLib;
using RENRILIA.Infrastructure.Commands;
using RENRILIA.Infrastructure.Contracts.Resources;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using RENRILIA.EDIDEditor.Model;
using Lanterex.Windows.Data.Validation.Rules;
using System.Collections.ObjectModel;
using Orientation = RENRILIA.EDIDEditor.Model.Orientation;
using StereoMode = RENRILIA.EDIDEditor.Model.StereoMode;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
  public class SelectableStandardTimingVM : DirtyableObserverVM, ISelectableStandardTimingVM
  {
    private readonly int _oneBaseIndex;
    private bool _isEnabled;
    private readonly IStandardTiming _standardTiming;

    /// <summary>
    /// Both lists are held as the instances the caller passed in, not copies, so changes to them
    /// show up in the options bound here.
    /// </summary>
    private readonly ObservableCollection<IAspectRatioVM> _aspectRatioOptions;
    private readonly ObservableCollection<IStandardTiming> _standardTimingPresets;

    /// <summary>
    /// Bounds for RefreshRate's IntValidationRule, in Hz.
    /// </summary>
    private const int REFRESH_RATE_MIN = 60;
    private const int REFRESH_RATE_MAX = 120;

    #region ctor

    public SelectableStandardTimingVM(int oneBaseIndex, bool isEnabled, IStandardTiming standardTiming, ObservableCollection<IAspectRatioVM> aspectRatioOptions, ObservableCollection<IStandardTiming> standardTimingPresets)
    {
      _oneBaseIndex = oneBaseIndex;
      _isEnabled = isEnabled;
      _standardTiming = standardTiming;
      _aspectRatioOptions = aspectRatioOptions;
      _standardTimingPresets = standardTimingPresets;

      this.ResourceLocator = ResourceLocatorDefault.Instance;
      InitializeDirtyableCollection();
    }

    #endregion ctor

    #region Properties

    public int OneBaseIndex
    {
      get
      {
        return _oneBaseIndex;
      }
    }

    private ParameterWrapperVM<bool> _isEnabledParameter;
    public ParameterWrapperVM<bool> IsEnabled
    {
      get
      {
        // The setter only stores the flag; it is wrapped so that the enabled state takes part in
        // dirty tracking like the other fields.
        return _isEnabledParameter ??= this.InitializeParameterWrapperVM<bool>(
          setValueAction: value =>
          {
            _isEnabled = value;
          },
          getValue: () =>
          {
            return _isEnabled;
          });
      }
    }

    public IStandardTiming StandardTiming
    {
      get
      {
        return _standardTiming;
      }
    }


    public ObservableCollection<IAspectRatioVM> AspectRatioOptions
    {
      get
      {
        return _aspectRatioOptions;
      }
    }

    private ParameterWrapperVM<IAspectRatioVM> _selectedAspectRatio;

    public ParameterWrapperVM<IAspectRatioVM> SelectedAspectRatio
    {
      get
      {
        if (_selectedAspectRatio is null)
        {
          // Reading picks the first option whose AspectRatio matches the timing's, or null when
          // none matches; writing stores only the option's AspectRatio back into the timing. Any
          // change to the selection recomputes the vertical lines.
          _selectedAspectRatio = this.InitializeParameterWrapperVM<IAspectRatioVM>(
            setValueAction: value => StandardTiming.AspectRatio = value.AspectRatio,
            getValue: () => AspectRatioOptions.Where(x => x.AspectRatio == StandardTiming.AspectRatio).FirstOrDefault());

          _selectedAspectRatio.PropertyChanged += (s, e) =>
          {
            RecomputeVerticalActive();
          };
        }
        
        return _selectedAspectRatio;
      }
    }

    private void RecomputeVerticalActive()
    {
      // Vertical lines = width × vertical ratio ÷ horizontal ratio; e.g. 1920 at 16:9 gives 1920 ×
      // 9 / 16 = 1080, stored as text because VerticalPixel wraps a string.
      var verticalValue = (HorizontalPixel.Value * SelectedAspectRatio.Value.VerticalAspectRatio) / SelectedAspectRatio.Value.HorizontalAspectRatio;
      VerticalPixel.Value = verticalValue.ToString();
      // Notifies bindings on StandardTiming, whose fields the wrappers have just changed in place.
      RaisePropertyChanged(() => StandardTiming);
    }

    private ParameterWrapperVM<int> _horizontalPixel;
    public ParameterWrapperVM<int> HorizontalPixel
    {
      get
      {
        if (_horizontalPixel is null)
        {
          // Width must pass the 256–2288 rule. Both bounds are multiples of 8, so snapping an
          // in-range value keeps it in range: e.g. 2287 becomes 2288 and 257 becomes 256.
          _horizontalPixel = this.InitializeParameterVM<int>(
            setValueAction: value => StandardTiming.ActivePixels[Orientation.Horizontal] = value,
            getValue: () => StandardTiming.ActivePixels[Orientation.Horizontal],
            validationRule: new IntValidationRule(256, 2288));

          _horizontalPixel.PropertyChanged += (s, e) =>
          {
            RecomputeVerticalActive();
          };

          // Rewrites the requested value before it is stored, so widths set through this wrapper
          // reach the timing as multiples of 8.
          _horizontalPixel.OnValueChangeRequest += (s, e) =>
          {
            e.NewValue = ConvertToNearestStepEight(e.NewValue);
          };
        }

        return _horizontalPixel;

      }
    }

    private static int ConvertToNearestStepEight(int pixelValue)
    {
      // A remainder of 4 or less rounds down and 5 to 7 rounds up: 1924 becomes 1920, and 1925
      // becomes 1928. Exact multiples pass through unchanged.
      var remainder = pixelValue % 8;

      if (remainder == 0)
      {
        return pixelValue;
      }

      if (remainder <= 4)
      {
        return pixelValue - remainder;
      }

      return pixelValue + (8 - remainder);
    }

    /// <summary>
    /// Variant that adds a validation rule, used for fields typed in by the user; every variant
    /// registers the wrapper through Disposable and marks it dirtyable.
    /// </summary>
    private ParameterWrapperVM<T> InitializeParameterVM<T>(Action<T> setValueAction, Func<T> getValue, ValidationRule validationRule)
    {
      var vm = Disposable(new ParameterWrapperVM<T>(setValueAction, getValue));
      vm.IsDirtyable = true;
      vm.Validation.Rules.Add(validationRule);
      return vm;
    }

    private ParameterWrapperVM<T> InitializeParameterWrapperVM<T>(Action<T> setValueAction, Func<T> getValue)
    {
      var vm = Disposable(new ParameterWrapperVM<T>(setValueAction, getValue));
      vm.IsDirtyable = true;
      return vm;
    }

    /// <summary>
    /// Adds a display formatter on top of the plain wrapper.
    /// </summary>
    private ParameterWrapperVM<T> InitializeParameterWrapperVM<T>(Action<T> setValueAction, Func<T> getValue, ICustomFormatter formatter)
    {
      var vm = InitializeParameterWrapperVM<T>(setValueAction, getValue);
      vm.ValueFormatter = formatter;
      return vm;
    }

    private ParameterWrapperVM<string> _verticalPixel;
    public ParameterWrapperVM<string> VerticalPixel
    {
      get
      {
        // Shown with an "x " prefix (e.g. "x 1080") so it reads as the second half of width x
        // height; the setter parses the text back into the timing.
        return _verticalPixel ??= this.InitializeParameterWrapperVM<string>(
          setValueAction: value => StandardTiming.ActivePixels[Orientation.Vertical] = Int32.Parse(value),
          getValue: () => StandardTiming.ActivePixels[Orientation.Vertical].ToString(),
          formatter: new CustomFormatterDelegate<string>(v => "x " + v));
      }
    }

    private ParameterWrapperVM<string> _refreshRate;
    public ParameterWrapperVM<string> RefreshRate
    {
      get
      {
        // Kept as a string for text entry; the rule checks it as an integer between
        // REFRESH_RATE_MIN and REFRESH_RATE_MAX, and the setter parses it into the timing.
        return _refreshRate ??= this.InitializeParameterVM<string>(
          setValueAction: value => StandardTiming.RefreshRate = Int32.Parse(value),
          getValue: () => StandardTiming.RefreshRate.ToString(),
          validationRule: new IntValidationRule(REFRESH_RATE_MIN, REFRESH_RATE_MAX));
      }
    }

    public static string RefreshRateUnit
    {
      get
      {
        return "Hz";
      }
    }

    public ObservableCollection<IStandardTiming> StandardTimingPresets
    {
      get
      {
        return _standardTimingPresets;
      }
    }

    private IStandardTiming _selectedTimingPreset = null;

    public IStandardTiming SelectedTimingPreset
    {
      get
      {
        return _selectedTimingPreset;
      }

      // Copies the preset through the wrappers rather than into the timing directly, so snapping
      // and dirty tracking apply. The aspect ratio is set last, so its change handler recomputes
      // the vertical value from the preset's width and ratio.
      set
      {
        _selectedTimingPreset = value;
        HorizontalPixel.Value = _selectedTimingPreset.ActivePixels[Orientation.Horizontal];
        VerticalPixel.Value = _selectedTimingPreset.ActivePixels[Orientation.Vertical].ToString();
        RefreshRate.Value = _selectedTimingPreset.RefreshRate.ToString();
        SelectedAspectRatio.Value = AspectRatioOptions.Where(x => x.AspectRatio == _selectedTimingPreset.AspectRatio).FirstOrDefault();
      }
    }

    #endregion Properties

    /// <summary>
    /// Reading each property here creates its wrapper and attaches its handlers at construction.
    /// SelectedAspectRatio is created before HorizontalPixel, and its handler reaches
    /// HorizontalPixel only when it fires.
    /// </summary>
    private void InitializeDirtyableCollection()
    {
      Add(IsEnabled);
      Add(SelectedAspectRatio);
      Add(HorizontalPixel);
      Add(VerticalPixel);
      Add(RefreshRate);
    }
  }

  /// <summary>
  /// Pairs a StereoMode value with the text shown for it; both are fixed at construction.
  /// </summary>
  public class StereoModeVM : ViewModel, IStereoModeVM
  {
    private readonly StereoMode _stereoMode;
    private readonly string _stereoModeDisplayText;

    public StereoModeVM(StereoMode stereoMode, string stereoModeDisplayText)
    {
      _stereoMode = stereoMode;
      _stereoModeDisplayText = stereoModeDisplayText;
    }

    public StereoMode StereoMode
    {
      get
      {
        return _stereoMode;
      }
    }

    public string StereoModeDisplayText
    {
      get
      {
        return _stereoModeDisplayText;
      }
    }
  }


}
