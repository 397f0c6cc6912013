namespace Lanterex.Windows.Controls.QuantumCanvas.EventArguments
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// EventArgs class
    /// </summary>
    public class CanvasDragMoveEventArgs : EventArgs
    {
        public Point CurrentLocation { get; set; }
        public object Sender { get; set; }

        public CanvasDragMoveEventArgs(object sender, Point currentLocation)
        {
            Sender = sender;
            CurrentLocation = currentLocation;
        }
    }

    public class CanvasAreaSelectionEndEventArgs : EventArgs
    {
        public Point SelectionStartPoint { get; private set; }
        public Point SelectionEndPoint { get; private set; }

        public CanvasAreaSelectionEndEventArgs(Point selectionStartPoint, Point selectionEndPoint)
        {
            SelectionStartPoint = selectionStartPoint;
            SelectionEndPoint = selectionEndPoint;
        }
    }

    /// <summary>
    /// Event args for an CanvasDragEndEventArgs.
    /// </summary>
    public class CanvasDragEndEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Returns the internal data item being dragged.
        /// </summary>
        public object DataItem { get; set; }

        public Point Coordinates { get; set; }

        #endregion

        public CanvasDragEndEventArgs(object dataItem, Point coordinates)
        {
            DataItem = dataItem;
            Coordinates = coordinates;
        }
    }

    /// <summary>
    /// Event args for a drag drag event.
    /// </summary>
    public class CanvasDragEventArgs : EventArgs
    {
        public object DataItem { get; set; }
        public Point AppliedShift { get; set; }
        public Point CurrentLocation { get; set; }

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EventArgs"/> class.
        /// </summary>
        public CanvasDragEventArgs(Point appliedShift, object dataItem, Point currentLocation)
        {
            AppliedShift = appliedShift;
            CurrentLocation = currentLocation;
            DataItem = dataItem;
        }

        #endregion
    }

    /// <summary>
    /// EventArgs class
    /// </summary>
    public class CanvasDragStartEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Returns the internal data item being dragged.
        /// </summary>
        public object DataItem { get; private set; }
        public Point Coordinates { get; private set; }
        public double ScaleFactor { get; set; }
        public MouseButton MouseButtonDrag { get; private set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EventArgs"/> class.
        /// </summary>
        public CanvasDragStartEventArgs(object dataItem, Point coordinates, MouseButton mouseButton)
        {
            DataItem = dataItem;
            Coordinates = coordinates;
            MouseButtonDrag = mouseButton;
        }

        #endregion
    }

    public class CanvasDragValidateSourceEventArg : EventArgs
    {
        public bool IsSourceValid { get; set; }
        public object Data { get; private set; }

        public CanvasDragValidateSourceEventArg(object data)
        {
            IsSourceValid = false; // start invalid
            Data = data;
        }
    }

    /// <summary>
    /// Wraps the data context of a dragged item.
    /// </summary>
    public class DragDataItem
    {
        public readonly object DataContext;

        public DragDataItem(object dataContext)
        {
            DataContext = dataContext;
        }
    }

    /// <summary>
    /// EventArgs class
    /// </summary>
    public class CanvasResizeStartEventArgs : EventArgs
    {
        #region Properties

        public ControlHelperLib.PositionIndicators Position { get; set; }

        public List<DragDataItem> DataItems { get; set; }

        public Point AppliedShift { get; set; }

        #endregion

        #region Constructor

        public CanvasResizeStartEventArgs(Point appliedShift, List<DragDataItem> dataItems, ControlHelperLib.PositionIndicators pos)
        {
            AppliedShift = appliedShift;
            Position = pos;
            DataItems = dataItems;
        }

        #endregion
    }

    /// <summary>
    /// Event args for a resize event.
    /// </summary>
    public class CanvasResizeEventArgs : EventArgs
    {
        #region Properties
        public List<DragDataItem> DataItems { get; private set; }

        public ControlHelperLib.PositionIndicators Position { get; private set; }

        public Point AppliedShift { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EventArgs"/> class.
        /// </summary>
        public CanvasResizeEventArgs(Point appliedShift, List<DragDataItem> dataItems, ControlHelperLib.PositionIndicators pos)
        {
            AppliedShift = appliedShift;
            Position = pos;
            DataItems = dataItems;
        }

        #endregion
    }

    /// <summary>
    /// Event args for a resize end event.
    /// </summary>
    public class CanvasResizeEndEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Returns the data items being resized.
        /// </summary>
        public List<DragDataItem> DataItems { get; private set; }

        public ControlHelperLib.PositionIndicators Position { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EventArgs"/> class.
        /// </summary>
        public CanvasResizeEndEventArgs(DragDataItem dataItem, List<DragDataItem> dataItems, ControlHelperLib.PositionIndicators pos)
        {
            Position = pos;
            DataItems = dataItems;
        }

        #endregion
    }

    public class DragDropItemDropedEventArg : EventArgs
    {
        public object DraggData { get; private set; }
        public Point MouseCoordinates { get; private set; }

        #region Constructor

        public DragDropItemDropedEventArg(object draggData, Point mouseCoordinates)
        {
            DraggData = draggData;
            MouseCoordinates = mouseCoordinates;
        }

        #endregion
    }

    public class DragDropStartEventArgs : EventArgs
    {
        public object DragedData { get; private set; }
        public MouseButton DragButton { get; private set; }

        public DragDropStartEventArgs(object dragedData, MouseButton dragButton)
        {
            DragedData = dragedData;
            DragButton = dragButton;
        }
    }
}
