using System;
using System.Collections.Generic;
using Lanterex.Windows.Controls;
using RENRILIA.Infrastructure.Extensions;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
  public class SelectableEstablishedTimingVM : DirtyableObserverVM, ISelectableEstablishedTimingVM
  {
    #region Private Objects

    private readonly IList<string> _supportedEstablishedTimings;
    private readonly string _displayText;
    private bool _isSelected;
    private bool _isEnabled;
    private readonly int _index;
    
    #endregion

    #region Constructor

    /// <summary>
    /// This class is using to bind with the EstablishedTimingsComboCheckBoxView 
    /// </summary>    
    /// <param name="supportedEstablishedTimings">List of established timings supported by the EDID, list will be manipulated using this class.</param>    
    /// <param name="displayText">display text of the established timing.</param>    
    public SelectableEstablishedTimingVM(IList<string> supportedEstablishedTimings, string displayText, bool isSelected, int index, bool isEnabled = true)
    {
      _supportedEstablishedTimings = supportedEstablishedTimings;
      _displayText = displayText;
      _isSelected = isSelected;
      _index = index;
      _isEnabled = isEnabled;

      this.ResourceLocator = ResourceLocatorDefault.Instance;
      InitializeDirtyableCollection();
    }

    #endregion
    
    public string DisplayText
    {
      get
      {
        return _displayText;
      }
    }


    private ParameterWrapperVM<bool> _isSelectedParameter;

    public ParameterWrapperVM<bool> IsSelected
    {
      get
      {
        return _isSelectedParameter ??= InitializeParameterWrapperVM(
          setValueAction: value =>
          {
            _isSelected = value;
            UpdateSupportedEstablishedTimings(value);
          },
          getValue: () =>
          {
            return _isSelected;
          });
      }
    }

    public int Index
    {
      get
      {
        return _index;
      }
    }

    /// <summary>
    /// Property used by the ComboCheckBoxControl to see if it's been checked. i.e. true if checked.
    /// </summary>
    public bool IsChecked
    {
      get
      {
        return this.IsSelected.Value;
      }

      set
      {
        this.IsSelected.Value = value;
      }
    }

    /// <summary>
    /// Property used to determine if the item can be selected. If not enabled, item will appear greyed out
    /// such that a user cannot even select or check the item.
    /// </summary>
    public bool IsEnabled
    {
      get
      {
        return this._isEnabled;
      }

      set
      {
        this._isEnabled = value;
      }
    }

    /// <summary>
    /// Property used by the ComboCheckBoxControl as the text to display within the checkbox.
    /// </summary>
    public string ItemName
    {
      get
      {
        return this._displayText;
      }
      set
      {
        // intentionally left empty
      }
    }

    #region Private Methods

    private ParameterWrapperVM<bool> InitializeParameterWrapperVM(Action<bool> setValueAction, Func<bool> getValue)
    {
      var vm = Disposable(new ParameterWrapperVM<bool>(setValueAction, getValue));
      vm.IsDirtyable = true;
      return vm;
    }

    private void UpdateSupportedEstablishedTimings(bool isSelected)
    {
      if (isSelected)
      {
        _supportedEstablishedTimings.Add(DisplayText);
      }
      else
      {
        _supportedEstablishedTimings.Remove(DisplayText);
      }
    }

    private void InitializeDirtyableCollection()
    {
      Add(IsSelected);
    }
    #endregion
  }
}
