/*
 * Routed event data that carries a spin direction, which is fixed at construction because the
 * setter is private.
 */
using System.Windows;


namespace Lanterex.Windows.Controls
{
    /// <summary>
    /// Provides data for a spin event.
    /// </summary>
    public class SpinEventArgs : RoutedEventArgs
    {
        public SpinDirection Direction { get; private set; }


        public SpinEventArgs(SpinDirection direction)
        {
            Direction = direction;
        }
    }
}
