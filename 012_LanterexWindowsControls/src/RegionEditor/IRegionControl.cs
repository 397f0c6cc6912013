using System.Windows.Documents;

namespace Lanterex.Windows.Controls.RegionEditor
{
    /// <summary>
    /// A region the RegionEditorControl places on its canvas: the region sits inside its own
    /// AdornerDecorator, which is what the editor adds to and removes from the canvas.
    /// </summary>
    public interface IRegionControl
    {
        object Tag { get; set; }

        AdornerDecorator Decorator { get; }
    }
}
