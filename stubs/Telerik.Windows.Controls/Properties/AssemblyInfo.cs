// Stand-in for the Telerik UI suite for WPF (Telerik.Windows.Controls), which no registry serves: the XAML namespace
// that the views use for it ("telerik:" prefix).
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.GridView")]
