/*
 * Holds the current skin for the whole process in one static slot and announces when it changes.
 */
using System;

namespace Lanterex.Windows.Controls.Sync
{
    public static class GlobalSkin
    {
        private static Skin _value;

        public static event Action SkinChanged;

        public static Skin Value
        {
            get => _value;
            set
            {
                // The event is raised only on a real change, so assigning the current skin again
                // notifies nobody.
                if (_value != value)
                {
                    _value = value;
                    SkinChanged?.Invoke();
                }
            }
        }
    }
}
