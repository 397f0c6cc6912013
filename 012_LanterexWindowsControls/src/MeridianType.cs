/*
 * Before or after noon, for the 12-hour TimeSelector.
 */
namespace Lanterex.Windows.Controls
{
    public enum MeridianType
    {
        AM,
        PM
    }
}
