namespace Lanterex.Windows.Controls.RegionEditor
{
    /// <summary>
    /// Marks a region whose position and size are controlled within the editor's bounds.
    /// </summary>
    public interface IBoundControllable
    {
    }
}
