/*
 * Picks the WPF data template for an EDID input: "ValidInput" when its EDID is flagged supported
 * and "InputNotSupported" otherwise. Returns null when the container is not a FrameworkElement or
 * the item is not an IEDIDInputVM.
 */
#region

using System;
using System.Windows;
using System.Windows.Controls;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.Infrastructure.CDA;

#endregion

namespace RENRILIA.EDIDManager.II.Views
{
    public class EDIDInputSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;
            if (element == null) return null;

            var edidInput = item as IEDIDInputVM;
            if (edidInput == null) return null;

            // FindResource searches from this element up through its resources and throws if the
            // key is not found.
            return edidInput.EDIDContent.Flags.IsEDIDSupported
                       ? element.FindResource("ValidInput") as DataTemplate
                       : element.FindResource("InputNotSupported") as DataTemplate;
        }
    }
}
