/*
 * Scroll viewer whose empty OnMouseWheel override leaves mouse wheel input unhandled here.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace Lanterex.Windows.Controls
{
    internal class TieMatrixScrollViewer : ScrollViewer
    {

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
        }
    }
}
