/*
 * Presents a time of day as hour, minute and second spinners plus an AM/PM combo box taken from
 * the control template, and keeps them in step with the nullable Value property. A user edit goes
 * from a spinner's ValueChanged handler into Parse, which rebuilds a DateTime on DefaultTime's
 * date and writes it to Value. OnValueChanged then raises the bubbling ValueChanged event. A value
 * set from outside takes the other branch of OnValueChanged and is pushed into the spinners. Four
 * bool flags are set just before and cleared just after each programmatic write, so that neither
 * path re-enters the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Lanterex.Windows.Controls
{
	[TemplatePart(Name = "PART_Hour", Type = typeof(TimePartUpDown))]
	[TemplatePart(Name = "PART_Minute", Type = typeof(TimePartUpDown))]
	[TemplatePart(Name = "PART_Seconds", Type = typeof(TimePartUpDown))]
	[TemplatePart(Name = "PART_AMPM", Type = typeof(ComboBox))]
	public class TimeSelector : System.Windows.Controls.Control
	{
		/// <summary>
		/// True only while OnApplyTemplate wires the template parts, so OnValueChanged ignores
		/// Value changes made in that window.
		/// </summary>
		private bool				IsInitializing;
		/// <summary>
		/// Set around writes to Value that come from a spinner. While it is set, OnValueChanged
		/// raises the event instead of pushing the value back into the spinners, and the combo box
		/// handler ignores selection changes.
		/// </summary>
		private bool				IsChangeFromGesture;
		/// <summary>
		/// Set around programmatic writes to spinner values. The spinner handlers return at once
		/// while it is true, so these writes never loop back into Value.
		/// </summary>
		private bool				IsChangeFromViewModel;

		private TimePartUpDown		_HourUpDown;
		private TimePartUpDown		_MinuteUpDown;
		private TimePartUpDown		_SecondsUpDown;
		private ComboBox			_MeridianComboBox;
		
		#region DependencyProperties
		internal static readonly DependencyProperty SelectedMeridianProperty =
			DependencyProperty.Register("SelectedMeridian",
										typeof(MeridianType),
										typeof(TimeSelector),
										new UIPropertyMetadata(MeridianType.AM, OnSelectedMeridianChanged));

		/// <summary>
		/// Read-only list of AM then PM, built once as the default metadata value; the instance has
		/// no setter for it.
		/// </summary>
		private static readonly DependencyPropertyKey MeridianLabelsPropertyKey = DependencyProperty.RegisterReadOnly("MeridianLabels",
																													  typeof(IEnumerable<MeridianType>),
																													  typeof(TimeSelector),
																													  new FrameworkPropertyMetadata(GetMeridianLabels()));
		internal static readonly DependencyProperty MeridianLabelsProperty = MeridianLabelsPropertyKey.DependencyProperty;
		private static IEnumerable<MeridianType> GetMeridianLabels() { return new List<MeridianType> { MeridianType.AM, MeridianType.PM }.AsEnumerable(); }

		/// <summary>
		/// Gets or sets the value
		/// </summary>
		public static readonly DependencyProperty ValueProperty =
			DependencyProperty.Register("Value",
										typeof(DateTime?),
										typeof(TimeSelector),
										new FrameworkPropertyMetadata(DateTime.Now,
																		FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
																		OnValueChanged));

		/// <summary>
		/// Gets or sets a value indicating whether this instance is debug.
		/// </summary>
		// Using a DependencyProperty as the backing store for IsDebug.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty IsDebugProperty =
			DependencyProperty.Register("IsDebug",
										typeof(bool),
										typeof(TimeSelector),
										new FrameworkPropertyMetadata(false,
																		FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
																		OnIsDebugPropertyChanged));

		public bool IsReadOnly
		{
			get { return (bool)GetValue(IsReadOnlyProperty); }
			set { SetValue(IsReadOnlyProperty, value); }
		}

		// Using a DependencyProperty as the backing store for IsReadOnly.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty IsReadOnlyProperty =
			DependencyProperty.Register("IsReadOnly",
										typeof(bool),
										typeof(TimeSelector),
										new UIPropertyMetadata(false, OnIsReadOnlyPropertyChanged));
		#endregion DependencyProperties

		#region Properties
		/// <summary>
		/// Supplies the date part for Parse and the first spinner values. It starts at construction
		/// time and every Parse overwrites it.
		/// </summary>
		protected DateTime DefaultTime { get; set; }

		#region ChildControls
		protected TimePartUpDown HourUpDown
		{
			get { return this._HourUpDown; }
			set
			{
				// Each setter detaches the handler from the old part before attaching it to the
				// new one, so applying the template again never leaves two subscriptions.
				if (this._HourUpDown != null)
				{
					this._HourUpDown.ValueChanged -= HourUpDown_ValueChanged;
				}
				this._HourUpDown = value;
				if (this._HourUpDown != null)
				{
					this._HourUpDown.ValueChanged += HourUpDown_ValueChanged;
					this._HourUpDown.Focusable = true;
					// The initial value is written under IsChangeFromViewModel so that the handler
					// just attached does not treat it as a user edit.
					this.IsChangeFromViewModel = true;
					this._HourUpDown.Value = this.DefaultTime.Hour;
					this.IsChangeFromViewModel = false;
				}
			}
		}
		
		protected TimePartUpDown MinuteUpDown
		{
			get { return this._MinuteUpDown; }
			set
			{
				if (this._MinuteUpDown != null)
				{
					this._MinuteUpDown.ValueChanged -= MinuteUpDown_ValueChanged;
				}
				this._MinuteUpDown = value;
				if (this._MinuteUpDown != null)
				{
					this._MinuteUpDown.ValueChanged += MinuteUpDown_ValueChanged;
					this._MinuteUpDown.Focusable = true;
					this.IsChangeFromViewModel = true;
					this._MinuteUpDown.Value = this.DefaultTime.Minute;
					this.IsChangeFromViewModel = false;
				}
			}
		}

		protected TimePartUpDown SecondsUpDown
		{
			get { return this._SecondsUpDown; }
			set
			{
				if (this._SecondsUpDown != null)
				{
					this._SecondsUpDown.ValueChanged -= SecondsUpDown_ValueChanged;
				}
				this._SecondsUpDown = value;
				if (this._SecondsUpDown != null)
				{
					this._SecondsUpDown.ValueChanged += SecondsUpDown_ValueChanged;
					this._SecondsUpDown.Focusable = true;
					this.IsChangeFromViewModel = true;
					this._SecondsUpDown.Value = this.DefaultTime.Second;
					this.IsChangeFromViewModel = false;
				}
			}
		}

		protected ComboBox MeridianComboBox
		{
			get { return this._MeridianComboBox; }
			set
			{
				if (this._MeridianComboBox != null)
				{
					this._MeridianComboBox.SelectionChanged -= MeridianComboBox_SelectionChanged;
				}
				this._MeridianComboBox = value;
				if (this._MeridianComboBox != null)
				{
					this._MeridianComboBox.SelectionChanged += MeridianComboBox_SelectionChanged;
				}
			}
		}
		#endregion ChildControls

		/// <summary>
		/// Rebuilds the time from the three spinners on DefaultTime's date; for example, spinners
		/// 9, 5 and 30 give 09:05:30 on that day. The result is stored back into DefaultTime and
		/// into each spinner's DefaultTime. Before the template parts exist, it returns the current
		/// time instead. The DateTime constructor throws ArgumentOutOfRangeException when a part is
		/// out of range, such as hour 24.
		/// </summary>
		private DateTime Parse()
		{
			if (this.IsNull)
			{
				return DateTime.Now;
			}

			int hour = this.HourUpDown.Value;
			int minute = this.MinuteUpDown.Value;
			int seconds = this.SecondsUpDown.Value;

			if (!this.IsMeridianChangeFromGesture && this.MeridianComboBox.IsDropDownOpen)
			{
				MeridianType selection = (MeridianType)this.MeridianComboBox.SelectedItem;
				if (selection == MeridianType.AM)
				{
					this.SelectedMeridian = MeridianType.PM;
				}
				else if (selection == MeridianType.PM)
				{
					this.SelectedMeridian = MeridianType.AM;
				}
			}

			DateTime value = new DateTime(this.DefaultTime.Year, this.DefaultTime.Month, this.DefaultTime.Day, hour, minute, seconds);
			this.DefaultTime = value;
			this.HourUpDown.DefaultTime = value;
			this.MinuteUpDown.DefaultTime = value;
			this.SecondsUpDown.DefaultTime = value;
			return value;
		}

		/// <summary>
		/// True until all four template parts are found. GetTemplateChild with "as" gives null for
		/// a part that is missing or of the wrong type.
		/// </summary>
		private bool IsNull { get { return this.HourUpDown == null || this.MinuteUpDown == null || this.SecondsUpDown == null || this.MeridianComboBox == null; } }

		#region Property Behaviors
		internal MeridianType SelectedMeridian
		{
			get { return (MeridianType)this.GetValue(SelectedMeridianProperty); }
			set { this.SetValue(SelectedMeridianProperty, value); }
		}

		private static void OnSelectedMeridianChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			TimeSelector option = o as TimeSelector;
			if (option != null)
			{
				option.OnSelectedMeridianChanged((MeridianType)e.OldValue, (MeridianType)e.NewValue);
			}
		}

		protected virtual void OnSelectedMeridianChanged(MeridianType oldValue, MeridianType newValue) { }

		internal IEnumerable<MeridianType> MeridianLabels { get { return (IEnumerable<MeridianType>)this.GetValue(MeridianLabelsProperty); } }

		// .NET Property wrapper
		public DateTime? Value
		{
			get { return (DateTime?)this.GetValue(ValueProperty); }
			set { this.SetValue(ValueProperty, value); }
		}

		private static void OnValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			TimeSelector option = o as TimeSelector;
			if (option != null)
			{
				option.OnValueChanged((DateTime?)e.OldValue, (DateTime?)e.NewValue);
			}
		}

		/// <summary>
		/// Ignores null values, and any change made before the template is ready or during
		/// OnApplyTemplate.
		/// </summary>
		protected virtual void OnValueChanged(DateTime? oldValue, DateTime? newValue)
		{
			if (this.IsNull)
			{
				return;
			}

			if (!newValue.HasValue)
			{
				return;
			}

			if (this.IsInitializing)
			{
				return;
			}

			// A change from a spinner already matches the spinners, so only the event is raised
			// and the meridian follows the hour. Hours 0 to 11 give AM and 12 to 23 give PM; for
			// example, 14:30 selects PM.
			if (this.IsChangeFromGesture)
			{
				RoutedPropertyChangedEventArgs<string> e = new RoutedPropertyChangedEventArgs<string>(oldValue.HasValue ? oldValue.Value.ToString() : null, newValue.Value.ToString());
				e.RoutedEvent = TimeSelector.ValueChangedEvent;
				this.RaiseEvent(e);

				// While the combo box itself is changing the meridian, SelectedMeridian is left to
				// that selection.
				if (!this.IsMeridianChangeFromGesture)
				{
					if (newValue.Value.Hour >= 12)
					{
						this.SelectedMeridian = MeridianType.PM;
					}
					else if (newValue.Value.Hour <= 11)
					{
						this.SelectedMeridian = MeridianType.AM;
					}
				}
			}
			else
			{
				// An outside value is copied into the spinners under IsChangeFromViewModel so
				// their handlers do not write Value back. Parse then rebuilds the time on
				// newValue's date, held in DefaultTime, and stores it in DefaultTime and the
				// spinners.
				this.IsChangeFromViewModel = true;
				this.DefaultTime = newValue.Value;
				this.HourUpDown.Value = newValue.Value.Hour;
				this.MinuteUpDown.Value = newValue.Value.Minute;
				this.SecondsUpDown.Value = newValue.Value.Second;

				if (!this.IsMeridianChangeFromGesture)
				{
					if (newValue.Value.Hour >= 12)
					{
						this.SelectedMeridian = MeridianType.PM;
					}
					else if (newValue.Value.Hour <= 11)
					{
						this.SelectedMeridian = MeridianType.AM;
					}
				}

				DateTime value = this.Parse();
				this.HourUpDown.DefaultTime = value;
				this.MinuteUpDown.DefaultTime = value;
				this.SecondsUpDown.DefaultTime = value;
				this.IsChangeFromViewModel = false;
			}
		}

		// .NET Property wrapper
		public bool IsDebug
		{
			get { return (bool)GetValue(IsDebugProperty); }
			set { SetValue(IsDebugProperty, value); }
		}

		private static void OnIsDebugPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
		}

		/// <summary>
		/// Set while the combo box handler applies an AM/PM choice. Until it clears, the hour
		/// handler returns early and OnValueChanged leaves SelectedMeridian alone.
		/// </summary>
		private bool IsMeridianChangeFromGesture;

		private static void OnIsReadOnlyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
		}
		#endregion Property Behaviors
		#endregion Properties


		#region Events
		/// <summary>
		/// Bubbling routed event raised from OnValueChanged only for changes made through the
		/// spinners, carrying the old and new values as text.
		/// </summary>
		public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<string>), typeof(TimeSelector));

		// Provide CLR accessors for the event
		public event RoutedPropertyChangedEventHandler<string> ValueChanged
		{
			add { AddHandler(TimeSelector.ValueChangedEvent, value); }
			remove { RemoveHandler(TimeSelector.ValueChangedEvent, value); }
		}
		#endregion Events

		#region Constructor
		/// <summary>
		/// Points DefaultStyleKey at this type, so the theme style for TimeSelector, which must
		/// supply the PART_ elements, is the one applied.
		/// </summary>
		static TimeSelector()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TimeSelector), new FrameworkPropertyMetadata(typeof(TimeSelector)));
		}

		public TimeSelector()
		{
			this.DefaultTime = DateTime.Now;
		}

		/// <summary>
		/// IsInitializing stays true while the setters assign the parts, so Value changes in that
		/// window are not pushed into half-wired spinners.
		/// </summary>
		public override void OnApplyTemplate()
		{
			this.IsInitializing = true;
			base.OnApplyTemplate();
			this.HourUpDown = this.GetTemplateChild("PART_Hour") as TimePartUpDown;
			this.MinuteUpDown = this.GetTemplateChild("PART_Minute") as TimePartUpDown;
			this.SecondsUpDown = this.GetTemplateChild("PART_Seconds") as TimePartUpDown;
			this.MeridianComboBox = this.GetTemplateChild("PART_AMPM") as ComboBox;
			this.IsInitializing = false;
			this.OnValueChanged(null, this.Value);
		}
		#endregion Constructor

		/// <summary>
		/// Returns early during programmatic writes and while the combo box shifts the hour,
		/// because that handler sets Value itself after its own Parse.
		/// </summary>
		private void HourUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			if (this.IsChangeFromViewModel)
			{
				return;
			}

			if (this.IsMeridianChangeFromGesture)
			{
				return;
			}
			this.IsChangeFromGesture = true;
			this.Value = this.Parse();
			this.IsChangeFromGesture = false;
		}

		private void MinuteUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			if (this.IsChangeFromViewModel)
			{
				return;
			}

			// Rolling past a limit carries into the hour. A minute change from 59 to 0 calls
			// Increment on the hour spinner, and 0 to 59 calls Decrement. This branch does not
			// call Parse itself.
			if ((int)e.OldValue == 59 && (int)e.NewValue == 0)
			{
				this.HourUpDown.Increment();
			}
			else if ((int)e.OldValue == 0 && (int)e.NewValue == 59)
			{
				this.HourUpDown.Decrement();
			}
			else
			{
				this.IsChangeFromGesture = true;
				this.Value = this.Parse();
				this.IsChangeFromGesture = false;
			}
		}

		private void SecondsUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			if (this.IsChangeFromViewModel)
			{
				return;
			}

			// Same carry one level down: seconds wrapping from 59 to 0 call Increment on the
			// minute spinner, and 0 to 59 call Decrement.
			if ((int)e.OldValue == 59 && (int)e.NewValue == 0)
			{
				this.MinuteUpDown.Increment();
			}
			else if ((int)e.OldValue == 0 && (int)e.NewValue == 59)
			{
				this.MinuteUpDown.Decrement();
			}
			else
			{
				this.IsChangeFromGesture = true;
				this.Value = this.Parse();
				this.IsChangeFromGesture = false;
			}
		}

		/// <summary>
		/// Ignored while a spinner edit is being written, and when the change added no item.
		/// </summary>
		private void MeridianComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (this.IsChangeFromGesture)
			{
				return;
			}

			if (e.AddedItems.Count == 0)
			{
				return;
			}
				
			MeridianType addedMeridian = (MeridianType)e.AddedItems[0];
			this.IsMeridianChangeFromGesture = true;
			// The hour is shifted only while the drop-down is open, that is, for a choice made in
			// the list. Picking PM at hour 3 sets 15, and picking AM at hour 15 sets 3.
			// IsMeridianChangeFromGesture stops the hour handler from also parsing, so Value is
			// set once here.
			if (this.MeridianComboBox.IsDropDownOpen)
			{
				if (addedMeridian == MeridianType.AM)
				{
					this.HourUpDown.Value = this.HourUpDown.Value - 12;
				}
				else if (addedMeridian == MeridianType.PM)
				{
					this.HourUpDown.Value = this.HourUpDown.Value + 12;
				}

				this.Value = this.Parse();
			}
			this.IsMeridianChangeFromGesture = false;
		}
	}
}
