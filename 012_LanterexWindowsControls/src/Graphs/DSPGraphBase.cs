/*
 * Provides the shared settings and command hook for a family of DSP graph controls. Every colour,
 * thickness, label and meter-placement setting is a dependency property, so a template, style or
 * binding can drive how derived graphs draw. Most of these properties bind two-way by default, so
 * a binding without an explicit Mode writes changes back to its source. The constructor replaces
 * several metadata defaults with per-instance brushes, thicknesses and a dash pattern. Derived
 * classes call RaiseCommand to fire the bound Command, which is routed through CommandTarget when
 * it is a RoutedCommand.
 */
using System.CodeDom;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;

namespace Lanterex.Windows.Controls.Graphs
{
    /// <summary>
    /// Being abstract, only derived graphs are created; implementing ICommandSource through
    /// Command, CommandParameter and CommandTarget lets code written against that interface read
    /// any derived graph's command, parameter and target the same way.
    /// </summary>
    public abstract class DSPGraphBase : Control, ICommandSource
    {
        #region Dependency Properties


        // Using a DependencyProperty as the backing store for CurveDashArray.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CurveDashArrayProperty =
            DependencyProperty.Register("CurveDashArray", typeof(DoubleCollection), typeof(DSPGraphBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// The metadata default of 1.0 matches what the constructor assigns. CurveThickness,
        /// WindowTopLineThickness and WindowBottomLineThickness differ: their metadata default is
        /// 1.0 but the constructor sets 3, so ClearValue on them gives 1.0, not 3.
        /// </summary>
        public static readonly DependencyProperty CurveDashOffsetProperty =
             DependencyProperty.Register("CurveDashOffset", typeof(double), typeof(DSPGraphBase), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for CurveThickness.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CurveThicknessProperty =
            DependencyProperty.Register("CurveThickness", typeof(double), typeof(DSPGraphBase), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for ValueLineThickness.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ValueLineThicknessProperty =
            DependencyProperty.Register("ValueLineThickness", typeof(double), typeof(DSPGraphBase), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for ZeroValueLineThickness.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ZeroValueLineThicknessProperty =
            DependencyProperty.Register("ZeroValueLineThickness", typeof(double), typeof(DSPGraphBase), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for WindowTopLineThickness.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty WindowTopLineThicknessProperty =
            DependencyProperty.Register("WindowTopLineThickness", typeof(double), typeof(DSPGraphBase), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for WindowBottomLineThickness.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty WindowBottomLineThicknessProperty =
            DependencyProperty.Register("WindowBottomLineThickness", typeof(double), typeof(DSPGraphBase), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
       
        // Using a DependencyProperty as the backing store for GridsThickness.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty GridsThicknessProperty =
            DependencyProperty.Register("GridsThickness", typeof(double), typeof(DSPGraphBase), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for CanvasIntensityBackground.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CanvasIntensityBackgroundProperty =
            DependencyProperty.Register("CanvasIntensityBackground", typeof(Brush), typeof(DSPGraphBase), new FrameworkPropertyMetadata(null,FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for CanvasBackground.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CanvasBackgroundProperty =
            DependencyProperty.Register("CanvasBackground", typeof(Brush), typeof(DSPGraphBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for ValueLineBackground.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ValueLineBackgroundProperty =
            DependencyProperty.Register("ValueLineBackground", typeof(Brush), typeof(DSPGraphBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for ZeroValueLineBackground.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ZeroValueLineBackgroundProperty =
            DependencyProperty.Register("ZeroValueLineBackground", typeof(Brush), typeof(DSPGraphBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for DiagonalLineStroke.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DiagonalLineStrokeProperty =
            DependencyProperty.Register("DiagonalLineStroke", typeof(Brush), typeof(DSPGraphBase), new FrameworkPropertyMetadata(Brushes.White, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for GridsBackground.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty GridsBackgroundProperty =
           DependencyProperty.Register("GridsBackground", typeof(Brush), typeof(DSPGraphBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for CurveBackground.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CurveBackgroundProperty =
            DependencyProperty.Register("CurveBackground", typeof(Brush), typeof(DSPGraphBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for CurveBypassBackground.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CurveBypassBackgroundProperty =
            DependencyProperty.Register("CurveBypassBackground", typeof(Brush), typeof(DSPGraphBase), new FrameworkPropertyMetadata(null,FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for LabelFontSize.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty LabelFontSizeProperty =
             DependencyProperty.Register("LabelFontSize", typeof(double), typeof(DSPGraphBase), new FrameworkPropertyMetadata(13.0,FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        
        // Using a DependencyProperty as the backing store for VerticalLabel.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty VerticalLabelProperty =
            DependencyProperty.Register("VerticalLabel", typeof(string), typeof(DSPGraphBase), new FrameworkPropertyMetadata("",FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for HorizontalLabel.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty HorizontalLabelProperty =
           DependencyProperty.Register("HorizontalLabel", typeof(string), typeof(DSPGraphBase), new FrameworkPropertyMetadata("",FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for LabelFontWeight.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty LabelFontWeightProperty =
             DependencyProperty.Register("LabelFontWeight", typeof(FontWeight), typeof(DSPGraphBase), new FrameworkPropertyMetadata(FontWeights.Bold, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        
        // Using a DependencyProperty as the backing store for LeftMeterLabel.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty LeftMeterLabelProperty =
           DependencyProperty.Register("LeftMeterLabel", typeof(string), typeof(DSPGraphBase), new FrameworkPropertyMetadata("",FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for RightMeterLabel.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty RightMeterLabelProperty =
            DependencyProperty.Register("RightMeterLabel", typeof(string), typeof(DSPGraphBase), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for MeterBorderBackground.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty MeterBorderBackgroundProperty =
            DependencyProperty.Register("MeterBorderBackground", typeof(Brush), typeof(DSPGraphBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for MeterBorderBrush.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty MeterBorderBrushProperty =
            DependencyProperty.Register("MeterBorderBrush", typeof(Brush), typeof(DSPGraphBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for ReducedGainBorderBrush.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ReducedGainBorderBrushProperty =
            DependencyProperty.Register("ReducedGainBorderBrush", typeof(Brush), typeof(DSPGraphBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for MeterBorderThickness.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty MeterBorderThicknessProperty =
            DependencyProperty.Register("MeterBorderThickness", typeof(Thickness), typeof(DSPGraphBase), new FrameworkPropertyMetadata(new Thickness(1), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for IsMeterWithIOLevels.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsMeterWithIOLevelsProperty =
            DependencyProperty.Register("IsMeterWithIOLevels", typeof(bool), typeof(DSPGraphBase), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for IsMeterOnRight.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsMeterOnRightpProperty =
            DependencyProperty.Register("IsMeterOnRight", typeof(bool), typeof(DSPGraphBase), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for IsMeterDecayDisabled.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsMeterDecayDisabledProperty =
            DependencyProperty.Register("IsMeterDecayDisabled", typeof(bool), typeof(DSPGraphBase), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Using a DependencyProperty as the backing store for MeterWidth.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty MeterWidthProperty =
            DependencyProperty.Register("MeterWidth", typeof(double), typeof(DSPGraphBase), new FrameworkPropertyMetadata(20.0));
        #endregion


        #region (Public Properties)
        /// <summary>
        /// The metadata default is null and each instance gets its own collection from the
        /// constructor, so after ClearValue this getter returns null.
        /// </summary>
        public DoubleCollection CurveDashArray
        {
            get { return (DoubleCollection)GetValue(CurveDashArrayProperty); }
            set { SetValue(CurveDashArrayProperty, value); }
        }

        public double CurveDashOffset
        {
            get { return (double)GetValue(CurveDashOffsetProperty); }
            set { SetValue(CurveDashOffsetProperty, value); }
        }

        /// <summary>
        /// A fresh instance reads 3 because the constructor sets a local value, and a style setter
        /// for this property has lower precedence than that local value, so it does not take
        /// effect.
        /// </summary>
        public double CurveThickness
        {
            get { return (double)GetValue(CurveThicknessProperty); }
            set { SetValue(CurveThicknessProperty, value); }
        }

        public double ValueLineThickness
        {
            get { return (double)GetValue(ValueLineThicknessProperty); }
            set { SetValue(ValueLineThicknessProperty, value); }
        }

        /// <summary>
        /// Defaults to 0.0 and is not set in the constructor, so it stays 0 until a style, binding
        /// or caller supplies a value; unlike the constructor-set properties, a style setter can
        /// change it.
        /// </summary>
        public double ZeroValueLineThickness
        {
            get { return (double)GetValue(ZeroValueLineThicknessProperty); }
            set { SetValue(ZeroValueLineThicknessProperty, value); }
        }

        /// <summary>
        /// The metadata default is 1.0, but the constructor sets 3 locally;
        /// WindowBottomLineThickness follows the same pattern.
        /// </summary>
        public double WindowTopLineThickness
        {
            get { return (double)GetValue(WindowTopLineThicknessProperty); }
            set { SetValue(WindowTopLineThicknessProperty, value); }
        }

        public double WindowBottomLineThickness
        {
            get { return (double)GetValue(WindowBottomLineThicknessProperty); }
            set { SetValue(WindowBottomLineThicknessProperty, value); }
        }

        /// <summary>
        /// The constructor assigns 1, the same as the metadata default, but the assignment still
        /// makes it a local value that style setters cannot replace.
        /// </summary>
        public double GridsThickness
        {
            get { return (double)GetValue(GridsThicknessProperty); }
            set { SetValue(GridsThicknessProperty, value); }
        }

        /// <summary>
        /// Like most brush properties here, the metadata default is null and the visible default
        /// comes from the constructor's local value, so ClearValue leaves no brush.
        /// </summary>
        public Brush CanvasIntensityBackground
        {
            get { return (Brush)GetValue(CanvasIntensityBackgroundProperty); }
            set { SetValue(CanvasIntensityBackgroundProperty, value); }
        }

        public Brush CanvasBackground
        {
            get { return (Brush)GetValue(CanvasBackgroundProperty); }
            set { SetValue(CanvasBackgroundProperty, value); }
        }
        
        public Brush ValueLineBackground
        {
            get { return (Brush)GetValue(ValueLineBackgroundProperty); }
            set { SetValue(ValueLineBackgroundProperty, value); }
        }

        /// <summary>
        /// Neither the metadata nor the constructor gives this a brush, so it stays null until set
        /// from outside.
        /// </summary>
        public Brush ZeroValueLineBackground
        {
            get { return (Brush)GetValue(ZeroValueLineBackgroundProperty); }
            set { SetValue(ZeroValueLineBackgroundProperty, value); }
        }

        /// <summary>
        /// This is the only brush with a non-null metadata default; Brushes.White is one frozen
        /// instance shared by every graph, so it must be replaced rather than modified.
        /// </summary>
        public Brush DiagonalLineStroke
        {
            get { return (Brush)GetValue(DiagonalLineStrokeProperty); }
            set { SetValue(DiagonalLineStrokeProperty, value); }
        }

        public Brush GridsBackground
        {
            get { return (Brush)GetValue(GridsBackgroundProperty); }
            set { SetValue(GridsBackgroundProperty, value); }
        }

        public Brush CurveBackground
        {
            get { return (Brush)GetValue(CurveBackgroundProperty); }
            set { SetValue(CurveBackgroundProperty, value); }
        }

        public Brush CurveBypassBackground
        {
            get { return (Brush)GetValue(CurveBypassBackgroundProperty); }
            set { SetValue(CurveBypassBackgroundProperty, value); }
        }

        /// <summary>
        /// The default of 13.0 comes only from metadata; the constructor leaves it alone, so a
        /// style setter can change it.
        /// </summary>
        public double LabelFontSize
        {
            get { return (double)GetValue(LabelFontSizeProperty); }
            set { SetValue(LabelFontSizeProperty, value); }
        }

        /// <summary>
        /// Defaults to an empty string rather than null, as do HorizontalLabel, LeftMeterLabel and
        /// RightMeterLabel.
        /// </summary>
        public string VerticalLabel
        {
            get { return (string)GetValue(VerticalLabelProperty); }
            set { SetValue(VerticalLabelProperty, value); }
        }

        public string HorizontalLabel
        {
            get { return (string)GetValue(HorizontalLabelProperty); }
            set { SetValue(HorizontalLabelProperty, value); }
        }

        /// <summary>
        /// Defaults to FontWeights.Bold from metadata and is not touched by the constructor.
        /// </summary>
        public FontWeight LabelFontWeight
        {
            get { return (FontWeight)GetValue(LabelFontWeightProperty); }
            set { SetValue(LabelFontWeightProperty, value); }
        }

        public string LeftMeterLabel
        {
            get { return (string)GetValue(LeftMeterLabelProperty); }
            set { SetValue(LeftMeterLabelProperty, value); }
        }

        public string RightMeterLabel
        {
            get { return (string)GetValue(RightMeterLabelProperty); }
            set { SetValue(RightMeterLabelProperty, value); }
        }

        /// <summary>
        /// The constructor sets Brushes.Transparent here instead of leaving the metadata default of
        /// null.
        /// </summary>
        public Brush MeterBorderBackground
        {
            get { return (Brush)GetValue(MeterBorderBackgroundProperty); }
            set { SetValue(MeterBorderBackgroundProperty, value); }
        }

        public Brush MeterBorderBrush
        {
            get { return (Brush)GetValue(MeterBorderBrushProperty); }
            set { SetValue(MeterBorderBrushProperty, value); }
        }

        public Brush ReducedGainBorderBrush
        {
            get { return (Brush)GetValue(ReducedGainBorderBrushProperty); }
            set { SetValue(ReducedGainBorderBrushProperty, value); }
        }

        /// <summary>
        /// The metadata default is a uniform Thickness(1) on all four sides, and the constructor
        /// does not change it.
        /// </summary>
        public Thickness MeterBorderThickness
        {
            get { return (Thickness)GetValue(MeterBorderThicknessProperty); }
            set { SetValue(MeterBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Starts true, while IsMeterOnRight and IsMeterDecayDisabled start false.
        /// </summary>
        public bool IsMeterWithIOLevels
        {
            get { return (bool)GetValue(IsMeterWithIOLevelsProperty); }
            set { SetValue(IsMeterWithIOLevelsProperty, value); }
        }

        /// <summary>
        /// XAML, styles and bindings refer to this by its registered name IsMeterOnRight, while
        /// code calling GetValue or SetValue directly must use the field IsMeterOnRightpProperty.
        /// </summary>
        public bool IsMeterOnRight
        {
            get { return (bool)GetValue(IsMeterOnRightpProperty); }
            set { SetValue(IsMeterOnRightpProperty, value); }
        }

        public bool IsMeterDecayDisabled
        {
            get { return (bool)GetValue(IsMeterDecayDisabledProperty); }
            set { SetValue(IsMeterDecayDisabledProperty, value); }
        }

        /// <summary>
        /// Unlike the other settings, this is registered without BindsTwoWayByDefault, so a binding
        /// on MeterWidth is one-way unless a Mode is given; the default is 20.0.
        /// </summary>
        public double MeterWidth
        {
            get { return (double)GetValue(MeterWidthProperty); }
            set { SetValue(MeterWidthProperty, value); }
        }

        /* ICommand support */
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(DSPGraphBase), new PropertyMetadata(null));

        /// <summary>
        /// This and CommandTargetProperty use plain PropertyMetadata, so bindings on them are
        /// one-way by default.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(DSPGraphBase), new PropertyMetadata(null));
        /// <summary>
        /// Stored as IInputElement; only the routed branch of RaiseCommand reads it.
        /// </summary>
        public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(DSPGraphBase), new PropertyMetadata(null));
        /// <summary>
        /// Command to execute
        /// </summary>
        [TypeConverter(typeof(CommandConverter))]
        public ICommand Command
        {
            // The CommandConverter attribute lets XAML name a command such as
            // ApplicationCommands.Copy as a plain string instead of using a binding.
            get
            {
                return (ICommand)GetValue(CommandProperty);
            }
            set
            {
                // No property-changed callback is registered, so setting a command does not
                // subscribe to CanExecuteChanged and does not tie IsEnabled to the command's
                // state.
                SetValue(CommandProperty, value);
            }
        }
        /// <summary>
        /// Parameter to pass to the command
        /// </summary>
        public object CommandParameter
        {
            get
            {
                // Returned untyped; whatever object is stored, including null, is passed unchanged
                // to Execute.
                return GetValue(CommandParameterProperty);
            }
            set
            {
                SetValue(CommandParameterProperty, value);
            }
        }
        /// <summary>
        /// The target element on which to fire the command.
        /// </summary>
        public IInputElement CommandTarget
        {
            get { return (IInputElement)GetValue(CommandTargetProperty); }
            set { SetValue(CommandTargetProperty, value); }
        }
        #endregion


        /// <summary>
        /// Overriding DefaultStyleKey makes WPF look up the theme style keyed by
        /// typeof(DSPGraphBase); derived graphs that do not override it themselves inherit this
        /// metadata and resolve to the same style.
        /// </summary>
        static DSPGraphBase()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DSPGraphBase), new FrameworkPropertyMetadata(typeof(DSPGraphBase)));
        }

        /// <summary>
        /// These defaults are assigned as local values, which outrank style and template setters in
        /// WPF's value precedence. Styles and style triggers therefore cannot replace them, while
        /// later direct assignments, XAML attributes on the element, bindings and animations can.
        /// </summary>
        public DSPGraphBase()
        {
            // Each control gets new SolidColorBrush instances, so changing one graph's brush does
            // not affect another; Color.FromRgb makes each colour fully opaque.
            CanvasBackground = new SolidColorBrush(Color.FromRgb(207, 215, 230));
            CanvasIntensityBackground = new SolidColorBrush(Color.FromRgb(169, 182, 199));
            CurveBackground = new SolidColorBrush(Color.FromRgb(21, 64, 106));
            CurveBypassBackground = new SolidColorBrush(Color.FromRgb(77, 77, 77));
            ValueLineBackground = new SolidColorBrush(Color.FromRgb(206, 44, 29));
            GridsBackground = new SolidColorBrush(Color.FromRgb(81, 124, 168));
            // Foreground comes from Control; setting it locally here means the graph ignores any
            // Foreground inherited from its parent element.
            Foreground = new SolidColorBrush(Color.FromRgb(38, 38, 38));

            // Brushes.Transparent is a shared frozen brush, unlike the per-instance brushes
            // created above.
            MeterBorderBackground = Brushes.Transparent;
            MeterBorderBrush = new SolidColorBrush(Color.FromRgb(82, 82, 82));
            ReducedGainBorderBrush = new SolidColorBrush(Color.FromRgb(52, 97, 153));

            CurveThickness = 3;
            // GridsThickness, ValueLineThickness and CurveDashOffset receive the same values as
            // their metadata defaults, but the assignment gives them local-value precedence.
            GridsThickness = 1;
            ValueLineThickness = 1;
            WindowTopLineThickness = 3;
            WindowBottomLineThickness = 3;
            CurveDashOffset = 1;
            // The collection must be stored before the Add calls, which reach the same instance
            // through the getter and leave the pattern 3 then 2; assigning another collection
            // through the property later replaces this one entirely.
            CurveDashArray = new DoubleCollection();
            CurveDashArray.Add(3);
            CurveDashArray.Add(2);
        }

        /// <summary>
        /// Derived graphs call this whenever they choose to fire the command. CanExecute is not
        /// queried first, so the command's own Execute decides whether anything happens.
        /// </summary>
        protected void RaiseCommand()
        {
            // A null Command makes the whole call a no-op.
            if (Command != null)
            {
                // The as-cast gives null for any command that is not a RoutedCommand, such as a
                // plain ICommand from a view model, and sends it to the non-routed branch;
                // RoutedUICommand derives from RoutedCommand and takes the routed branch.
                RoutedCommand command = Command as RoutedCommand;

                if (command != null)
                {
                    // Executing with CommandTarget lets CommandBindings on that element or its
                    // ancestors handle the command; when the target is null, routing starts at the
                    // element that has keyboard focus.
                    command.Execute(CommandParameter, CommandTarget);
                }
                else
                {
                    // A non-routed command receives only the parameter, so CommandTarget has no
                    // effect on this path.
                    Command.Execute(CommandParameter);
                }
            }
        }

        
    }
}
