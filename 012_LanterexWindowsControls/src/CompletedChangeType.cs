/*
 * What ended an in-place edit of an EditableLabel.
 */
namespace Lanterex.Windows.Controls
{
    public enum CompletedChangeType
    {
        LostFocus
    }
}
