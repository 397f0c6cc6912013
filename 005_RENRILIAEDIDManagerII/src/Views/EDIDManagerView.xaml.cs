namespace RENRILIA.EDIDManager.II.Views
{
    using EDIDManager.II.Contracts;
    using System.Windows;
    using System.Windows.Controls;
    /// <summary>
    /// Interaction logic for EdidManagerView.xaml
    /// </summary>
    public partial class EDIDManagerView : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EDIDManagerView" /> class.
        /// </summary>
        public EDIDManagerView()
        {
            this.InitializeComponent();
            Loaded += (s, e) =>
            {
                EDIDBusyIndicator.IsBusy = false;
            };
        }
        #endregion Constructors
    }
}
