/*
 * A themed resize control that stops any context menu from opening on it.
 */
namespace Lanterex.Windows.Controls.QuantumCanvas.Adorners
{
    using System.Windows;
    using System.Windows.Controls;

    public class ReSizeChrome : Control
    {


        // constructors
        static ReSizeChrome()
        {
            // Makes the theme style keyed to ReSizeChrome supply the template, rather than the
            // base Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ReSizeChrome),
                new FrameworkPropertyMetadata(typeof(ReSizeChrome)));
        }

        public ReSizeChrome()
        {
            ContextMenuOpening += ResizeIndicator_ContextMenuOpening;
        }


        // event handlers
        private void ResizeIndicator_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Marking the event handled keeps any menu from opening.
            e.Handled = true;
        }
    }
}
