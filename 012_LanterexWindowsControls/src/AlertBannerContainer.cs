/*
 * Connects containers to shared alert banners through a static lookup keyed by the container Id.
 * Every container with the same Id, and every caller of GetAlertBanner with that Id, gets the same
 * instance.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Lanterex.Windows.Controls
{
  public class AlertBannerContainer : ContentControl
  {
    /// <summary>
    /// Static, so entries last for the whole process and are never removed.
    /// </summary>
    private static readonly Dictionary<string, AlertBanner> AlertBanners = new Dictionary<string, AlertBanner>();

    static AlertBannerContainer()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(AlertBannerContainer), new FrameworkPropertyMetadata(typeof(AlertBannerContainer)));
    }

    /// <summary>
    /// The default empty string does not raise the callback, so AlertBanner stays null until an Id
    /// is set.
    /// </summary>
    public static DependencyProperty IdProperty = DependencyProperty.Register("Id", typeof(string), typeof(AlertBannerContainer),
      new PropertyMetadata(string.Empty, OnContainerIdChanged));
    public string Id
    {
      get => GetValue(IdProperty)?.ToString();
      set => SetValue(IdProperty, value);
    }

    public static DependencyProperty AlertBannerProperty = DependencyProperty.Register("AlertBanner", typeof(AlertBanner), typeof(AlertBannerContainer));
    public AlertBanner AlertBanner
    {
      get => (AlertBanner)GetValue(AlertBannerProperty);
      set => SetValue(AlertBannerProperty, value);
    }



    private static void OnContainerIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var alertBannerContainer = (AlertBannerContainer)d;
      var id = e.NewValue?.ToString();
      alertBannerContainer.AlertBanner = id == null ? null : GetAlertBanner(id);
    }

    /// <summary>
    /// Creates a banner on first request, so a view model that asks before its container loads
    /// still gets the instance the container will show; two calls with "main" return one object.
    /// </summary>
    public static AlertBanner GetAlertBanner(string containerId)
    {
      if (AlertBanners.TryGetValue(containerId, out var alertBanner)) return alertBanner;

      var newAlertBanner = new AlertBanner();
      AlertBanners.Add(containerId, newAlertBanner);
      return newAlertBanner;
    }
  }
}
