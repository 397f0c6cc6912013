/*
 * Draws one styled text block in the adorner layer over another element, so a label can float
 * above it without changing its layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Lanterex.Windows.Controls
{
  public class AdornerLabel : Adorner
  {
    private readonly TextBlock _textBlock;

    public AdornerLabel(UIElement adornedElement, string label, Style labelStyle) : base(adornedElement)
    {
      _textBlock = new TextBlock
      {
        Style = labelStyle,
        Text = label
      };
      AddVisualChild(_textBlock);
    }

    protected override Size MeasureOverride(Size constraint)
    {
      // The adorner asks for exactly the space the text needs within the given constraint.
      _textBlock.Measure(constraint);
      return _textBlock.DesiredSize;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
      // Fills the whole final area, so the style's alignment decides where the text sits.
      _textBlock.Arrange(new Rect(finalSize));
      return finalSize;
    }

    /// <summary>
    /// There is only one child, so the index is not checked.
    /// </summary>
    protected override Visual GetVisualChild(int index)
    {
      return _textBlock;
    }

    protected override int VisualChildrenCount => 1;
  }
}
