/*
 * A receiver shown by the Workstations control.
 */
namespace Lanterex.Windows.Controls
{
    public interface IRxDevice
    {
    }
}
