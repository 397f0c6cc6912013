using Lanterex.Windows.Controls.Primitives;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Lanterex.Windows.Controls
{
    /// <summary>
    /// This is the TabStrip.
    /// </summary>
    [TemplatePart(Name = "PART_ScrollContentPresenter", Type = typeof(ScrollableTabPanel))]
    [TemplatePart(Name = "PART_DropDownMenu", Type = typeof(Menu))]
    public class ScrollableTabControl : TabControl
    {
        /// <summary>
        /// Identifies the <see cref="TabItemHeight"/>.
        /// </summary>
        public static readonly DependencyProperty TabItemHeightProperty;

        internal ScrollableTabPanel ScrollableTabPanel { get; set; }

        protected Menu DropDownMenu { get; set; }

        /// <summary>
        /// Called when <see cref="E:System.Windows.Controls.Primitives.Selector.SelectionChanged" /> is called.
        /// </summary>
        /// <param name="e">The data for the event.</param>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (ScrollableTabPanel != null)
            {
                ScrollableTabPanel.MakeVisible2(false);
            }
        }

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call System.Windows.Controls.Control.ApplyTemplate().
        /// </summary>
        /// <PreBubble>
        ///     If ApplyTemplate is used by a class in the System.Windows.Controls namespace,
        ///     the following behavior applies:
        ///     
        ///     See System.Windows.Controls.Control.OnApplyTemplate().
        /// </PreBubble>
        /// <PostBubble>
        ///     If ApplyTemplate is used by a class in the System.Windows.Controls namespace,
        ///     the following behavior applies:
        ///     
        ///     See System.Windows.Controls.Control.OnApplyTemplate().
        /// </PostBubble>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ScrollableTabPanel = this.GetTemplateChild("PART_ScrollContentPresenter") as ScrollableTabPanel;
            DropDownMenu = this.GetTemplateChild("PART_DropDownMenu") as Menu;
            if (ScrollableTabPanel != null)
            {
                ScrollableTabPanel.NavigationMenuVisibilityChanged -= ScrollableTabPanel_NavigationMenuVisibilityChanged;
                ScrollableTabPanel.NavigationMenuVisibilityChanged += ScrollableTabPanel_NavigationMenuVisibilityChanged;
            }
        }

        private void ScrollableTabPanel_NavigationMenuVisibilityChanged(object sender, ScrollableTabPanel.NavigationMenuVisibilityChangedRoutedEventArgs e)
        {
            if (DropDownMenu != null)
            {
                if (e.ShowNavigationMenu)
                {
                    DropDownMenu.Visibility = Visibility.Visible;
                }
                else
                {
                    DropDownMenu.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Height of the tab item
        /// </summary>
        public double TabItemHeight
        {
            get
            {
                return (double)this.GetValue(TabItemHeightProperty);
            }

            set
            {
                this.SetValue(TabItemHeightProperty, value);
            }
        }

        /// <summary>
        /// Height changed event
        /// </summary>
        /// <param name="d">Dependancy Object</param>
        /// <param name="args">Event Args</param>
        private static void OnTabItemHeightPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// Make the selected element visible.
        /// </summary>
        public void MakeVisible(bool force = false)
        {
            if (ScrollableTabPanel != null)
            {
                ScrollableTabPanel.MakeVisible2(force);
            }
        }

        /// <summary>
        /// Initializes the <see cref="ScrollableTabControl"/> class.
        /// </summary>
        static ScrollableTabControl()
        {
            TabItemHeightProperty = DependencyProperty.Register("TabItemHeight", typeof(double), typeof(ScrollableTabControl),
                    new FrameworkPropertyMetadata(35.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                        new PropertyChangedCallback(OnTabItemHeightPropertyChanged)));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ScrollableTabControl), new FrameworkPropertyMetadata(typeof(ScrollableTabControl)));
        }

    }
}
