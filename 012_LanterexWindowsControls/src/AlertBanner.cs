/*
 * Holds the state of an alert banner for binding: its type, two messages, its buttons and whether
 * it is active. Setting IsActive to false closes the banner. That first runs the close callback
 * and then, after a short delay on a background task, clears the banner back to its defaults on
 * the UI thread.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Lanterex.Windows.Controls.Command;

namespace Lanterex.Windows.Controls
{
  public class AlertBanner : INotifyPropertyChanged
  {
    private AlertBannerType _alertBannerType;
    private string _primaryMessage = string.Empty;
    private string _secondaryMessage = string.Empty;
    private bool _isActive;

    public AlertBannerType AlertBannerType
    {
      get => _alertBannerType;
      set => SetProperty(ref _alertBannerType, value);
    }

    public string PrimaryMessage
    {
      get => _primaryMessage;
      set => SetProperty(ref _primaryMessage, value);
    }

    public string SecondaryMessage
    {
      get => _secondaryMessage;
      set => SetProperty(ref _secondaryMessage, value);
    }

    public ObservableCollection<AlertButton> Buttons { get; } = new ObservableCollection<AlertButton>();

    public Action OnBannerClosed { get; set; }

    public bool IsActive
    {
      get => _isActive;
      set
      {
        // Nothing happens unless the value really changed, and opening the banner only raises the
        // change event.
        if (!SetProperty(ref _isActive, value)) return;
        if (value) return;
        // The callback runs before the reset below, while the messages and buttons are still in
        // place.
        OnBannerClosed?.Invoke();
        // After 250 ms the reset is marshalled to the application dispatcher, so the messages,
        // type and buttons change on the UI thread and not on the pool thread.
        Task.Run(() =>
        {
          Thread.Sleep(250);
          Application.Current.Dispatcher.Invoke(() =>
          {
            if (!_isActive) ResetAlertBanner();
          });
        });
      }
    }

    public ICommand CloseBannerCommand { get; }

    public AlertBanner()
    {
      CloseBannerCommand = new RelayCommand(CloseBannerCommandHandler);
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Returns false and raises no event when the new value equals the old one, so callers can skip
    /// their side effects.
    /// </summary>
    protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] String propertyName = null)
    {
      if (Equals(storage, value)) return false;
      storage = value;
      OnPropertyChanged(propertyName);
      return true;
    }

    private void CloseBannerCommandHandler()
    {
      IsActive = false;
    }

    /// <summary>
    /// Dropping OnBannerClosed means a callback set for one alert cannot fire when a later alert is
    /// closed.
    /// </summary>
    private void ResetAlertBanner()
    {
      PrimaryMessage = string.Empty;
      SecondaryMessage = string.Empty;
      AlertBannerType = AlertBannerType.Warning;
      Buttons.Clear();
      OnBannerClosed = null;
    }
  }
}
