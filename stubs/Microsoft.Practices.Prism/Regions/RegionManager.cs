// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry serves for .NET 10: regions on WPF elements.
// An element names its region with the RegionName attached property; a view registered for that name
// is shown in it (ContentControl: as its content; ItemsControl: as an item), whichever comes first,
// the registration or the element's load.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Practices.Prism.Regions
{
    public class RegionManager : IRegionManager
    {
        /// <summary>The name of the region that an element holds.</summary>
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        private static readonly List<FrameworkElement> s_RegionElements = new List<FrameworkElement>();
        private static readonly List<RegionManager> s_Managers = new List<RegionManager>();

        private readonly List<ViewRegistration> m_Registrations = new List<ViewRegistration>();

        public RegionManager()
        {
            s_Managers.Add(this);
        }

        public static string GetRegionName(DependencyObject element)
        {
            return (string)element.GetValue(RegionNameProperty);
        }

        public static void SetRegionName(DependencyObject element, string value)
        {
            element.SetValue(RegionNameProperty, value);
        }

        public IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
        {
            if (getContentDelegate == null)
                throw new ArgumentNullException("getContentDelegate");

            ViewRegistration registration = new ViewRegistration { RegionName = regionName, GetContent = getContentDelegate };
            m_Registrations.Add(registration);
            foreach (FrameworkElement element in s_RegionElements.ToArray())
            {
                if (GetRegionName(element) == regionName)
                    Show(registration, element);
            }
            return this;
        }

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = d as FrameworkElement;
            if (element == null || e.OldValue != null)
                return;

            element.Loaded += (s, a) => AddRegionElement(element);
            element.Unloaded += (s, a) => s_RegionElements.Remove(element);
            if (element.IsLoaded)
                AddRegionElement(element);
        }

        private static void AddRegionElement(FrameworkElement element)
        {
            if (!s_RegionElements.Contains(element))
                s_RegionElements.Add(element);

            string regionName = GetRegionName(element);
            foreach (RegionManager manager in s_Managers)
            {
                foreach (ViewRegistration registration in manager.m_Registrations)
                {
                    if (registration.RegionName == regionName)
                        Show(registration, element);
                }
            }
        }

        /// <summary>Creates the view once and puts it into the element, unless it is there already.</summary>
        private static void Show(ViewRegistration registration, FrameworkElement element)
        {
            // Here the delegate runs once per registration, and that one view goes into every
            // element with the region name; Prism calls the delegate for each region it fills, so
            // each region gets its own view.
            if (registration.View == null)
                registration.View = registration.GetContent();

            ContentControl contentControl = element as ContentControl;
            ItemsControl itemsControl = element as ItemsControl;
            if (contentControl != null)
            {
                if (!ReferenceEquals(contentControl.Content, registration.View))
                    contentControl.Content = registration.View;
            }
            else if (itemsControl != null)
            {
                if (!itemsControl.Items.Contains(registration.View))
                    itemsControl.Items.Add(registration.View);
            }
            else
            {
                throw new InvalidOperationException(string.Format(
                    "Region '{0}' is on a {1}, which can hold no view.", registration.RegionName, element.GetType().Name));
            }
        }

        private class ViewRegistration
        {
            public string RegionName;
            public Func<object> GetContent;
            public object View;
        }
    }
}
