/*
 * The editor an EditableLabel lays over itself: a LiveTextBox the size of the label, bound two-way
 * to the label's Text and validating with the label's scheme, rules and maximum length.
 */
namespace Lanterex.Windows.Controls
{
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Media;

    internal class EditableLabelAdorner : Adorner
    {
        /// <summary>
        /// The TextBox is the adorner's only visual child. VisualChildrenCount and GetVisualChild
        /// expose it from here, which lets WPF render it and hit-test it.
        /// </summary>
        private readonly VisualCollection _visuals;

        public EditableLabelAdorner(EditableLabel adornedElement)
            : base(adornedElement)
        {
            TextBox = new LiveTextBox();
            // The PropertyChanged trigger writes each keystroke back to the label's Text at once,
            // not only when focus leaves the box.
            TextBox.SetBinding(System.Windows.Controls.TextBox.TextProperty,
                new Binding("Text") { Source = adornedElement, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            TextBox.SetBinding(System.Windows.Controls.TextBox.MaxLengthProperty, new Binding("MaxLength") { Source = adornedElement });
            TextBox.SetBinding(LiveTextBox.LiveValidationSchemeProperty, new Binding("ValidationScheme") { Source = adornedElement });
            TextBox.SetBinding(LiveTextBox.ValidationRulesProperty, new Binding("ValidationRules") { Source = adornedElement });
            _visuals = new VisualCollection(this) { TextBox };
        }

        public LiveTextBox TextBox { get; private set; }

        protected override int VisualChildrenCount
        {
            get { return _visuals.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return _visuals[index];
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // The box is measured so it has a desired size, but the adorner reports the label's
            // rendered size instead.
            TextBox.Measure(constraint);
            return AdornedElement.RenderSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // The box is stretched over the whole label, whatever size it measured, so it covers
            // the label exactly.
            TextBox.Arrange(new Rect(AdornedElement.RenderSize));
            return finalSize;
        }
    }
}
