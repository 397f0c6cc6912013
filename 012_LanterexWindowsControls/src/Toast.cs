/*
 * Holds one notification's text and type, and removes itself from the collection that owns it six
 * seconds after it is created.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Lanterex.Windows.Controls
{
    public class Toast
    {
        public String PrimaryMessage { get; }
        public String SecondaryMessage { get; }
        public ToastType ToastType { get; }
        public Double Width { get; } = 400;

        private readonly System.Threading.Timer _timer;
        private readonly ObservableCollection<Toast> _owner;

        public Toast(ToastType toastType, String primaryMessage, String secondaryMessage, ObservableCollection<Toast> owner)
        {
            this.ToastType = toastType;
            PrimaryMessage = primaryMessage;
            SecondaryMessage = secondaryMessage;
            _owner = owner;
            // Due in 6000 ms with an infinite period, so the callback fires once; the field keeps
            // the timer referenced until then.
            _timer = new System.Threading.Timer(TimerCallback, null, 6000, Timeout.Infinite);
        }

        private void TimerCallback(Object state)
        {
            // The callback runs on a thread-pool thread, so the removal is marshalled to the
            // application dispatcher.
            Application.Current.Dispatcher.Invoke(() => _owner.Remove(this));
            _timer.Dispose();
        }
    }
}
