/*
 * Keeps the receiver list of a templated control in a form its template can lay out as a grid.
 * Each change to Receivers, or to the contents of a Receivers list, rebuilds HorizontalReceivers
 * from Receivers and skips null entries. It then sets Rows and Columns: two columns when
 * BlockLayout is on, and a single row otherwise. Toggling BlockLayout recomputes the grid.
 * Transmitters and the Tx/Rx size properties are only stored here for bindings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace Lanterex.Windows.Controls
{
	public class Workstations : Control {

		/// <summary>
		/// This property has no default and no change callback, so it stays null until something
		/// assigns it.
		/// </summary>
		public ObservableCollection<KeyValuePair<string, string>> Transmitters {
			get { return (ObservableCollection<KeyValuePair<string, string>>)this.GetValue(TransmittersProperty); }
			set { this.SetValue(TransmittersProperty, value); }
		}
		public static readonly DependencyProperty TransmittersProperty = DependencyProperty.Register(
			"Transmitters", typeof(ObservableCollection<KeyValuePair<string, string>>),
			typeof(Workstations)
		);

		public ObservableCollection<IRxDevice> Receivers {
			get { return (ObservableCollection<IRxDevice>)this.GetValue(ReceiversProperty); }
			set { this.SetValue(ReceiversProperty, value); }
		}
		public static readonly DependencyProperty ReceiversProperty = DependencyProperty.Register(
			"Receivers", typeof(ObservableCollection<IRxDevice>),
			typeof(Workstations),
			new UIPropertyMetadata(new ObservableCollection<IRxDevice>(), OnRxsPropertyChanged)
		);

		/// <summary>
		/// Three paths lead here: the Receivers callback, the HorizontalReceivers callback and
		/// edits to the Receivers list. Every call rebuilds the mirror list from scratch.
		/// </summary>
		static void OnRxsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args) {
			if (args.Property == null) return;
			var src = d as Workstations;

			if (args.Property == ReceiversProperty) {
				// Moving the handler from the old list to the new one means edits to a replaced
				// list no longer trigger rebuilds.
				if (args.OldValue is INotifyCollectionChanged oldRxs) oldRxs.CollectionChanged -= src.OnReceiversCollectionChanged;
				if (args.NewValue is INotifyCollectionChanged newRxs) newRxs.CollectionChanged += src.OnReceiversCollectionChanged;
			}

			// Null entries are dropped, so HorizontalReceivers can hold fewer items than
			// Receivers.
			src.HorizontalReceivers.Clear();
			// When Receivers is empty the mirror is cleared, but Rows and Columns keep their
			// previous values.
			if (src.Receivers.Count > 0) {
				foreach (var item in src.Receivers) {
					if (item != null) src.HorizontalReceivers.Add(item);
				}
				SetRowsColumns(src, src.HorizontalReceivers.Count);
			}
		}

		void OnReceiversCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			// Passing HorizontalReceiversProperty skips the subscription swap, so only the rebuild
			// runs.
			OnRxsPropertyChanged(this, new DependencyPropertyChangedEventArgs(HorizontalReceiversProperty, this.HorizontalReceivers, this.HorizontalReceivers));
		}

		/// <summary>
		/// Example: 5 devices in block layout give 3 rows and 2 columns, and 4 give 2 rows. With
		/// block layout off, 5 devices give 1 row and 5 columns. A count of zero or less changes
		/// nothing.
		/// </summary>
		static void SetRowsColumns(Workstations source, int devices) {
			if (devices > 0) {
				if (source.BlockLayout) {
					if (devices % 2 > 0) {
						source.Rows = (devices / 2) + 1;
					} else {
						source.Rows = (devices / 2);
					}

					source.Columns = 2;
				} else {
					source.Rows = 1;
					source.Columns = devices;
				}
			}
		}

		public ObservableCollection<IRxDevice> HorizontalReceivers {
			get { return (ObservableCollection<IRxDevice>)this.GetValue(HorizontalReceiversProperty); }
			set { this.SetValue(HorizontalReceiversProperty, value); }
		}
		public static readonly DependencyProperty HorizontalReceiversProperty = DependencyProperty.Register(
			"HorizontalReceivers", typeof(ObservableCollection<IRxDevice>),
			typeof(Workstations),
			new UIPropertyMetadata(new ObservableCollection<IRxDevice>(), OnRxsPropertyChanged)
		);

		public bool BlockLayout {
			get {
				return (bool)this.GetValue(BlockLayoutProperty);
			}
			set {
				this.SetValue(BlockLayoutProperty, value);
			}
		}

		static void OnBlockLayoutPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args) {
			if (args.Property == null) return;
			// Counts Receivers directly, with null entries included.
			SetRowsColumns(d as Workstations, (d as Workstations).Receivers.Count);
		}

		public static readonly DependencyProperty BlockLayoutProperty = DependencyProperty.Register(
			"BlockLayout",
			typeof(bool),
			typeof(Workstations),
			new UIPropertyMetadata(false, OnBlockLayoutPropertyChanged)
		);

		public int Rows {
			get {
				return (int)this.GetValue(RowsProperty);
			}
			set {
				this.SetValue(RowsProperty, value);
			}
		}
		public static readonly DependencyProperty RowsProperty = DependencyProperty.Register(
			"Rows",
			typeof(int),
			typeof(Workstations)
		);

		public int Columns {
			get {
				return (int)this.GetValue(ColumnsProperty);
			}
			set {
				this.SetValue(ColumnsProperty, value);
			}
		}
		public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register(
			"Columns",
			typeof(int),
			typeof(Workstations)
		);

		public int TxHeight {
			get {
				return (int)this.GetValue(TxHeightProperty);
			}
			set {
				this.SetValue(TxHeightProperty, value);
			}
		}
		/// <summary>
		/// Tx sizes default to 50 wide by 40 high, and Rx sizes default to 50 by 50.
		/// </summary>
		public static readonly DependencyProperty TxHeightProperty = DependencyProperty.Register(
			"TxHeight",
			typeof(int),
			typeof(Workstations),
			new UIPropertyMetadata(40)
		);

		public int TxWidth {
			get {
				return (int)this.GetValue(TxWidthProperty);
			}
			set {
				this.SetValue(TxWidthProperty, value);
			}
		}
		public static readonly DependencyProperty TxWidthProperty = DependencyProperty.Register(
			"TxWidth",
			typeof(int),
			typeof(Workstations),
			new UIPropertyMetadata(50)
		);

		public int RxHeight {
			get {
				return (int)this.GetValue(RxHeightProperty);
			}
			set {
				this.SetValue(RxHeightProperty, value);
			}
		}
		public static readonly DependencyProperty RxHeightProperty = DependencyProperty.Register(
			"RxHeight",
			typeof(int),
			typeof(Workstations),
			new UIPropertyMetadata(50)
		);

		public int RxWidth {
			get {
				return (int)this.GetValue(RxWidthProperty);
			}
			set {
				this.SetValue(RxWidthProperty, value);
			}
		}
		public static readonly DependencyProperty RxWidthProperty = DependencyProperty.Register(
			"RxWidth",
			typeof(int),
			typeof(Workstations),
			new UIPropertyMetadata(50)
		);

		static Workstations() {
			// Ties the default style lookup to this type, so a theme style targeting Workstations
			// supplies the template.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Workstations), new FrameworkPropertyMetadata(typeof(Workstations)));
		}

		public Workstations() {
			// Each control gets its own lists; the metadata defaults would be shared by every instance.
			this.SetCurrentValue(HorizontalReceiversProperty, new ObservableCollection<IRxDevice>());
			// Because the mirror list is replaced first, the rebuild triggered by setting
			// Receivers fills this instance's own HorizontalReceivers.
			this.SetCurrentValue(ReceiversProperty, new ObservableCollection<IRxDevice>());
		}
	}
}
