/*
 * A button that holds a completion flag and a target element for callers to set and read.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxteTia.Controls {
    class PushButton : Button {
        public bool ReturnAfterCompletion { get; set; }
        public FrameworkElement ReturnAddress { get; set; }
    }
}
