/*
 * Event data for a region changed with the mouse: its name plus either its new width and height or
 * its new left and top. Each value is set once in a constructor; the private setters keep the
 * arguments fixed for every handler. The two delegates give handlers of the size and location
 * events their typed arguments.
 */
using System;

namespace Lanterex.Windows.Controls.RegionEditor
{
    public delegate void RegionSizeChangedEventHandler(object sender, SceneRegionSizeChangedEventArgs e);

    public delegate void RegionLocationChangedEventHandler(object sender, SceneRegionLocationChangedEventArgs e);

    /// <summary>Raised when a region has been resized with the mouse.</summary>
    public class SceneRegionSizeChangedEventArgs : EventArgs
    {
        public SceneRegionSizeChangedEventArgs(string regionName, double width, double height)
        {
            RegionName = regionName;
            Width = width;
            Height = height;
        }

        public string RegionName { get; private set; }
        public double Width { get; private set; }
        public double Height { get; private set; }
    }

    /// <summary>Raised when a region has been moved with the mouse.</summary>
    public class SceneRegionLocationChangedEventArgs : EventArgs
    {
        public SceneRegionLocationChangedEventArgs(string regionName, double left, double top)
        {
            RegionName = regionName;
            Left = left;
            Top = top;
        }

        public string RegionName { get; private set; }
        public double Left { get; private set; }
        public double Top { get; private set; }
    }
}
