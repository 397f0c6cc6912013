/*
 * Exposes one orientation of a detailed timing descriptor as editable, dirty-tracked parameter
 * wrappers for the UI. Each property lazily builds a ParameterWrapperVM whose getter lambda reads
 * the model entry indexed by the stored orientation, and whose setter lambda parses the edited
 * value and writes it back to that same entry. The constructor forces every wrapper into existence
 * and adds it to the base collection, so all wrappers exist before any binding reads them. All the
 * lambdas share two fields: the descriptor model and the orientation.
 */
#region Using Directives

using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using Lanterex.Windows.Data.Validation.Rules;
using Orientation = RENRILIA.EDIDEditor.Model.Orientation;

#endregion

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
  /// <summary>
  /// ViewModel to hold detailed timings information for a single orientation.
  /// </summary>
  public class DetailedTimingDescriptorVM : DirtyableObserverVM, IDetailedTimingDescriptorVM
  {
    #region Constructors

    /// <summary>
    /// Standard constructor
    /// </summary>
    /// <param name="detailedTimingDescriptor">The Detailed timing descriptor to use as a data source.</param>
    /// <param name="orientation">The Orientation (enum) to retrieve and expose</param>
    public DetailedTimingDescriptorVM(IDetailedTimingDescriptor detailedTimingDescriptor, Orientation orientation)
    {
      // Both fields must be set before InitializeDirtyableCollection runs. The wrappers it creates
      // capture this instance, and SyncOffset and SyncPulseWidth read _orientation at creation
      // time to pick their range.
      _detailedTimingDescriptor = detailedTimingDescriptor;
      _orientation = orientation;
      ResourceLocator = Infrastructure.Resources.ResourceLocatorDefault.Instance;
      // Reading each property here creates its wrapper through the ?? lazy pattern and registers
      // it, so every later read returns the same cached instance.
      InitializeDirtyableCollection();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Active Time field
    /// </summary>
    public ParameterWrapperVM<string> ActiveTime
    {
      // int.Parse throws on text that is not an integer. The rule's bounds are 0 and 0xFFF (4095),
      // the same bounds used by BlankingTime and ImageSize.
      get { return _activeTime ?? (_activeTime = InitializeParameterVM(value => _detailedTimingDescriptor.ActiveTime[_orientation] = int.Parse(value),
                                                                                      () => _detailedTimingDescriptor.ActiveTime[_orientation].ToString(), new IntValidationRule(0,0xFFF))); }
    }

    /// <summary>
    /// Blanking Time field
    /// </summary>
    public ParameterWrapperVM<string> BlankingTime
    {
      get { return _blankingTime ?? (_blankingTime = InitializeParameterVM(value => _detailedTimingDescriptor.BlankingTime[_orientation] = int.Parse(value),
                                                                           () => _detailedTimingDescriptor.BlankingTime[_orientation].ToString(), new IntValidationRule(0, 0xFFF))); }
    }

    /// <summary>
    /// Border field
    /// </summary>
    public ParameterWrapperVM<string> Border
    {
      // Border gets the narrower upper bound 0xFF (255).
      get { return _border ?? (_border = InitializeParameterVM(value => _detailedTimingDescriptor.Border[_orientation] = int.Parse(value),
                                                                           () => _detailedTimingDescriptor.Border[_orientation].ToString(), new IntValidationRule(0, 0xFF))); }
    }

    /// <summary>
    /// Frequency field
    /// </summary>
    public ParameterWrapperVM<string> Frequency
    {
      // Frequency uses the overload without a validation rule and parses with double.Parse, so it
      // has no range check and fractional text such as 59.94 is accepted.
      get { return _frequency ?? (_frequency = InitializeParameterVM(value => _detailedTimingDescriptor.Frequency[_orientation] = double.Parse(value),
                                                                           () => _detailedTimingDescriptor.Frequency[_orientation].ToString())); }
    }

    /// <summary>
    /// ImageSize field
    /// </summary>
    public ParameterWrapperVM<string> ImageSize
    {
      get { return _imageSize ?? (_imageSize = InitializeParameterVM(value => _detailedTimingDescriptor.ImageSize[_orientation] = int.Parse(value),
                                                                           () => _detailedTimingDescriptor.ImageSize[_orientation].ToString(), new IntValidationRule(0, 0xFFF))); }
    }

    /// <summary>
    /// SyncOffset field
    /// </summary>
    public ParameterWrapperVM<string> SyncOffset
    {
      // The upper bound depends on orientation: Horizontal allows up to 0x3FF (1023) and any other
      // orientation up to 0x3F (63). For example, a vertical offset of 64 falls outside the rule
      // while a horizontal one does not.
      get { return _syncOffset ?? (_syncOffset = InitializeParameterVM(value => _detailedTimingDescriptor.SyncOffset[_orientation] = int.Parse(value),
                                                                           () => _detailedTimingDescriptor.SyncOffset[_orientation].ToString(),
                                                                           new IntValidationRule(0,_orientation == Orientation.Horizontal ? 0x3FF : 0x3F ))); }
    }

    /// <summary>
    /// SyncPulseWidth field
    /// </summary>
    public ParameterWrapperVM<string> SyncPulseWidth
    {
      // Uses the same orientation-dependent bounds as SyncOffset: 1023 for Horizontal, 63
      // otherwise.
      get { return _syncPulseWidth ?? (_syncPulseWidth = InitializeParameterVM(value => _detailedTimingDescriptor.SyncPulseWidth[_orientation] = int.Parse(value),
                                                                           () => _detailedTimingDescriptor.SyncPulseWidth[_orientation].ToString(),
                                                                           new IntValidationRule(0, _orientation == Orientation.Horizontal ? 0x3FF : 0x3F))); }
    }

    /// <summary>
    /// Options for polarity
    /// </summary>
    public ObservableCollection<Polarity> PolarityOptions
    {
      // Built once and then cached; it holds every value of the Polarity enum, in the order
      // Enum.GetValues returns them, for a selection list.
      get { return _polarityOptions ?? (_polarityOptions = GetPossiblePolarityOptions()); }
    }

    /// <summary>
    /// Polarity field
    /// </summary>
    public ParameterWrapperVM<Polarity> Polarity
    {
      // Polarity and SelectedPolarity are separate wrapper instances over the same model entry,
      // Polarity[_orientation], and both are registered in the constructor.
      get { return _polarity ?? (_polarity = InitializeParameterVM(value => _detailedTimingDescriptor.Polarity[_orientation] = value,
                                                                           () => _detailedTimingDescriptor.Polarity[_orientation])); }
    }

    /// <summary>
    /// Exposed for the sake of XAML type conversator.
    /// </summary>
    public ParameterWrapperVM<Polarity> SelectedPolarity
    {
      get
      {
        return _selectedPolarity ?? (_selectedPolarity = InitializeParameterVM(value => _detailedTimingDescriptor.Polarity[_orientation] = value,
                                                                               () => _detailedTimingDescriptor.Polarity[_orientation]));
      }
    }

    private static ObservableCollection<Polarity> GetPossiblePolarityOptions()
    {
      var returnValue = new ObservableCollection<Polarity>();
      foreach (Polarity polarity in Enum.GetValues(typeof(Polarity)))
        returnValue.Add(polarity);

      return returnValue;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Used by the validated string properties: it wraps the accessor pair, routes the wrapper
    /// through the base class's Disposable, marks it dirtyable and attaches the single validation
    /// rule.
    /// </summary>
    private ParameterWrapperVM<string> InitializeParameterVM(Action<string> setValueAction, Func<string> getValue, ValidationRule validationRule)
    {
      var parameterVM = Disposable(new ParameterWrapperVM<string>(setValueAction, getValue));
      parameterVM.IsDirtyable = true;
      parameterVM.Validation.Rules.Add(validationRule);

      return parameterVM;
    }

    /// <summary>
    /// Polarity values are passed through without parsing, so this overload attaches no validation
    /// rule.
    /// </summary>
    private ParameterWrapperVM<Polarity> InitializeParameterVM(Action<Polarity> setValueAction, Func<Polarity> getValue)
    {
      var parameterVM = Disposable(new ParameterWrapperVM<Polarity>(setValueAction, getValue));
      parameterVM.IsDirtyable = true;
      return parameterVM;
    }

    /// <summary>
    /// Only Frequency calls this rule-less string overload.
    /// </summary>
    private ParameterWrapperVM<string> InitializeParameterVM(Action<string> setValueAction, Func<string> getValue)
    {
      var parameterVM = Disposable(new ParameterWrapperVM<string>(setValueAction, getValue));
      parameterVM.IsDirtyable = true;
      return parameterVM;
    }

    /// <summary>
    /// Adds all nine wrappers to the base collection. A property left out here would be created
    /// only on its first read and would not be in this collection.
    /// </summary>
    private void InitializeDirtyableCollection()
    {
      this.Add(ActiveTime);
      this.Add(BlankingTime);
      this.Add(Border);
      this.Add(ImageSize);
      this.Add(SyncOffset);
      this.Add(SyncPulseWidth);
      this.Add(SelectedPolarity);
      this.Add(Frequency);
      this.Add(Polarity);
    }
    #endregion

    #region Fields

    /// <summary>
    /// This is the model instance every lambda reads and writes. The VM keeps no copy of the
    /// values, so reads always reflect the model's current state.
    /// </summary>
    private readonly IDetailedTimingDescriptor _detailedTimingDescriptor;
    /// <summary>
    /// This index is used in every model access, so this VM only ever touches one orientation's
    /// entries.
    /// </summary>
    private readonly Orientation _orientation;

    private ParameterWrapperVM<string> _activeTime;
    private ParameterWrapperVM<string> _blankingTime;
    private ParameterWrapperVM<string> _border;
    private ParameterWrapperVM<string> _frequency;
    private ParameterWrapperVM<string> _imageSize;
    private ParameterWrapperVM<string> _syncOffset;
    private ParameterWrapperVM<string> _syncPulseWidth;
    private ObservableCollection<Polarity> _polarityOptions;
    private ParameterWrapperVM<Polarity> _polarity;
    private ParameterWrapperVM<Polarity> _selectedPolarity;
    #endregion
  }
}
