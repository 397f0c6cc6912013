namespace Lanterex.Windows.Controls.OSDCustomiser.Models
{
    /// <summary>
    /// The icons of the on-screen-display menu. The value is the icon's id in the menu text that
    /// OSDCustomiserView reads and writes; Empty marks a free slot, and Trash and TrashHover are the
    /// editor's own bin images.
    /// </summary>
    public enum OSDMenuIcons
    {
        Empty = 0,
        Arrows = 1,
        AutoImage = 2,
        Camera = 3,
        Freeze = 4,
        Clear = 5,
        Colors = 6,
        Ellipse = 7,
        Eraser = 8,
        Spotlight = 9,
        Font = 10,
        Freehand = 11,
        Inputs = 12,
        Line = 13,
        Mute = 14,
        Paint = 15,
        Pan = 16,
        Highlighter = 17,
        Pointer = 18,
        Rectangle = 19,
        Redo = 20,
        Whiteboard = 21,
        Thickness = 22,
        Tools = 23,
        Undo = 24,
        Zoom = 25,
        Trash = 26,
        TrashHover = 27,
        WindowPresets = 29
    }
}
