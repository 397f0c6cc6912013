/*
 * The kinds of tie a TieBox shows.
 */
namespace Lanterex.Windows.Controls
{
    public enum TieTypeEnum
    {
        None,
        Follow,
        Video,
        Audio,
        USB
    }
}
