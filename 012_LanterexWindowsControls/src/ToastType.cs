/*
 * The kinds of message a Toast shows; its template picks the look from it.
 */
namespace Lanterex.Windows.Controls
{
    public enum ToastType
    {
        Information,
        Warning,
        Error
    }
}
