/*
 * Lets the user drag the ContentControl held in the thumb's DataContext around the Canvas that is
 * its direct visual parent. On load and again at drag start it caches that item, its
 * RotateTransform and the parent Canvas. Each drag step turns the offset into the item's rotated
 * frame, keeps the item inside the canvas, writes Canvas.Left/Top, dims the item and raises
 * PositionChanged. Completing the drag restores full opacity and takes any Adorner off the
 * canvas's adorner layer, and a left-button press raises ItemSelected with the item's current
 * position.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Lanterex.Windows.Controls.ViewportControl {

	public class MoveThumb : Thumb {
		#region Properties

		/// <summary>
		/// Removed from the canvas's adorner layer and set to null when a drag completes.
		/// </summary>
		protected Adorner Adorner;

		protected Canvas Canvas;

		private ContentControl _designerItem;

		/// <summary>
		/// Set only when the item's RenderTransform is a RotateTransform; otherwise drag offsets
		/// are applied unrotated.
		/// </summary>
		private RotateTransform _rotateTransform;


		#region IsMovable Property

		public bool IsMovable {
			get { return (bool)GetValue(IsMovableProperty); }
			set { SetValue(IsMovableProperty, value); }
		}

		public static readonly DependencyProperty IsMovableProperty = DependencyProperty.Register(
			"IsMovable",
			typeof(bool),
			typeof(MoveThumb),
			new UIPropertyMetadata(true, OnIsMovablePropertyChanged)
		);

		static void OnIsMovablePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args) {

		}

		#endregion

		#endregion Properties

		public MoveThumb() {
			DragStarted += OnDragStarted;
			DragDelta += OnDragDelta;
			DragCompleted += OnDragCompleted;

			this.Loaded += (s, e) => {
				// Anything other than a ContentControl in DataContext leaves the item null, and
				// dragging then moves nothing.
				_designerItem = this.DataContext as ContentControl;

				if(_designerItem != null) {
					_rotateTransform = _designerItem.RenderTransform as RotateTransform;
					// The clamping in OnDragDelta reads this canvas's size, so the item is
					// expected to be a direct child of a Canvas.
					this.Canvas = VisualTreeHelper.GetParent(_designerItem) as Canvas;
				}
			};
		}

		internal event Action<ContentControl, double, double> PositionChanged;
		internal event Action<ContentControl, double, double> ItemSelected;

		protected virtual void OnItemSelected(ContentControl control, double left, double top) {
			if(ItemSelected != null)
				ItemSelected(control, left, top);
		}
		protected virtual void OnPositionChanged(ContentControl ctl, double left, double top) {
			if(PositionChanged != null)
				PositionChanged(ctl, left, top);
		}

		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e) {
			// DataContext is read again on every press, so a changed DataContext is picked up
			// before selection is reported.
			_designerItem = this.DataContext as ContentControl;

			if(_designerItem == null)
				return;

			base.OnPreviewMouseLeftButtonDown(e);

			var left = Canvas.GetLeft(_designerItem);
			var top = Canvas.GetTop(_designerItem);

			OnItemSelected(_designerItem, left, top);
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e) {
			base.OnMouseLeftButtonUp(e);
			// Cleared after the base call so elements further along the route still see the
			// button-up.
			e.Handled = false;
		}

		private void OnDragStarted(object sender, DragStartedEventArgs e) {
			if(!IsMovable) {
				e.Handled = true;
				return;
			}

			// Fills in whatever the Loaded handler could not resolve, such as a DataContext
			// assigned later.
			if(_designerItem == null)
				_designerItem = this.DataContext as ContentControl;

			if(_designerItem != null) {
				if(_rotateTransform == null)
					_rotateTransform = _designerItem.RenderTransform as RotateTransform;

				if(Canvas == null)
					Canvas = VisualTreeHelper.GetParent(_designerItem) as Canvas;
			}
		}

		private void OnDragDelta(object sender, DragDeltaEventArgs e) {
			if(!IsMovable) {
				e.Handled = true;
				return;
			}

			if(_designerItem != null) {
				var dragDelta = new Point(e.HorizontalChange, e.VerticalChange);

				if(_rotateTransform != null) {
					// Example: with a 90 degree rotation, a drag of (10, 0) becomes (0, 10).
					dragDelta = _rotateTransform.Transform(dragDelta);
				}

				double left = Canvas.GetLeft(_designerItem) + dragDelta.X;
				double top = Canvas.GetTop(_designerItem) + dragDelta.Y;

				// The low-edge checks run first and the far-edge checks last. Example: canvas
				// width 500 and item width 100 turn 450 into 400 and -5 into 0.
				if(left <= 0)
					left = 0;

				if(top <= 0)
					top = 0;

				if(left >= (Canvas.ActualWidth - _designerItem.ActualWidth))
					left = Canvas.ActualWidth - _designerItem.ActualWidth;

				if(top >= (Canvas.ActualHeight - _designerItem.ActualHeight))
					top = Canvas.ActualHeight - _designerItem.ActualHeight;

				Canvas.SetLeft(_designerItem, left);
				Canvas.SetTop(_designerItem, top);
				// Dimmed while dragging; OnDragCompleted restores opacity to 1.
				_designerItem.Opacity = 0.7;

				// Listeners receive the clamped position, not the raw pointer offset.
				OnPositionChanged(_designerItem, left, top);
			}
		}

		protected virtual void OnDragCompleted(object sender, DragCompletedEventArgs e) {
			if(!IsMovable) {
				e.Handled = true;
				return;
			}

			if(_designerItem != null)
				_designerItem.Opacity = 1;

			if(Adorner != null) {
				// Looked up from the canvas, the same layer the adorner is expected to sit in.
				var adornerLayer = AdornerLayer.GetAdornerLayer(Canvas);

				if(adornerLayer != null) {
					adornerLayer.Remove(Adorner);
				}

				Adorner = null;
			}
		}
	}
}
