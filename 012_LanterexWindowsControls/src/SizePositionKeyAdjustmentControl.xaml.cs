/*
 * Exposes the panel's settings as dependency properties that its XAML and outside view models can
 * bind to. Position and size each come as a value plus a minimum and a maximum, all integers
 * starting at 0, and most properties bind two-way by default so edits made in the panel flow back
 * to the source. Nothing here clamps a value to its bounds or checks that a minimum stays below
 * its maximum. The key effect list and its selection, the transparency and colour levels, and the
 * key level are plain stored values. The fixed 0 to 255 key range is exposed as read-only CLR
 * properties.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Lanterex.Windows.Controls
{
    /// <summary>
    /// Interaction logic for SizePositionKeyAdjustmentControl.xaml
    /// </summary>
    public partial class SizePositionKeyAdjustmentControl : UserControl
    {
        #region Variable Initialization

        /// <summary>
        /// Each range property is registered with BindsTwoWayByDefault, so a binding written
        /// without a Mode pushes panel edits back to its source. The default 0 is an int literal
        /// that matches typeof(Int32); a default of another type, such as 0.0, would make
        /// registration throw when the type is initialised.
        /// </summary>
        public static readonly DependencyProperty MinHorizontalPositionProperty =
            DependencyProperty.Register("MinHorizontalPosition", typeof(Int32), typeof(SizePositionKeyAdjustmentControl),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// With both bounds defaulting to 0, an unbound Min/Max pair describes the range 0 to 0. A
        /// caller must set MaxHorizontalPosition, for example to 1920, before any position above 0
        /// lies inside the range.
        /// </summary>
        public static readonly DependencyProperty MaxHorizontalPositionProperty =
            DependencyProperty.Register("MaxHorizontalPosition", typeof(Int32), typeof(SizePositionKeyAdjustmentControl),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// No validation or coerce callback is registered, so HorizontalPosition keeps whatever it
        /// is given. It stays 50 even when MaxHorizontalPosition is 40, so keeping it in bounds
        /// depends on the bound control or the caller.
        /// </summary>
        public static readonly DependencyProperty HorizontalPositionProperty =
            DependencyProperty.Register("HorizontalPosition", typeof(Int32), typeof(SizePositionKeyAdjustmentControl),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// The vertical position trio mirrors the horizontal one, with the same defaults, two-way
        /// binding and no checks among the three values.
        /// </summary>
        public static readonly DependencyProperty MinVerticalPositionProperty =
            DependencyProperty.Register("MinVerticalPosition", typeof(Int32), typeof(SizePositionKeyAdjustmentControl),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty MaxVerticalPositionProperty =
            DependencyProperty.Register("MaxVerticalPosition", typeof(Int32), typeof(SizePositionKeyAdjustmentControl),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty VerticalPositionProperty =
            DependencyProperty.Register("VerticalPosition", typeof(Int32), typeof(SizePositionKeyAdjustmentControl),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Size bounds and values follow the same pattern as position. Nothing keeps
        /// MinHorizontalSize at or below MaxHorizontalSize.
        /// </summary>
        public static readonly DependencyProperty MinHorizontalSizeProperty =
            DependencyProperty.Register("MinHorizontalSize", typeof(Int32), typeof(SizePositionKeyAdjustmentControl),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty MaxHorizontalSizeProperty =
            DependencyProperty.Register("MaxHorizontalSize", typeof(Int32), typeof(SizePositionKeyAdjustmentControl),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty HorizontalSizeProperty =
            DependencyProperty.Register("HorizontalSize", typeof(Int32), typeof(SizePositionKeyAdjustmentControl),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty MinVerticalSizeProperty =
            DependencyProperty.Register("MinVerticalSize", typeof(Int32), typeof(SizePositionKeyAdjustmentControl),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty MaxVerticalSizeProperty =
            DependencyProperty.Register("MaxVerticalSize", typeof(Int32), typeof(SizePositionKeyAdjustmentControl),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty VerticalSizeProperty =
            DependencyProperty.Register("VerticalSize", typeof(Int32), typeof(SizePositionKeyAdjustmentControl),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// HasHVSize and HasKeyEffect use plain PropertyMetadata rather than
        /// FrameworkPropertyMetadata, so they bind one-way by default. A binding on them writes
        /// nothing back unless it asks for TwoWay.
        /// </summary>
        public static readonly DependencyProperty HasHVSizeProperty =
            DependencyProperty.Register("HasHVSize", typeof(Boolean), typeof(SizePositionKeyAdjustmentControl), new PropertyMetadata(false));

            public static readonly DependencyProperty HasKeyEffectProperty =
            DependencyProperty.Register("HasKeyEffect", typeof(Boolean), typeof(SizePositionKeyAdjustmentControl), new PropertyMetadata(false));
        /// <summary>
        /// KeyEffects defaults to null rather than a new collection because a reference default in
        /// metadata would be shared by every instance of the control. The getter returns null until
        /// a caller assigns a collection. Adding or removing items in that ObservableCollection
        /// updates anything bound to it without replacing the property value.
        /// </summary>
        public static readonly DependencyProperty KeyEffectsProperty =
            DependencyProperty.Register("KeyEffects", typeof(ObservableCollection<String>), typeof(SizePositionKeyAdjustmentControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// The selection is held as the chosen text itself, not as an index. Nothing here checks
        /// that it appears in KeyEffects, and it stays null until set.
        /// </summary>
        public static readonly DependencyProperty SelectedKeyEffectProperty =
            DependencyProperty.Register("SelectedKeyEffect", typeof(String), typeof(SizePositionKeyAdjustmentControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// The transparency and colour levels share one pattern: an int with default 0, two-way
        /// binding, and no range enforced by this registration.
        /// </summary>
        public static readonly DependencyProperty TransparencyLevelProperty =
            DependencyProperty.Register("TransparencyLevel", typeof(Int32), typeof(SizePositionKeyAdjustmentControl),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty RedLevelProperty =
            DependencyProperty.Register("RedLevel", typeof(Int32), typeof(SizePositionKeyAdjustmentControl),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty GreenLevelProperty =
            DependencyProperty.Register("GreenLevel", typeof(Int32), typeof(SizePositionKeyAdjustmentControl),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty BlueLevelProperty =
            DependencyProperty.Register("BlueLevel", typeof(Int32), typeof(SizePositionKeyAdjustmentControl),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// The registration does not limit LevelKey to KeyLevelMin..KeyLevelMax, so a value such as
        /// 300 is stored as given.
        /// </summary>
        public static readonly DependencyProperty LevelKeyProperty =
            DependencyProperty.Register("LevelKey", typeof(Int32), typeof(SizePositionKeyAdjustmentControl),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));


        #endregion

        #region Bindings

        /// <summary>
        /// The static DependencyProperty fields are initialised before any instance constructor
        /// runs, so the XAML loaded here can already bind to them.
        /// </summary>
        public SizePositionKeyAdjustmentControl()
        {
            // Builds the element tree from the paired XAML. Named elements are null before this
            // call, so any setup that touches them must come after it.
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets and sets the minimum horizontal position for the control
        /// </summary>
        public Int32 MinHorizontalPosition
        {
            get
            {
                // GetValue returns the effective value by WPF precedence: local, then style or
                // binding, then the registered default. The unboxing cast cannot fail, because
                // SetValue rejects anything that is not an Int32.
                return (Int32)this.GetValue(MinHorizontalPositionProperty);
            }
            set
            {
                // Bindings and XAML setters call SetValue directly and skip this wrapper. Logic
                // placed here would not run for bound changes; it has to go in a callback
                // registered in the metadata.
                this.SetValue(MinHorizontalPositionProperty, value);
            }
        }

        /// <summary>
        /// Gets and sets the maximum horizontal position for the control
        /// </summary>
        public Int32 MaxHorizontalPosition
        {
            get
            {
                return (Int32)this.GetValue(MaxHorizontalPositionProperty);
            }
            set
            {
                this.SetValue(MaxHorizontalPositionProperty, value);
            }
        }

        /// <summary>
        /// Gets and sets the horizontal position for the control
        /// </summary>
        public Int32 HorizontalPosition
        {
            get
            {
                return (Int32)this.GetValue(HorizontalPositionProperty);
            }
            set
            {
                // The source sees this value only after the binding's UpdateSourceTrigger fires,
                // because the property binds two-way by default.
                this.SetValue(HorizontalPositionProperty, value);
            }
        }
        /// <summary>
        /// Gets and sets the minimum vertical position for the control
        /// </summary>
        public Int32 MinVerticalPosition
        {
            get
            {
                return (Int32)this.GetValue(MinVerticalPositionProperty);
            }
            set
            {
                this.SetValue(MinVerticalPositionProperty, value);
            }
        }

        /// <summary>
        /// Gets and sets the maximum vertical position for the control
        /// </summary>
        public Int32 MaxVerticalPosition
        {
            get
            {
                return (Int32)this.GetValue(MaxVerticalPositionProperty);
            }
            set
            {
                this.SetValue(MaxVerticalPositionProperty, value);
            }
        }

        /// <summary>
        /// Gets and sets the vertical position for the control
        /// </summary>
        public Int32 VerticalPosition
        {
            get
            {
                return (Int32)this.GetValue(VerticalPositionProperty);
            }
            set
            {
                this.SetValue(VerticalPositionProperty, value);
            }
        }

        /// <summary>
        /// Gets and sets the minimum horizontal size for the control
        /// </summary>
        public Int32 MinHorizontalSize
        {
            get
            {
                return (Int32)this.GetValue(MinHorizontalSizeProperty);
            }
            set
            {
                // Setting a minimum does not re-evaluate HorizontalSize or the other size values,
                // since no coercion links them.
                this.SetValue(MinHorizontalSizeProperty, value);
            }
        }

        /// <summary>
        /// Gets and sets the maximum horizontal size for the control
        /// </summary>
        public Int32 MaxHorizontalSize
        {
            get
            {
                return (Int32)this.GetValue(MaxHorizontalSizeProperty);
            }
            set
            {
                this.SetValue(MaxHorizontalSizeProperty, value);
            }
        }

        /// <summary>
        /// Gets and sets the horizontal size for the control
        /// </summary>
        public Int32 HorizontalSize
        {
            get
            {
                return (Int32)this.GetValue(HorizontalSizeProperty);
            }
            set
            {
                this.SetValue(HorizontalSizeProperty, value);
            }
        }
        /// <summary>
        /// Gets and sets the minimum vertical size for the control
        /// </summary>
        public Int32 MinVerticalSize
        {
            get
            {
                return (Int32)this.GetValue(MinVerticalSizeProperty);
            }
            set
            {
                this.SetValue(MinVerticalSizeProperty, value);
            }
        }

        /// <summary>
        /// Gets and sets the maximum vertical size for the control
        /// </summary>
        public Int32 MaxVerticalSize
        {
            get
            {
                return (Int32)this.GetValue(MaxVerticalSizeProperty);
            }
            set
            {
                this.SetValue(MaxVerticalSizeProperty, value);
            }
        }

        /// <summary>
        /// Gets and sets the vertical size for the control
        /// </summary>
        public Int32 VerticalSize
        {
            get
            {
                return (Int32)this.GetValue(VerticalSizeProperty);
            }
            set
            {
                this.SetValue(VerticalSizeProperty, value);
            }
        }

        /// <summary>
        /// Gets and sets HVSize horizontal option
        /// </summary>
        public bool HasHVSize
        {
            get 
            {
                // Unboxes the stored Boolean. When nothing has been set, this is the registered
                // default false.
                return (Boolean)this.GetValue(HasHVSizeProperty);
            }
            set
            {
                // A one-way binding on this property is replaced by a local value set here, so
                // after such an assignment the bound source no longer drives the flag.
                this.SetValue(HasHVSizeProperty, value);
            }
        }

        public bool HasKeyEffect
        {
            get
            {
                // Returns false until set. The property is stored only; any effect it has on the
                // panel comes from whatever reads it.
                return (Boolean)this.GetValue(HasKeyEffectProperty);
            }
            set
            {
                this.SetValue(HasKeyEffectProperty, value);
            }
        }

        /// <summary>
        /// Gets and sets key effect text for choices.
        /// </summary>
        public ObservableCollection<String> KeyEffects
        {
            get
            {
                // Casting a null value yields null, so callers must check for null before
                // enumerating or adding to the result.
                return (ObservableCollection<String>)this.GetValue(KeyEffectsProperty);
            }
            set
            {
                // Replacing the collection raises a property change, and bound lists rebind to the
                // new instance; changes to the old instance are no longer seen.
                this.SetValue(KeyEffectsProperty, value);
            }
        }

        /// <summary>
        /// Gets and sets selected KeyEffect
        /// </summary>
        public String SelectedKeyEffect
        {
            get
            {
                // Returns null when no effect has been chosen, including when KeyEffects is still
                // empty or null.
                return (String)this.GetValue(SelectedKeyEffectProperty);
            }
            set
            {
                this.SetValue(SelectedKeyEffectProperty, value);
            }
        }

        /// <summary>
        /// Gets and sets TransparencyLevel value.
        /// </summary>
        public Int32 TransparencyLevel
        {
            get
            {
                return (Int32)this.GetValue(TransparencyLevelProperty);
            }
            set
            {
                // The value is stored unchanged. A negative number or one above any slider maximum
                // is kept as given.
                this.SetValue(TransparencyLevelProperty, value);
            }
        }

        /// <summary>
        /// Gets and sets Red level value.
        /// </summary>
        public Int32 RedLevel
        {
            get
            {
                return (Int32)this.GetValue(RedLevelProperty);
            }
            set
            {
                // The colour levels are independent. Setting RedLevel leaves GreenLevel and
                // BlueLevel untouched, and no combined colour is computed here.
                this.SetValue(RedLevelProperty, value);
            }
        }

        /// <summary>
        /// Gets and sets the Green level value.
        /// </summary>
        public Int32 GreenLevel
        {
            get
            {
                return (Int32)this.GetValue(GreenLevelProperty);
            }
            set
            {
                this.SetValue(GreenLevelProperty, value);
            }
        }

        /// <summary>
        /// Gets and sets the Blue level value.
        /// </summary>
        public Int32 BlueLevel
        {
            get
            {
                return (Int32)this.GetValue(BlueLevelProperty);
            }
            set
            {
                this.SetValue(BlueLevelProperty, value);
            }
        }

        /// <summary>
        /// Gets and sets the level key value.
        /// </summary>
        public Int32 LevelKey
        {
            get
            {
                // Unboxes the stored level, which is 0 by default and therefore also equal to
                // KeyLevelMin.
                return (Int32)this.GetValue(LevelKeyProperty);
            }
            set
            {
                // Stores the value without comparing it to KeyLevelMin (0) or KeyLevelMax (255).
                // Those two are plain CLR getters with no change notification, which suffices
                // because they never change.
                this.SetValue(LevelKeyProperty, value);
            }
        }

        /// <summary>
        /// Gets the minimum value for the Level keying.
        /// </summary>
        public Int32 KeyLevelMin { get { return 0; } }

        /// <summary>
        /// Gets the maximum value for the level keying.
        /// </summary>
        public Int32 KeyLevelMax { get { return 255; } }

        #endregion

    }
}
