/*
 * Hosts editable regions on a canvas sized to a source image resolution, and scales that area to
 * fit the control. Each IRegionControl in RegionControls contributes its Decorator as a canvas
 * child. The canvas is filled on Loaded, kept in step through CollectionChanged, and rebuilt when
 * the whole collection is replaced. Resolution fixes the pixel size of the grid's centre cell, and
 * UpdateScaleSize applies a uniform ScaleTransform, plus side margins, whenever the resolution or
 * the control size changes.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Lanterex.Windows.Controls.RegionEditor
{
    /// <summary>
    /// Interaction logic for RegionEditorControl.xaml
    /// </summary>
    public partial class RegionEditorControl : UserControl
    {
        /// <summary>
        /// Stays false until the first Loaded event. While false, the RegionControls callback does
        /// nothing, and the Loaded handler later reads whatever collection is current and
        /// subscribes to it.
        /// </summary>
        private bool _isCollectionLoaded;

        /// <summary>
        /// Identified the <see cref="Resolution"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ResolutionProperty
            = DependencyProperty.Register("Resolution", typeof(Size), typeof(RegionEditorControl),
                new UIPropertyMetadata(new Size(1280, 720), ResolutionChangedCallBack));

        /// <summary>
        /// Identifies the <see cref="RegionControls"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RegionControlsProperty
            = DependencyProperty.Register("RegionControls",
                typeof(ObservableCollection<IRegionControl>), typeof(RegionEditorControl),
                new UIPropertyMetadata(new ObservableCollection<IRegionControl>(), RegionControlsChangedCallBack));

        /// <summary>
        /// Creates the region editor control.
        /// </summary>
        public RegionEditorControl()
        {
            // Gives each instance its own collection, because the metadata default is one object
            // shared by every instance. The change callback fires here but returns at once, since
            // _isCollectionLoaded is still false.
            SetValue(RegionControlsProperty, new ObservableCollection<IRegionControl>());

            InitializeComponent();

            // ActualWidth and ActualHeight are still zero here. With the default 1280x720 this
            // gives width 0 and scale 0 until UserControl_SizeChanged rescales the grid.
            ChangeResoultion(this, Resolution);

            Loaded += RegionEditorControl_Loaded;
        }

        /// <summary>
        /// Gets or sets the width and height of the source image.
        /// </summary>
        public Size Resolution
        {
            get { return (Size)GetValue(ResolutionProperty); }
            set { SetValue(ResolutionProperty, value); }
        }

        /// <summary>
        /// Callback for when the dependecy property changes.
        /// </summary>
        private static void ResolutionChangedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ChangeResoultion((RegionEditorControl) d, (Size) args.NewValue);
        }

        private static void RegionControlsChangedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var control = (RegionEditorControl) d;
            if (!control._isCollectionLoaded)
                return;
            var oldCollection = args.OldValue as ObservableCollection<IRegionControl>;
            if (oldCollection != null)
                oldCollection.CollectionChanged -= control.RegionControl_CollectionChanged;
            // Clears every canvas child, not only the old collection's decorators. It then
            // rebuilds from the new collection, which is already the property value, so
            // InititializeRegionControls reads it.
            control.RemoveAllRegions();
            var newCollection = args.NewValue as ObservableCollection<IRegionControl>;
            if (newCollection != null)
            {
                control.InititializeRegionControls();
                newCollection.CollectionChanged += control.RegionControl_CollectionChanged;
            }
        }

        public ObservableCollection<IRegionControl> RegionControls
        {
            get { return (ObservableCollection<IRegionControl>) GetValue(RegionControlsProperty); }
            set { SetValue(RegionControlsProperty, value); }
        }

        /// <summary>
        /// Loaded can be raised more than once, so the flag limits the initial fill and the
        /// subscription to the first time.
        /// </summary>
        private void RegionEditorControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_isCollectionLoaded)
            {
                _isCollectionLoaded = true;
                InititializeRegionControls();
                RegionControls.CollectionChanged += RegionControl_CollectionChanged;
            }
        }

        private void InititializeRegionControls()
        {
            foreach (IRegionControl regionControl in RegionControls)
            {
                AddSceneRegion(regionControl);
            }
        }

        /// <summary>
        /// Mirrors collection edits onto the canvas. Replace and Move match no case and leave the
        /// canvas unchanged. Reset rebuilds the canvas from the collection's current contents.
        /// </summary>
        private void RegionControl_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var region in e.NewItems)
                    {
                        var regionControl = region as IRegionControl;
                        AddSceneRegion(regionControl);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var region in e.OldItems)
                    {
                        RemoveRegion(region as IRegionControl);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    RemoveAllRegions();
                    InititializeRegionControls();
                    break;
            }
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateScaleSize(e.NewSize);
        }

        /// <summary>
        /// Adds a new scene region to the editor.
        /// </summary>
        /// <param name="regionControl">The scene region control to add.</param>
        public void AddSceneRegion(IRegionControl regionControl)
        {
            // Skips a decorator that is already a canvas child. WPF throws when an element that
            // already has a parent is added to a panel.
            if (!canvas_EditorControl.Children.Contains(regionControl.Decorator))
            {
                canvas_EditorControl.Children.Add(regionControl.Decorator);
            }
        }

        /// <summary>
        /// Removes a scene region from the scene editor.
        /// </summary>
        /// <param name="regionControl">Tge scene region control to remove.</param>
        public void RemoveRegion(IRegionControl regionControl)
        {
            canvas_EditorControl.Children.Remove(regionControl.Decorator);
        }

        /// <summary>
        /// Removes all regions from the scene editor.
        /// </summary>
        public void RemoveAllRegions()
        {
            canvas_EditorControl.Children.Clear();
        }

        /// <summary>
        /// Changes the resolution of the editor area.
        /// </summary>
        private static void ChangeResoultion(RegionEditorControl control, Size newResolution)
        {
            // Column 1 and row 0 hold the image area at the source size in pixels. The layout
            // transform then scales that fixed size up or down.
            control.Grid_ImageEditor.ColumnDefinitions[1].Width = new GridLength(newResolution.Width);
            control.Grid_ImageEditor.RowDefinitions[0].Height = new GridLength(newResolution.Height);

            // When reached from the property callback, this value is already set. WPF raises no
            // change for an equal value, so the callback does not recurse.
            control.Resolution = newResolution;

            control.UpdateScaleSize(new Size(control.ActualWidth, control.ActualHeight));
        }

        private void UpdateScaleSize(Size newSize)
        {
            double scale;

            double targetAspectRatio = Resolution.Width/Resolution.Height;

            double width;
            // This is true when the area is wider than the target aspect. For example, at 1000x400
            // with 1280x720, 1000/1.778 = 562.5 > 400, so width = 711.1 and each side margin is
            // 144.4.
            if (newSize.Height < (newSize.Width/targetAspectRatio))
            {
                width = newSize.Height*targetAspectRatio;

                //Just set the margins
                double newMargin = (newSize.Width - width)/2;

                Grid_ImageEditor.ColumnDefinitions[0].Width = new GridLength(newMargin, GridUnitType.Star);
                Grid_ImageEditor.ColumnDefinitions[2].Width = new GridLength(newMargin, GridUnitType.Star);
            }
            else
            {
                // This branch leaves the margin columns at whatever widths they last had.
                width = newSize.Width;
            }

            // The *100 and /100 cancel out. A landscape source scales by fitted width over source
            // width, so 711.1/1280 gives about 0.556. A portrait or square source scales by
            // available height over source height.
            if (Resolution.Width > Resolution.Height)
            {
                scale = (((width*100)/Resolution.Width))/100.0;
            }
            else
            {
                scale = (((newSize.Height*100)/Resolution.Height))/100.0;
            }

            Grid_ImageEditor.LayoutTransform = new ScaleTransform(scale, scale);

            // Forces measure and arrange now, so the new cell sizes and transform take effect
            // before this method returns.
            Grid_ImageEditor.UpdateLayout();
        }
    }
}
