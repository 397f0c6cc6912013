/*
 * The kinds of alert an AlertBanner shows; its template picks the look from it.
 */
namespace Lanterex.Windows.Controls
{
    public enum AlertBannerType
    {
        Warning
    }
}
