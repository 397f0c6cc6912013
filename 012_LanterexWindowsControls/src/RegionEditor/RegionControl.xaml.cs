/*
 * Hosts a rectangular region inside an AdornerDecorator that the control creates for itself, so
 * the region can sit on a Canvas and carry its own ResizingAdorner for moving and resizing.
 * Position and size properties are forwarded to the decorator's Canvas coordinates and dimensions.
 * When the mouse is released after a drag, they are read back from the decorator and the size and
 * location change events are raised. Most adorner settings go through callbacks that do nothing
 * until the Loaded handler has created the adorner, so Loaded replays the current values.
 * Selecting a region changes its label colors and opacity, lifts it to the top of the Canvas
 * stacking order and hides the resize adorners of the sibling regions.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Lanterex.Windows.Controls.Adorners;

namespace Lanterex.Windows.Controls.RegionEditor
{
    [System.ComponentModel.ToolboxItem(false)]
    public partial class RegionControl : UserControl, IRegionControl, IBoundControllable, System.ComponentModel.INotifyPropertyChanged
    {

        #region private fields
        /// <summary>
        /// Shown in the state label and sent with the size and location change events.
        /// </summary>
        private string m_RegionName = "Unknown Region";
        /// <summary>
        /// When true, the state label and the resize adorner stay hidden and hovering does not
        /// bring back the label.
        /// </summary>
        private bool m_PreviewMode;
        /// <summary>
        /// These size limits are handed to the resize adorner only by UpdateValidSizes. Changing
        /// them after load has no effect on dragging until that method is called again.
        /// </summary>
        private List<int> m_ValidVSizes = new List<int>();
        private int m_ValidHMultiple = 0;
        private int m_ValidVMultiple = 0;
        private int m_MaxVSize = 0;
        private int m_MinVSize = 16;
        private int m_MaxHSize = 0;
        private int m_MinHSize = 32;
        private ContextMenu m_ControlContextMenu;
        /// <summary>
        /// Set by adorner_MouseMove whenever the mouse moves with the left button down.
        /// adorner_MouseUp raises the change events only while it is true.
        /// </summary>
        private bool m_RegionChanged;
        private Style _cornerThumbStyle;
        private Style _dragThumbStyle;
        /// <summary>
        /// Guards UserControl_Loaded, because WPF can raise Loaded again each time the element
        /// re-enters the visual tree, and a second pass would add a second adorner.
        /// </summary>
        private bool _controlLoaded;
        /// <summary>
        /// Null until the control has loaded. Every thumb and visibility helper checks for null, so
        /// values set earlier live only in the dependency properties until UserControl_Loaded
        /// applies them.
        /// </summary>
        private ResizingAdorner _resizeAdorner;
        /// <summary>
        /// A value of -1 marks an opacity that has not been set. SelectControl applies only
        /// positive values, so otherwise the constructor's 0.6 stays in place.
        /// </summary>
        private Double _opacitySelected = -1;
        private Double _opacityUnselected = -1;
        #endregion

        #region XAML Properties
        #region IsSelected

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(Boolean), typeof(RegionControl),
            new UIPropertyMetadata(false, IsSelectedCallBack));

        public Boolean IsSelected
        {
            get { return (Boolean)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// WPF calls this only when the effective value changes, so SelectControl assigning
        /// IsSelected the same value again does not recurse.
        /// </summary>
        private static void IsSelectedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((RegionControl)d).SelectControl((Boolean)args.NewValue);
        }

        #endregion
        #region IsResizable

        public static readonly DependencyProperty IsResizableProperty =
            DependencyProperty.Register("IsResizable", typeof(Boolean), typeof(RegionControl),
            new UIPropertyMetadata(true, IsResizableCallBack));

        public Boolean IsResizable
        {
            get { return (Boolean)GetValue(IsResizableProperty); }
            set { SetValue(IsResizableProperty, value); }
        }

        /// <summary>
        /// Before load this does nothing, because no adorner exists yet. UserControl_Loaded pushes
        /// the current value afterwards.
        /// </summary>
        private static void IsResizableCallBack(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((RegionControl)d).ShowResizeAdorner((Boolean)args.NewValue);
        }

        #endregion
        #region OpacitySelected

        public static readonly DependencyProperty OpacitySelectedProperty =
            DependencyProperty.Register("OpacitySelected", typeof(Double), typeof(RegionControl),
            new UIPropertyMetadata(-1.0, OpacitySelectedCallBack));

        public Double OpacitySelected
        {
            get { return (Double)GetValue(OpacitySelectedProperty); }
            set { SetValue(OpacitySelectedProperty, value); }
        }

        /// <summary>
        /// Stores the value for later selection changes. If the region is selected, the value is
        /// applied at once as given. Otherwise a positive unselected value is reapplied, so the
        /// visible opacity keeps matching the unselected state.
        /// </summary>
        private static void OpacitySelectedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            RegionControl control = (RegionControl)d;
            control._opacitySelected = (Double)args.NewValue;
            if (control.IsSelected)
            {
                control.Opacity = (Double)args.NewValue;
            }
            else
            {
                if (control._opacityUnselected > 0)
                {
                    control.Opacity = control._opacityUnselected;
                }
            }
        }

        #endregion
        #region OpacityUnselected

        public static readonly DependencyProperty OpacityUnselectedProperty =
            DependencyProperty.Register("OpacityUnselected", typeof(Double), typeof(RegionControl),
            new UIPropertyMetadata(-1.0, OpacityUnselectedCallBack));

        public Double OpacityUnselected
        {
            get { return (Double)GetValue(OpacityUnselectedProperty); }
            set { SetValue(OpacityUnselectedProperty, value); }
        }

        /// <summary>
        /// Mirrors OpacitySelectedCallBack: an unselected region takes the new value immediately,
        /// and a selected one reapplies its positive selected opacity.
        /// </summary>
        private static void OpacityUnselectedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            RegionControl control = (RegionControl)d;
            control._opacityUnselected = (Double)args.NewValue;
            if (control.IsSelected)
            {
                if (control._opacitySelected > 0)
                {
                    control.Opacity = control._opacitySelected;
                }
            }
            else
            {
                control.Opacity = (Double)args.NewValue;
            }
        }

        #endregion
        #region IsMovable

        public static readonly DependencyProperty IsMovableProperty =
            DependencyProperty.Register("IsMovable", typeof(Boolean), typeof(RegionControl),
            new UIPropertyMetadata(true, IsMovableCallBack));

        public Boolean IsMovable
        {
            get { return (Boolean)GetValue(IsMovableProperty); }
            set { SetValue(IsMovableProperty, value); }
        }

        /// <summary>
        /// Like IsResizable, this reaches the adorner only once it exists.
        /// </summary>
        private static void IsMovableCallBack(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((RegionControl)d).ShowMoveAdorner((Boolean)args.NewValue);
        }

        #endregion
        #region Left

        /// <summary>
        /// Left and Top are stored on this control but applied as the Canvas coordinates of the
        /// enclosing Decorator, because the decorator, not the control, is the Canvas child.
        /// </summary>
        public static readonly DependencyProperty LeftProperty =
            DependencyProperty.Register("Left", typeof(Double), typeof(RegionControl),
            new UIPropertyMetadata(double.Parse("0"), LeftCallBack));

        public Double Left
        {
            get { return (Double)GetValue(LeftProperty); }
            set { SetValue(LeftProperty, value); }
        }

        private static void LeftCallBack(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            Canvas.SetLeft(((RegionControl)d).Decorator, (Double)args.NewValue);
        }

        #endregion
        #region LeftBound

        /// <summary>
        /// The four bound values and BoundToContainer carry no logic here. Any change to them only
        /// raises BoundStateChanged for listeners.
        /// </summary>
        public static readonly DependencyProperty LeftBoundProperty =
            DependencyProperty.Register("LeftBound", typeof(Double), typeof(RegionControl),
            new UIPropertyMetadata(0.00, LeftBoundCallBack));

        public Double LeftBound
        {
            get { return (Double)GetValue(LeftBoundProperty); }
            set { SetValue(LeftBoundProperty, value); }
        }

        private static void LeftBoundCallBack(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((RegionControl)d).RaiseBoundStateChanged();
        }

        #endregion
        #region Top

        public static readonly DependencyProperty TopProperty =
            DependencyProperty.Register("Top", typeof(Double), typeof(RegionControl),
            new UIPropertyMetadata(double.Parse("0"), TopCallBack));

        public Double Top
        {
            get { return (Double)GetValue(TopProperty); }
            set { SetValue(TopProperty, value); }
        }

        private static void TopCallBack(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            Canvas.SetTop(((RegionControl)d).Decorator, (Double)args.NewValue);
        }

        #endregion
        #region TopBound

        public static readonly DependencyProperty TopBoundProperty =
            DependencyProperty.Register("TopBound", typeof(Double), typeof(RegionControl),
            new UIPropertyMetadata(0.00, TopBoundCallBack));

        public Double TopBound
        {
            get { return (Double)GetValue(TopBoundProperty); }
            set { SetValue(TopBoundProperty, value); }
        }

        private static void TopBoundCallBack(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((RegionControl)d).RaiseBoundStateChanged();
        }

        #endregion
        #region RightBound

        public static readonly DependencyProperty RightBoundProperty =
            DependencyProperty.Register("RightBound", typeof(Double), typeof(RegionControl),
            new UIPropertyMetadata(0.00, RightBoundCallBack));

        public Double RightBound
        {
            get { return (Double)GetValue(RightBoundProperty); }
            set { SetValue(RightBoundProperty, value); }
        }

        private static void RightBoundCallBack(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((RegionControl)d).RaiseBoundStateChanged();
        }

        #endregion
        #region BottomBound

        public static readonly DependencyProperty BottomBoundProperty =
            DependencyProperty.Register("BottomBound", typeof(Double), typeof(RegionControl),
            new UIPropertyMetadata(0.00, BottomBoundCallBack));

        public Double BottomBound
        {
            get { return (Double)GetValue(BottomBoundProperty); }
            set { SetValue(BottomBoundProperty, value); }
        }

        private static void BottomBoundCallBack(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((RegionControl)d).RaiseBoundStateChanged();
        }

        #endregion
        #region Width

        /// <summary>
        /// Declares Width and Height on this class, hiding the inherited FrameworkElement
        /// properties. A value set through them sizes the Decorator rather than the control's own
        /// layout size.
        /// </summary>
        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register("Width", typeof(Double), typeof(RegionControl),
            new UIPropertyMetadata(double.Parse("0"), WidthCallBack));

        public Double Width
        {
            get { return (Double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        private static void WidthCallBack(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((RegionControl)d).Decorator.Width = (Double)args.NewValue;
        }

        #endregion
        #region Height

        public static readonly DependencyProperty HeightProperty =
            DependencyProperty.Register("Height", typeof(Double), typeof(RegionControl),
            new UIPropertyMetadata(double.Parse("0"), HeightCallBack));

        public Double Height
        {
            get { return (Double)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        private static void HeightCallBack(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((RegionControl)d).Decorator.Height = (Double)args.NewValue;
        }
        #endregion
        #region BoundToContainer

        public static readonly DependencyProperty BoundToContainerProperty =
            DependencyProperty.Register("BoundToContainer", typeof(Boolean), typeof(RegionControl),
            new UIPropertyMetadata(true, BoundToContainerCallBack));

        public Boolean BoundToContainer
        {
            get { return (Boolean)GetValue(BoundToContainerProperty); }
            set { SetValue(BoundToContainerProperty, value); }
        }

        private static void BoundToContainerCallBack(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((RegionControl)d).RaiseBoundStateChanged();
        }

        #endregion
        #region CornerThumbSize

        /// <summary>
        /// The corner thumb size, background and opacity are copied to the adorner by their Change
        /// helpers, which work only after load.
        /// </summary>
        public static readonly DependencyProperty CornerThumbSizeProperty =
            DependencyProperty.Register("CornerThumbSize", typeof(Double), typeof(RegionControl),
            new UIPropertyMetadata(double.Parse("0"), CornerThumbSizeCallBack));

        public Double CornerThumbSize
        {
            get { return (Double)GetValue(CornerThumbSizeProperty); }
            set { SetValue(CornerThumbSizeProperty, value); }
        }

        private static void CornerThumbSizeCallBack(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((RegionControl)d).ChangeThumbSize((Double)args.NewValue);
        }

        #endregion
        #region CornerThumbBackground

        public static readonly DependencyProperty CornerThumbBackgroundProperty =
            DependencyProperty.Register("CornerThumbBackground", typeof(Brush), typeof(RegionControl),
            new UIPropertyMetadata(new SolidColorBrush(Colors.Blue), CornerThumbBackgroundCallBack));

        public Brush CornerThumbBackground
        {
            get { return (Brush)GetValue(CornerThumbBackgroundProperty); }
            set { SetValue(CornerThumbBackgroundProperty, value); }
        }

        private static void CornerThumbBackgroundCallBack(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((RegionControl)d).ChangeCornerThumbBackground((Brush)args.NewValue);
        }

        #endregion
        #region CornerThumbOpacity

        public static readonly DependencyProperty CornerThumbOpacityProperty =
            DependencyProperty.Register("CornerThumbOpacity", typeof(Double), typeof(RegionControl),
            new UIPropertyMetadata(0.6, CornerThumbOpacityCallBack));

        public Double CornerThumbOpacity
        {
            get { return (Double)GetValue(CornerThumbOpacityProperty); }
            set
            {
                SetValue(CornerThumbOpacityProperty, value);
            }
        }

        private static void CornerThumbOpacityCallBack(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((RegionControl)d).ChangeCornerThumbOpacity((Double)args.NewValue);
        }

        #endregion
        #region Decorator

        /// <summary>
        /// Returns the AdornerDecorator made by AddDecorator in the constructor. The cast relies on
        /// the control still being that decorator's child.
        /// </summary>
        public AdornerDecorator Decorator
        {
            get { return (AdornerDecorator)this.Parent; }
        }

        #endregion
        #endregion
        #region public properties
        /// <summary>
        /// Setting false shows the name label again and, for a selected region only, the adorner.
        /// </summary>
        public bool PreviewMode
        {
            get { return m_PreviewMode; }
            set
            {
                m_PreviewMode = value;
                if (m_PreviewMode)
                {
                    HideAdorners();
                }
                else
                {
                    ShowRegionName();
                    if (IsSelected)
                        ShowAdorners();
                }
            }
        }

        /// <summary>
        /// Write-only. It updates both the name used in events and the label text, so the label
        /// shows the new name even while it is showing a size or position.
        /// </summary>
        public string RegionName
        {
            set
            {
                m_RegionName = value;
                Label_State.Content = value;
            }
        }
        #endregion

        public List<int> ValidVSizes
        {
            get { return m_ValidVSizes; }
            set { m_ValidVSizes = value; }
        }

        public int ValidHMultiple
        {
            get { return m_ValidHMultiple; }
            set { m_ValidHMultiple = value; }
        }

        public int ValidVMultiple
        {
            get { return m_ValidVMultiple; }
            set { m_ValidVMultiple = value; }
        }

        public int MaxVSize
        {
            get { return m_MaxVSize; }
            set { m_MaxVSize = value; }
        }

        public int MinVSize
        {
            get { return m_MinVSize; }
            set { m_MinVSize = value; }
        }

        public int MaxHSize
        {
            get { return m_MaxHSize; }
            set { m_MaxHSize = value; }
        }

        public int MinHSize
        {
            get { return m_MinHSize; }
            set { m_MinHSize = value; }
        }

        public ContextMenu ControlContextMenu
        {
            get { return m_ControlContextMenu; }
            set { m_ControlContextMenu = value; }
        }
        #region Constructors and Init
        /// <summary>
        /// AddDecorator must run before any Left, Top, Width or Height value is set, because their
        /// callbacks write to Decorator.
        /// </summary>
        public RegionControl()
        {
            InitializeComponent();
            AddDecorator();
            Opacity = .6;
            SizeChanged += SceneRegion_SizeChanged;
        }

        /// <summary>
        /// Exposes the inner grid so callers can place content inside the region.
        /// </summary>
        public object ContentContainer
        {
            get { return Grid_Region; }
        }


        #region RaisePropertyChanged Callback

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #endregion

        private void RaiseBoundStateChanged()
        {
            if (BoundStateChanged != null)
                BoundStateChanged(this, new EventArgs());
        }

        public event EventHandler BoundStateChanged;

        /// <summary>
        /// Wrapping the control in a new AdornerDecorator gives it its own adorner layer and makes
        /// that decorator its Parent. The Canvas code below expects that decorator, not the
        /// control, to be the Canvas child.
        /// </summary>
        private void AddDecorator()
        {
            AdornerDecorator Dec = new AdornerDecorator();
            Dec.Child = this;
        }
        #endregion

        #region Set Width and Height

        /// <summary>
        /// When the control has adorners, the first one is treated as the ResizingAdorner and the
        /// request goes through it, and its result is returned. GetAdorners returns null when there
        /// are none; Width is then set directly and true is reported.
        /// </summary>
        public bool SetWidth(Double targetWidth)
        {
            Adorner[] adorners = AdornerLayer.GetAdornerLayer(this).GetAdorners(this);
            if (adorners != null)
            {
                ResizingAdorner ra = (ResizingAdorner)adorners[0];
                return ra.SetWidth(targetWidth); 
            }
            else
            {
                this.Width = targetWidth;
                return true;
            }
        }

        /// <summary>
        /// Same route as SetWidth, for the vertical size.
        /// </summary>
        public bool SetHeight(Double targetHeight)
        {
            Adorner[] adorners = AdornerLayer.GetAdornerLayer(this).GetAdorners(this);
            if (adorners != null)
            {
                ResizingAdorner ra = (ResizingAdorner)adorners[0];
                return ra.SetHeight(targetHeight);
            }
            else
            {
                this.Height = targetHeight;
                return true;
            }
        }
        #endregion
        #region Change Values

        /// <summary>
        /// Reached through the IsSelected callback. Selecting inverts the label colors to white on
        /// black, brings the region to the front and hides the resize adorners of the sibling
        /// regions. Each branch changes opacity only if a positive value has been set for that
        /// state.
        /// </summary>
        private void SelectControl(Boolean value)
        {
            IsSelected = value;

            if (IsSelected)
            {
                Label_State.Background = Brushes.Black;
                Label_State.Foreground = Brushes.White;
                ChangeZOrder(true);
                ShowAdornerExclusively();
                if (_opacitySelected > 0)
                {
                    Opacity = _opacitySelected;
                }
            }
            else
            {
                Label_State.Background = Brushes.White;
                Label_State.Foreground = Brushes.Black;
                if (_opacityUnselected > 0)
                {
                    Opacity = _opacityUnselected;
                }
            }
        }



        #endregion

        #region Creation of Resize Thumbs
        /// <summary>
        /// Builds the resize adorner once, hooks its mouse events and adds it to the layer from the
        /// Decorator. It then replays every setting whose callback ran while no adorner existed.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (_controlLoaded) return;
            Console.WriteLine("CONTROL LOADED");
            _controlLoaded = true;
            var layer = AdornerLayer.GetAdornerLayer(this);
            _resizeAdorner = new ResizingAdorner(this, Decorator)
            {
                DragThumbStyle = _dragThumbStyle,
                CornerThumbsStyle = _cornerThumbStyle
            };
            _resizeAdorner.MouseLeave += adorner_MouseLeave;
            _resizeAdorner.MouseLeftButtonDown += adorner_MouseLeftButtonDown;
            _resizeAdorner.MouseRightButtonUp += adorner_MouseRightButtonUp;
            _resizeAdorner.MouseMove += adorner_MouseMove;

            layer.Add(_resizeAdorner);
            _resizeAdorner.MouseDown += adorner_MouseDown;
            _resizeAdorner.MouseUp += adorner_MouseUp;
            // The limits, selection state, context menu and thumb settings set before load are
            // applied only here. The callbacks that ran earlier found _resizeAdorner null and
            // skipped them.
            UpdateValidSizes();
            if (IsSelected)
                ShowAdornerExclusively();

            _resizeAdorner.ContextMenu = m_ControlContextMenu;
            ShowResizeAdorner(IsResizable);
            ShowMoveAdorner(IsMovable);
            ChangeThumbSize(CornerThumbSize);
            ChangeCornerThumbBackground(CornerThumbBackground);
            ChangeCornerThumbOpacity(CornerThumbOpacity);
            if (m_PreviewMode)
                HideAdorners();

            if (onRegionControlLoaded != null)
            {
                onRegionControlLoaded(this, new EventArgs());
            }
        }

        /// <summary>
        /// Copies the size limits kept on this control into the adorner. It does nothing before
        /// load, and UserControl_Loaded calls it once the adorner exists.
        /// </summary>
        public void UpdateValidSizes()
        {
            if (_resizeAdorner != null)
            {
                _resizeAdorner.ValidVSizes = m_ValidVSizes;
                _resizeAdorner.ValidHSizesMultiple = m_ValidHMultiple;
                _resizeAdorner.ValidVSizesMultiple = m_ValidVMultiple;
                _resizeAdorner.MaxHSize = m_MaxHSize;
                _resizeAdorner.MaxVSize = m_MaxVSize;
                _resizeAdorner.MinVSize = m_MinVSize;
                _resizeAdorner.MinHSize = m_MinHSize;
            }
        }

        /// <summary>
        /// Reads back the Canvas coordinates the adorner gave the Decorator while dragging. Setting
        /// Left and Top to the values the decorator already has leaves it where it is.
        /// </summary>
        private void UpdatePosition()
        {
            Left = Canvas.GetLeft(Decorator);
            Top = Canvas.GetTop(Decorator);
        }

        /// <summary>
        /// Reads back the decorator size after a resize. This keeps the Width and Height properties
        /// in step with what the user dragged.
        /// </summary>
        private void UpdateSize()
        {
            Width = Decorator.Width;
            Height = Decorator.Height;
        }

        /// <summary>
        /// Ends a drag: the label goes back to the region name, and position and size are synced
        /// from the decorator. Both change events fire only if the mouse moved with the button
        /// down. The size event also requires the adorner to report that it was resizing, while the
        /// location event fires for a move or a resize.
        /// </summary>
        private void adorner_MouseUp(object sender, MouseButtonEventArgs e)
        {
            ShowRegionName();
            UpdatePosition();
            UpdateSize();

            if (m_RegionChanged)
            {
                if (((ResizingAdorner)sender).Resizing)
                {
                    if (onRegionSizeChanged != null)
                    {
                        onRegionSizeChanged(this, new SceneRegionSizeChangedEventArgs(m_RegionName, Width, Height));
                    }
                }
                if (onRegionLocationChanged != null)
                {
                    onRegionLocationChanged(this, new SceneRegionLocationChangedEventArgs(m_RegionName, Left, Top));
                }
            }
            m_RegionChanged = false;
            CoerceValue(LeftProperty);
            if (onRegionMouseUp != null)
            {
                onRegionMouseUp(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raises onRegionMouseDown for any button. With the left button down, the label then shows
        /// the size if the adorner is resizing, or the position otherwise.
        /// </summary>
        private void adorner_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (onRegionMouseDown != null)
            {
                onRegionMouseDown(this, new EventArgs());
            }
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (((ResizingAdorner)sender).Resizing)
                {
                    ShowSize();
                }
                else
                {
                    ShowPosition();
                }
            }
        }

        private void SceneRegion_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Hovering shows the adorner even on an unselected region. adorner_MouseLeave hides it
        /// again unless the region is selected.
        /// </summary>
        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!m_PreviewMode)
                ShowAdorners();
        }

        private void ShowAdorners()
        {
            ShowRegionName();
            Adorner[] adorners = AdornerLayer.GetAdornerLayer(this).GetAdorners(this);
            if (adorners != null)
            {
                adorners[0].Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Hides the label only in preview mode. The adorner stays visible while the region is
        /// selected, unless preview mode is on.
        /// </summary>
        private void HideAdorners()
        {
            if (m_PreviewMode)
                Label_State.Visibility = Visibility.Hidden;
            if (!IsSelected || m_PreviewMode)
            {
                if (_resizeAdorner != null)
                    _resizeAdorner.Visibility = Visibility.Hidden;   
            }
        }

        /// <summary>
        /// Walks the Canvas that holds this region's Decorator. It shows this region's first
        /// adorner and hides every ResizingAdorner on the other regions, so only one region shows
        /// resize thumbs. It returns early when the decorator has no parent.
        /// </summary>
        private void ShowAdornerExclusively()
        {
            FrameworkElement container = (Parent as FrameworkElement).Parent as FrameworkElement;
            if (container == null) return;
            // The cast in this loop requires every child of the Canvas to be an AdornerDecorator.
            foreach (AdornerDecorator decorator in ((Canvas)container).Children)
            {
                Adorner[] adorners = AdornerLayer.GetAdornerLayer(decorator.Child).GetAdorners(decorator.Child);
                if (adorners != null)
                {
                    if (decorator.Child == this)
                    {
                        adorners[0].Visibility = Visibility.Visible;
                    }
                    else
                    {
                        foreach (Adorner adorner in adorners)
                        {
                            if (adorner is ResizingAdorner)
                                adorner.Visibility = Visibility.Hidden;
                        }
                    }
                }
            }
        }

        private void ChangeThumbSize(Double newSize)
        {
            if (_resizeAdorner != null)
            {
                _resizeAdorner.CornerThumbSize = newSize;
            }
        }
        private void ChangeCornerThumbBackground(Brush newBrush)
        {
            if (_resizeAdorner != null)
            {
                _resizeAdorner.CornerThumbBackground = newBrush;
            }
        }

        private void ChangeCornerThumbOpacity(Double newValue)
        {
            if (_resizeAdorner != null)
            {
                _resizeAdorner.CornerThumbOpacity = newValue;
            }
        }

        private void ShowResizeAdorner(Boolean isVisible)
        {
            if (_resizeAdorner != null)
            {
                _resizeAdorner.Resizable = isVisible;
            }
        }

        private void ShowMoveAdorner(Boolean isVisible)
        {
            if (_resizeAdorner != null)
            {
                _resizeAdorner.Movable = isVisible;
            }
        }

        /// <summary>
        /// Any movement with the left button down marks the region as changed, so the next mouse up
        /// raises change events. The label tracks the live size or position.
        /// </summary>
        private void adorner_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                m_RegionChanged = true;
                if (((ResizingAdorner)sender).Resizing)
                {
                    ShowSize();
                }
                else
                {
                    ShowPosition();
                }
            }
        }
        #endregion

        #region State Label

        private void ShowRegionName()
        {
            Label_State.Content = m_RegionName;
            Label_State.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows the rendered size, for example "120 x 40".
        /// </summary>
        private void ShowSize()
        {
            Label_State.Content = ActualWidth + " x " + ActualHeight;
        }

        /// <summary>
        /// Shows the decorator's Canvas coordinates, for example "30 , 15". Canvas.GetLeft and
        /// Canvas.GetTop return NaN for a coordinate that was never set.
        /// </summary>
        private void ShowPosition()
        {
            Label_State.Content = Canvas.GetLeft(Decorator) + " , " + Canvas.GetTop(Decorator);
        }
        #endregion
        private void adorner_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Updates the label and brings the region to the front as soon as the left button goes
        /// down on the adorner.
        /// </summary>
        private void adorner_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (((ResizingAdorner)sender).Resizing)
            {
                ShowSize();
            }
            else
            {
                ShowPosition();
            }
            ChangeZOrder(true);
        }

        /// <summary>
        /// The adorner covers the control, so leaving the adorner is what ends a hover.
        /// </summary>
        private void adorner_MouseLeave(object sender, MouseEventArgs e)
        {
            HideAdorners();
        }

        /// <summary>
        /// With bringToFront set, this gives the Decorator the highest ZIndex: the count of
        /// non-collapsed Canvas children minus one. Siblings at or above the old index each drop by
        /// one. For example, with A=0, this=1 and C=2, the target is 2: A keeps 0, C drops to 1 and
        /// this gets 2. With bringToFront false, the target is 0 and siblings below the old index
        /// each move up by one.
        /// </summary>
        private void ChangeZOrder(bool bringToFront)
        {
            int newZOrder = -1;
            FrameworkElement parentElement = (Parent as FrameworkElement).Parent as FrameworkElement;
            if (parentElement == null) return;
            Canvas container = (Canvas)parentElement;
            if (bringToFront)
            {
                foreach (UIElement element in container.Children)
                {
                    if (element.Visibility != Visibility.Collapsed)
                        newZOrder++;
                }
            }
            else
            {
                newZOrder = 0;
            }
            // The step is +1 only when the target is 0. That happens when sending to the back, or
            // when this is the only visible child.
            int incrementer = newZOrder == 0 ? 1 : -1;
            int oldZOrder = Panel.GetZIndex(Decorator);
            foreach (UIElement element in container.Children)
            {
                if (element == Decorator)
                {
                    Panel.SetZIndex(Decorator, newZOrder);
                }
                else
                {
                    int z = Panel.GetZIndex(element);
                    // Only siblings between the old and new positions shift, so the relative order
                    // of the other regions is kept.
                    if ((bringToFront && oldZOrder <= z) || (!bringToFront && z < oldZOrder))
                        Panel.SetZIndex(element, z + incrementer);
                }
            }
        }

        /// <summary>
        /// Maps the interface Tag onto the inherited FrameworkElement Tag, so both refer to the
        /// same value.
        /// </summary>
        object IRegionControl.Tag { get => this.Tag; set => this.Tag = value; }

        /// <summary>
        /// Passes the mouse event args through, so onRegionMouseDown handlers receive
        /// MouseButtonEventArgs here but plain EventArgs from adorner_MouseDown.
        /// </summary>
        private void UserControl_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (onRegionMouseDown != null)
                onRegionMouseDown(this, e);
        }

        /// <summary>
        /// Raised only from adorner_MouseUp, after a drag in which the mouse moved.
        /// </summary>
        public event RegionSizeChangedEventHandler onRegionSizeChanged;
        public event RegionLocationChangedEventHandler onRegionLocationChanged;
        public event EventHandler onRegionMouseDown;
        public event EventHandler onRegionMouseUp;
        /// <summary>
        /// Raised once, at the end of the first UserControl_Loaded, when the adorner and its
        /// settings are in place.
        /// </summary>
        public event EventHandler onRegionControlLoaded;

    }
}
