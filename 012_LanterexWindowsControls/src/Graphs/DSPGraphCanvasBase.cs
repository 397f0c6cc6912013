/*
 * Defines an abstract WPF control that hosts a templated drawing canvas and two grid-line layers,
 * and holds the brushes, thicknesses and grid positions that derived graph controls draw with.
 * After the template is applied, the control finds the canvas and grids by part name and
 * subscribes to the canvas's size changes. Each resize copies the new size into the vertical grid
 * and the canvas width and height properties, then notifies listeners in this order: the bound
 * command, the GraphCanvasSizeChanged event, and the virtual OnCanvasSizeChanged hook. Replacing a
 * background brush or a grid-location list calls the virtual UpdateBackgroundColor or
 * UpdateBackgroundGrids hook, which derived classes can override to redraw.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace Lanterex.Windows.Controls.Graphs
{
    /// <summary>
    /// The three named parts are looked up in OnApplyTemplate; a template may leave any of them
    /// out, and each then stays null.
    /// </summary>
    [TemplatePart (Name = "PART_Canvas", Type = typeof (Canvas))]
    [TemplatePart (Name = "PART_VLinesGrid", Type = typeof (Grid))]
    [TemplatePart (Name = "PART_HLinesGrid", Type = typeof (Grid))]
    internal abstract class DSPGraphCanvasBase : Control
    {
        /// <summary>
        /// A static, non-readonly brush shared by every instance and every derived class, so
        /// assigning it anywhere changes it for all of them.
        /// </summary>
        protected static Brush DefaultCanvasIntensityBackground = Brushes.Green;

        #region Fields

        /// <summary>
        /// Set only through the Canvas property, whose setter moves the SizeChanged subscription
        /// from the old canvas to the new one.
        /// </summary>
        private Canvas _canvas;
        private Grid _VGrid;
        private Grid _hGrid;

        #endregion //Fields

        #region Ctor

        /// <summary>
        /// Registers all dependency properties once per type, before any instance exists; the
        /// public static readonly fields below are assigned here rather than at their declarations.
        /// </summary>
        static DSPGraphCanvasBase()
        {
            // Most properties here bind two-way by default, so a binding written without an
            // explicit Mode pushes changes back to its source.
            CurveDashArrayProperty = DependencyProperty.Register ("CurveDashArray", typeof (DoubleCollection), typeof (DSPGraphCanvasBase), new FrameworkPropertyMetadata (default (DoubleCollection), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            CurveDashOffsetProperty = DependencyProperty.Register ("CurveDashOffset", typeof (double), typeof (DSPGraphCanvasBase), new FrameworkPropertyMetadata (1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            CurveThicknessProperty = DependencyProperty.Register ("CurveThickness", typeof (double), typeof (DSPGraphCanvasBase), new FrameworkPropertyMetadata (1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            ValueLineThicknessProperty = DependencyProperty.Register ("ValueLineThickness", typeof (double), typeof (DSPGraphCanvasBase), new FrameworkPropertyMetadata (1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            WindowTopLineThicknessProperty = DependencyProperty.Register ("WindowTopLineThickness", typeof (double), typeof (DSPGraphCanvasBase), new FrameworkPropertyMetadata (1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            WindowBottomLineThicknessProperty = DependencyProperty.Register ("WindowBottomLineThickness", typeof (double), typeof (DSPGraphCanvasBase), new FrameworkPropertyMetadata (1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            GridsThicknessProperty = DependencyProperty.Register ("GridsThickness", typeof (double), typeof (DSPGraphCanvasBase), new FrameworkPropertyMetadata (1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            CurveBackgroundProperty = DependencyProperty.Register ("CurveBackground", typeof (Brush), typeof (DSPGraphCanvasBase), new FrameworkPropertyMetadata (default (Brush), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            CurveBypassBackgroundProperty = DependencyProperty.Register ("CurveBypassBackground", typeof (Brush), typeof (DSPGraphCanvasBase), new FrameworkPropertyMetadata (default (Brush), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            // Replacing CanvasIntensityBackground calls UpdateBackgroundColor, which in this class
            // copies the brush into CanvasIntensityBackground2.
            CanvasIntensityBackgroundProperty = DependencyProperty.Register ("CanvasIntensityBackground", typeof (Brush), typeof (DSPGraphCanvasBase), new FrameworkPropertyMetadata (default (Brush), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback (OnCanvasIntensityBackgroundValueChanged)));
            CanvasIntensityBackground2Property = DependencyProperty.Register ("CanvasIntensityBackground2", typeof (Brush), typeof (DSPGraphCanvasBase), new FrameworkPropertyMetadata (default (Brush), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            GridsBackgroundProperty = DependencyProperty.Register ("GridsBackground", typeof (Brush), typeof (DSPGraphCanvasBase), new FrameworkPropertyMetadata (default (Brush), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            ValueLineBackgroundProperty = DependencyProperty.Register ("ValueLineBackground", typeof (Brush), typeof (DSPGraphCanvasBase), new FrameworkPropertyMetadata (default (Brush), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            ZeroValueLineBackgroundProperty = DependencyProperty.Register ("ZeroValueLineBackground", typeof (Brush), typeof (DSPGraphCanvasBase), new FrameworkPropertyMetadata (default (Brush), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            // Unlike the other thickness properties, which default to 1.0, this one defaults to 0.
            ZeroValueLineThicknessProperty = DependencyProperty.Register ("ZeroValueLineThickness", typeof (double), typeof (DSPGraphCanvasBase), new FrameworkPropertyMetadata (default (double), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            // The diagonal line is the only brush with a non-null default here; every other brush
            // stays null until it is set or styled.
            DiagonalLineStrokeProperty = DependencyProperty.Register ("DiagonalLineStroke", typeof (Brush), typeof (DSPGraphCanvasBase), new FrameworkPropertyMetadata (Brushes.White, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            HGridLinesProperty = DependencyProperty.Register ("HGridLines", typeof (IEnumerable), typeof (DSPGraphCanvasBase), new FrameworkPropertyMetadata (default (IEnumerable), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            VGridLinesProperty = DependencyProperty.Register ("VGridLines", typeof (IEnumerable), typeof (DSPGraphCanvasBase), new FrameworkPropertyMetadata (default (IEnumerable), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            // WPF raises this callback only when a different list is assigned; adding to or
            // removing from the current list does not call UpdateBackgroundGrids.
            HGridYLocationsProperty = DependencyProperty.Register ("HGridYLocations", typeof (List<double>), typeof (DSPGraphCanvasBase), new FrameworkPropertyMetadata (default (List<double>), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback (OnHGridYLocationsValueChanged)));
            VGridXLocationsProperty = DependencyProperty.Register ("VGridXLocations", typeof (List<double>), typeof (DSPGraphCanvasBase), new FrameworkPropertyMetadata (default (List<double>), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback (OnVGridXLocationsValueChanged)));
            IsBypassedProperty = DependencyProperty.Register ("IsBypassed", typeof (bool), typeof (DSPGraphCanvasBase), new FrameworkPropertyMetadata (false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            // Changing CanvasBackground also runs UpdateBackgroundColor, so in this class it
            // copies CanvasIntensityBackground into CanvasIntensityBackground2 even though
            // CanvasBackground itself is not copied; with CanvasIntensityBackground still null,
            // that replaces the constructor's brush with null.
            CanvasBackgroundProperty = DependencyProperty.Register ("CanvasBackground", typeof (Brush), typeof (DSPGraphCanvasBase), new FrameworkPropertyMetadata (default (Brush), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback (OnCanvasBackgroundValueChanged)));
            // The three command properties use plain PropertyMetadata, so unlike the others they
            // bind one-way by default.
            CommandProperty = DependencyProperty.Register ("Command", typeof (ICommand), typeof (DSPGraphCanvasBase), new PropertyMetadata (null));
            CommandParameterProperty = DependencyProperty.Register ("CommandParameter", typeof (object), typeof (DSPGraphCanvasBase), new PropertyMetadata (null));
            CommandTargetProperty = DependencyProperty.Register ("CommandTarget", typeof (IInputElement), typeof (DSPGraphCanvasBase), new PropertyMetadata (null));

            // Makes the theme look up a default style keyed by this type; derived classes keep
            // that key unless they override the metadata themselves.
            DefaultStyleKeyProperty.OverrideMetadata (typeof (DSPGraphCanvasBase), new FrameworkPropertyMetadata (typeof (DSPGraphCanvasBase)));
        }

        /// <summary>
        /// Runs after the static constructor, so every instance starts with its own solid brush in
        /// CanvasIntensityBackground2 until a style, binding or UpdateBackgroundColor replaces it.
        /// </summary>
        public DSPGraphCanvasBase()
        {
            CanvasIntensityBackground2 = new SolidColorBrush (Color.FromRgb (102, 153, 102));
        }

        #endregion // Ctor

        #region Properties

        /// <summary>
        /// The template canvas, whose SizeChanged event drives the resize path in
        /// canvas_SizeChanged.
        /// </summary>
        internal Canvas Canvas
        {
            get 
            { 
                return _canvas; 
            }
            set 
            {
                // The handler is removed from the previous canvas first, so re-applying a template
                // does not leave a stale subscription; assigning the same canvas again removes and
                // re-adds it, leaving exactly one.
                if (_canvas != null)
                {
                    _canvas.SizeChanged -= canvas_SizeChanged;
                }

                _canvas = value;

                // A null value, as when the template has no PART_Canvas, leaves the control with
                // no canvas and no size notifications.
                if (_canvas != null)
                {
                    _canvas.SizeChanged += canvas_SizeChanged;
                }
            }
        }

        /// <summary>
        /// Grid for the vertical lines; canvas_SizeChanged resizes it to match the canvas and only
        /// records the new size when this grid exists.
        /// </summary>
        protected Grid VGrid
        {
            get
            {
                return _VGrid;
            }

            set
            {
                var oldValue = _VGrid;
                _VGrid = value;
                var newValue = _VGrid;
            }
        }

        /// <summary>
        /// Grid for the horizontal lines; in the code shown it is assigned from the template but
        /// not resized or read.
        /// </summary>
        protected Grid HGrid
        {
            get
            {
                return _hGrid;
            }

            set
            {
                var oldValue = _hGrid;
                _hGrid = value;
                var newValue = _hGrid;
            }
        }

        #endregion //Properties

        #region DPs

        #region CurveDashArray

        public DoubleCollection CurveDashArray
        {
            get { return (DoubleCollection)GetValue (CurveDashArrayProperty); }
            set { SetValue (CurveDashArrayProperty, value); }
        }

        public static readonly DependencyProperty CurveDashArrayProperty;

        #endregion //CurveDashArray

        #region CurveDashOffset

        public double CurveDashOffset
        {
            get { return (double)GetValue (CurveDashOffsetProperty); }
            set { SetValue (CurveDashOffsetProperty, value); }
        }

        public static readonly DependencyProperty CurveDashOffsetProperty;

        #endregion //CurveDashOffset

        #region CurveThickness

        public double CurveThickness
        {
            get { return (double)GetValue (CurveThicknessProperty); }
            set { SetValue (CurveThicknessProperty, value); }
        }

        public static readonly DependencyProperty CurveThicknessProperty;

        #endregion //CurveThickness

        #region ValueLineThickness

        public double ValueLineThickness
        {
            get { return (double)GetValue (ValueLineThicknessProperty); }
            set { SetValue (ValueLineThicknessProperty, value); }
        }

        public static readonly DependencyProperty ValueLineThicknessProperty;

        #endregion //ValueLineThickness

        #region WindowTopLineThickness

        public double WindowTopLineThickness
        {
            get { return (double)GetValue (WindowTopLineThicknessProperty); }
            set { SetValue (WindowTopLineThicknessProperty, value); }
        }

        public static readonly DependencyProperty WindowTopLineThicknessProperty;

        #endregion //WindowTopLineThickness

        #region WindowBottomLineThickness

        public double WindowBottomLineThickness
        {
            get { return (double)GetValue (WindowBottomLineThicknessProperty); }
            set { SetValue (WindowBottomLineThicknessProperty, value); }
        }

        public static readonly DependencyProperty WindowBottomLineThicknessProperty;

        #endregion //WindowBottomLineThickness

        #region GridsThickness

        public double GridsThickness
        {
            get { return (double)GetValue (GridsThicknessProperty); }
            set { SetValue (GridsThicknessProperty, value); }
        }

        public static readonly DependencyProperty GridsThicknessProperty;

        #endregion //GridsThickness

        #region CurveBackground

        public Brush CurveBackground
        {
            get { return (Brush)GetValue (CurveBackgroundProperty); }
            set { SetValue (CurveBackgroundProperty, value); }
        }

        public static readonly DependencyProperty CurveBackgroundProperty;

        #endregion //CurveBackground

        #region CurveBypassBackground

        public Brush CurveBypassBackground
        {
            get { return (Brush)GetValue (CurveBypassBackgroundProperty); }
            set { SetValue (CurveBypassBackgroundProperty, value); }
        }

        public static readonly DependencyProperty CurveBypassBackgroundProperty;

        #endregion //CurveBypassBackground

        #region CanvasIntensityBackground

        public Brush CanvasIntensityBackground
        {
            get { return (Brush)GetValue (CanvasIntensityBackgroundProperty); }
            set { SetValue (CanvasIntensityBackgroundProperty, value); }
        }

        public static readonly DependencyProperty CanvasIntensityBackgroundProperty;

        #endregion //CanvasIntensityBackground

        #region CanvasIntensityBackground2

        public Brush CanvasIntensityBackground2
        {
            get { return (Brush)GetValue (CanvasIntensityBackground2Property); }
            set { SetValue (CanvasIntensityBackground2Property, value); }
        }

        public static readonly DependencyProperty CanvasIntensityBackground2Property;

        #endregion //CanvasIntensityBackground2

        #region GridsBackground

        public Brush GridsBackground
        {
            get { return (Brush)GetValue (GridsBackgroundProperty); }
            set { SetValue (GridsBackgroundProperty, value); }
        }

        public static readonly DependencyProperty GridsBackgroundProperty;

        #endregion //GridsBackground

        #region ValueLineBackground

        public Brush ValueLineBackground
        {
            get { return (Brush)GetValue (ValueLineBackgroundProperty); }
            set { SetValue (ValueLineBackgroundProperty, value); }
        }

        public static readonly DependencyProperty ValueLineBackgroundProperty;

        #endregion //ValueLineBackground

        #region ZeroValueLineBackground

        public Brush ZeroValueLineBackground
        {
            get { return (Brush)GetValue (ZeroValueLineBackgroundProperty); }
            set { SetValue (ZeroValueLineBackgroundProperty, value); }
        }

        public static readonly DependencyProperty ZeroValueLineBackgroundProperty;

        #endregion //ZeroValueLineBackground

        #region ZeroValueLineThickness

        public double ZeroValueLineThickness
        {
            get { return (double)GetValue (ZeroValueLineThicknessProperty); }
            set { SetValue (ZeroValueLineThicknessProperty, value); }
        }

        public static readonly DependencyProperty ZeroValueLineThicknessProperty;

        #endregion //ZeroValueLineThickness

        #region DiagonalLineStroke

        public Brush DiagonalLineStroke
        {
            get { return (Brush)GetValue (DiagonalLineStrokeProperty); }
            set { SetValue (DiagonalLineStrokeProperty, value); }
        }

        public static readonly DependencyProperty DiagonalLineStrokeProperty;

        #endregion //DiagonalLineStroke

        #region HGridLines

        public IEnumerable HGridLines
        {
            get { return (IEnumerable)GetValue (HGridLinesProperty); }
            set { SetValue (HGridLinesProperty, value); }
        }

        public static readonly DependencyProperty HGridLinesProperty;

        #endregion //HGridLines

        #region VGridLines

        public IEnumerable VGridLines
        {
            get { return (IEnumerable)GetValue (VGridLinesProperty); }
            set { SetValue (VGridLinesProperty, value); }
        }

        public static readonly DependencyProperty VGridLinesProperty;

        #endregion //VGridLines

        #region HGridYLocations

        public List<double> HGridYLocations
        {
            get { return (List<double>)GetValue (HGridYLocationsProperty); }
            set { SetValue (HGridYLocationsProperty, value); }
        }

        public static readonly DependencyProperty HGridYLocationsProperty;
        
        #endregion //HGridYLocations
        
        #region VGridXLocations

        public List<double> VGridXLocations
        {
            get { return (List<double>)GetValue (VGridXLocationsProperty); }
            set { SetValue (VGridXLocationsProperty, value); }
        }

        public static readonly DependencyProperty VGridXLocationsProperty;

        #endregion //VGridXLocations

        #region IsBypassed

        public bool IsBypassed
        {
            get { return (bool)GetValue (IsBypassedProperty); }
            set { SetValue (IsBypassedProperty, value); }
        }

        public static readonly DependencyProperty IsBypassedProperty;

        #endregion //IsBypassed

        #region CanvasBackground

        public Brush CanvasBackground
        {
            get { return (Brush)GetValue (CanvasBackgroundProperty); }
            set { SetValue (CanvasBackgroundProperty, value); }
        }

        public static readonly DependencyProperty CanvasBackgroundProperty;

        #endregion //CanvasBackground

        #region Command

        /// <summary>
        /// CommandConverter lets XAML supply the command as a string, such as a built-in command
        /// name.
        /// </summary>
        [TypeConverter (typeof (CommandConverter))]
        public ICommand Command
        {
            get { return (ICommand)GetValue (CommandProperty); }
            set { SetValue (CommandProperty, value); }
        }

        public static readonly DependencyProperty CommandProperty;

        #endregion //Command

        #region CommandParameter

        public object CommandParameter
        {
            get { return GetValue (CommandParameterProperty); }
            set { SetValue (CommandParameterProperty, value); }
        }

        public static readonly DependencyProperty CommandParameterProperty;

        #endregion //CommandParameter

        #region CommandTarget

        public IInputElement CommandTarget
        {
            get { return (IInputElement)GetValue (CommandTargetProperty); }
            set { SetValue (CommandTargetProperty, value); }
        }

        public static readonly DependencyProperty CommandTargetProperty;

        #endregion //CommandTarget

        #region RaiseCommand()

        /// <summary>
        /// If the ICommand instance is a RoutedCommand, then it is Execute(), with CommandParameter and CommandTarget. Otherwise we Execute() it passing CommandParameter as the argument.
        /// </summary>
        private void RaiseCommand()
        {
            // Nothing happens while no command is set.
            if (Command != null)
            {
                // A RoutedCommand is executed against CommandTarget; when that target is null, WPF
                // routes the command from the element that has keyboard focus.
                var command = Command as RoutedCommand;

                if (command != null)
                {
                    command.Execute (CommandParameter, CommandTarget);
                }
                else
                {
                    // Any other ICommand gets only the parameter, so CommandTarget does not apply
                    // to it.
                    Command.Execute (CommandParameter);
                }
            }
        }

        #endregion //RaiseCommand

        #endregion //DPs

        #region Events

        /// <summary>
        /// Raised on every canvas resize with the canvas's own event arguments, after the command
        /// and before OnCanvasSizeChanged.
        /// </summary>
        public event SizeChangedEventHandler GraphCanvasSizeChanged;

        #endregion //Events

        #region Methods

        /// <summary>
        /// Can run more than once when the template changes; each call re-reads the parts and
        /// replaces the earlier references.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The as-cast yields null when the part is missing or has a different type, and the
            // Canvas setter and canvas_SizeChanged both check for null.
            Canvas = GetTemplateChild ("PART_Canvas") as Canvas;
            VGrid = GetTemplateChild ("PART_VLinesGrid") as Grid;
            HGrid = GetTemplateChild ("PART_HLinesGrid") as Grid;
        }

        /// <summary>
        /// Plain auto-properties with no change notification; they stay 0 until the first canvas
        /// resize that happens while VGrid is present.
        /// </summary>
        public double GraphCanvasWidth { get; set; }
        public double GraphCanvasHeight { get; set; }

        /// <summary>
        /// Runs on the UI thread each time the canvas's laid-out size changes; the first layout
        /// pass counts as a change.
        /// </summary>
        private void canvas_SizeChanged (object sender, SizeChangedEventArgs e)
        {
            // The stored width and height are updated only with the vertical grid; if
            // PART_VLinesGrid is missing, GraphCanvasWidth and GraphCanvasHeight keep their
            // earlier values, which derived OnCanvasSizeChanged code then reads.
            if (VGrid != null)
            {
                // Example: a canvas laid out at 400 by 200 sets VGrid to 400 by 200 and
                // GraphCanvasWidth to 400, GraphCanvasHeight to 200.
                VGrid.Width = e.NewSize.Width;
                GraphCanvasWidth = e.NewSize.Width;
                VGrid.Height = e.NewSize.Height;
                GraphCanvasHeight = e.NewSize.Height;
            }

            // The size event arguments become the command parameter, so the command receives the
            // new and previous sizes; this local value replaces whatever CommandParameter held
            // before.
            CommandParameter = e;
            // The command runs before the event and the virtual hook, so a command handler sees
            // the new GraphCanvasWidth and GraphCanvasHeight but not anything OnCanvasSizeChanged
            // draws.
            RaiseCommand();

            // Checking for subscribers avoids invoking a null delegate when no one has attached a
            // handler.
            if (GraphCanvasSizeChanged != null)
            {
                GraphCanvasSizeChanged (this, e);
            }

            // Called last, after the stored sizes, the command and the event, so an override can
            // lay out its drawing against the new canvas size.
            OnCanvasSizeChanged();
        }
        #region Callbacks

        /// <summary>
        /// Dependency-property callbacks are static, so this and the other callbacks below pass the
        /// instance to a shared helper that casts it back.
        /// </summary>
        private static void OnCanvasIntensityBackgroundValueChanged (DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleBackgrounColorValueChange (d);
        }

        private static void OnCanvasBackgroundValueChanged (DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleBackgrounColorValueChange (d);
        }

        private static void OnHGridYLocationsValueChanged (DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleBackgroundGridsValueChange (d);
        }

        private static void OnVGridXLocationsValueChanged (DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleBackgroundGridsValueChange (d);
        }

        /// <summary>
        /// The cast guards against the property being set on an object that is not a
        /// DSPGraphCanvasBase; in that case nothing is updated.
        /// </summary>
        private static void HandleBackgroundGridsValueChange (DependencyObject d)
        {
            DSPGraphCanvasBase control = d as DSPGraphCanvasBase;

            if (control != null)
            {
                control.UpdateBackgroundGrids();
            }
        }

        private static void HandleBackgrounColorValueChange (DependencyObject d)
        {
            DSPGraphCanvasBase control = d as DSPGraphCanvasBase;

            if (control != null)
            {
                control.UpdateBackgroundColor();
            }
        }

        #endregion //Callbacks

        /// <summary>
        /// Default behaviour makes CanvasIntensityBackground2 follow CanvasIntensityBackground; an
        /// override that skips this call leaves CanvasIntensityBackground2 unchanged when either
        /// background changes.
        /// </summary>
        protected virtual void UpdateBackgroundColor()
        {
            CanvasIntensityBackground2 = CanvasIntensityBackground;
        }

        /// <summary>
        /// Empty hook that runs at the end of canvas_SizeChanged, for derived classes that need to
        /// redraw or resize content.
        /// </summary>
        protected virtual void OnCanvasSizeChanged()
        {
           
        }

        /// <summary>
        /// Empty hook called whenever HGridYLocations or VGridXLocations is replaced by a different
        /// list, for derived classes that rebuild their grid lines.
        /// </summary>
        protected virtual void UpdateBackgroundGrids()
        {
   
        }

        #endregion //Methods
    }
}
