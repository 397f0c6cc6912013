/*
 * Makes a grid a drag source for patching: a left mouse press starts a move drag whose "Source"
 * payload is this control, and the destination reads its SourceID.
 */
using System.Windows;
using System.Windows.Input;

namespace Lanterex.Windows.Controls
{
    public class TieSourceGrid : TieGrid
    {

        /// <summary>
        /// Its default is "". TieDestinationGrid matches this value by exact string equality.
        /// </summary>
        public static readonly DependencyProperty SourceIDProperty =
            DependencyProperty.Register("SourceID", typeof(string), typeof(TieGrid),
            new UIPropertyMetadata(""));
        public string SourceID
        {
            get
            {
                return (string)GetValue(SourceIDProperty);
            }
            set
            {
                SetValue(SourceIDProperty, value);
            }
        }

        public TieSourceGrid()
        {
            IsDragAndDropEnabled = true;
            PreviewMouseLeftButtonDown += new MouseButtonEventHandler(TieSourceGrid_PreviewMouseLeftButtonDown);
        }

        /// <summary>
        /// The Preview event fires even when a child handles the press. DoDragDrop blocks until the
        /// drop completes or is cancelled.
        /// </summary>
        private void TieSourceGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (IsDragAndDropEnabled)
            {
                TieSourceGrid tieSourceGrid = (TieSourceGrid)sender;
                DataObject dataObject = new DataObject("Source", (TieSourceGrid)sender);
                System.Windows.DragDrop.DoDragDrop(((TieSourceGrid)sender), dataObject, DragDropEffects.Move);
              
            }
        }
    }
}
