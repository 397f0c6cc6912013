namespace RENRILIA.EDIDManager.II.Views.TemplateSelectors
{
    using RENRILIA.EDIDManager.II.Contracts.IO;

    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Output data template selector class.
    /// </summary>
    public class EdidConnectedOutputSelector : System.Windows.Controls.DataTemplateSelector
    {
        #region Methods

        /// <summary>
        ///  Selects a <see cref="System.Windows.DataTemplate"/> for the data item in a specific container.
        /// </summary>
        /// <param name="item">the data object for which to select the template</param>
        /// <param name="container">a reference to the container for <paramref name="item"/></param>
        /// <returns>Returns the data template the respective data is to be applied to</returns>
        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            System.Windows.FrameworkElement element = container as System.Windows.FrameworkElement;
            if (element != null)
            {
                var outputVM = item as IEDIDOutputVM;
                if (outputVM?.EDIDContent?.EDIDParameter?.EDID?.EDIDFile is VMs.EDID_File.EmptyEDIDFileVM)
                    return element.FindResource("EmptyEdidConnectedTemplate") as System.Windows.DataTemplate;
                return element.FindResource("EdidConnectedTemplate") as System.Windows.DataTemplate;
            }

            return null;
        }
        #endregion Methods
    }
}
