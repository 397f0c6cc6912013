/*
 * A drop-down colour chooser: the button (PART_ToggleButton) opens a popup listing StandardColors
 * and AvailableColors (PART_StandardColors, PART_AvailableColors); the colour picked becomes
 * SelectedColor and the popup closes.
 */
namespace Lanterex.Windows.Controls
{
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;

    /// <summary>
    /// Both lists are optional template parts; whichever are found get wired, and a pick from
    /// either one sets SelectedColor.
    /// </summary>
    [TemplatePart(Name = "PART_StandardColors", Type = typeof(Selector))]
    [TemplatePart(Name = "PART_AvailableColors", Type = typeof(Selector))]
    public class ColorPicker : Control
    {
        /// <summary>
        /// Binds two-way by default, so a bound source receives the picked colour without
        /// Mode=TwoWay. The value starts as null.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(Color?),
            typeof(ColorPicker), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Both collections start as null; the owner supplies the colours.
        /// </summary>
        public static readonly DependencyProperty StandardColorsProperty = DependencyProperty.Register("StandardColors",
            typeof(ObservableCollection<ColorItem>), typeof(ColorPicker), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty AvailableColorsProperty = DependencyProperty.Register("AvailableColors",
            typeof(ObservableCollection<ColorItem>), typeof(ColorPicker), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Binds two-way by default, so a bound source sees the popup close after a pick.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register("IsOpen", typeof(bool),
            typeof(ColorPicker), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        static ColorPicker()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorPicker), new FrameworkPropertyMetadata(typeof(ColorPicker)));
        }

        public Color? SelectedColor
        {
            get { return (Color?)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public ObservableCollection<ColorItem> StandardColors
        {
            get { return (ObservableCollection<ColorItem>)GetValue(StandardColorsProperty); }
            set { SetValue(StandardColorsProperty, value); }
        }

        public ObservableCollection<ColorItem> AvailableColors
        {
            get { return (ObservableCollection<ColorItem>)GetValue(AvailableColorsProperty); }
            set { SetValue(AvailableColorsProperty, value); }
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Removing each handler before adding it keeps one subscription per list, even when
            // the same list survives another template application.
            foreach (var name in new[] { "PART_StandardColors", "PART_AvailableColors" })
            {
                var list = GetTemplateChild(name) as Selector;
                // A template may leave out either list.
                if (list == null)
                    continue;
                list.SelectionChanged -= Colors_SelectionChanged;
                list.SelectionChanged += Colors_SelectionChanged;
            }
        }

        private void Colors_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = ((Selector)sender).SelectedItem as ColorItem;
            // Clearing the selection below raises this event again with no item; this return ends
            // that second call.
            if (item == null)
                return;
            // A ColorItem may hold a null colour, which clears SelectedColor. The selection is
            // reset afterwards so that picking the same colour again still raises
            // SelectionChanged.
            SelectedColor = item.Color;
            ((Selector)sender).SelectedItem = null;
            IsOpen = false;
        }
    }
}
