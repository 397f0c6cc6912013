/*
 * Holds the index of the current tab as a plain settable integer, starting at 0, with no range
 * check or change notification.
 */
using RENRILIA.EDIDEditor.Main.Interfaces;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    internal class CurrentTabVM : ICurrentTabService
    {
        private int _currentIndex;

        public CurrentTabVM()
        {

        }

        public int IndexOfCurrentTab
        {
            get { return _currentIndex; }
            set { _currentIndex = value; }
        }
    }
}
