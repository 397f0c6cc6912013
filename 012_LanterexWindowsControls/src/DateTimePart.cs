/*
 * The part of a time a TimePartUpDown edits.
 */
namespace Lanterex.Windows.Controls
{
    public enum DateTimePart
    {
        Other,
        Hour12,
        Hour24,
        Minute,
        Second,
        Millisecond
    }
}
