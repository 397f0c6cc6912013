/*
 * Event data pairing a detailed timing descriptor with a detailed timing preset. Both are fixed at
 * construction and exposed read-only. The class only carries the two references, and what is done
 * with them is up to the event's handlers.
 */
using System;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main
{
    public class SelectedPresetEventArgs : EventArgs
    {
        #region Local Variables

        private readonly IDetailedTimingDescriptor _currentDetailedTimingDescriptor;
        private readonly IDetailedTimingPreset _selectedDetailedTimingPreset;

        #endregion

        public SelectedPresetEventArgs(IDetailedTimingDescriptor currentDetailedTimingDescriptor, IDetailedTimingPreset selectedDetailedTimingPreset)
        {
            _currentDetailedTimingDescriptor = currentDetailedTimingDescriptor;
            _selectedDetailedTimingPreset = selectedDetailedTimingPreset;
        }

        public IDetailedTimingDescriptor CurrentDetailedTimingDescriptor
        {
            get { return _currentDetailedTimingDescriptor; }
        }

        public IDetailedTimingPreset SelectedDetailedTimingPreset
        {
            get { return _selectedDetailedTimingPreset; }
        }
    }
}
