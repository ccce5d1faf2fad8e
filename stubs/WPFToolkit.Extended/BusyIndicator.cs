// Stand-in for the BusyIndicator of the old Extended WPF Toolkit (WPFToolkit.Extended.dll, not served
// by any registry): while IsBusy, its content is dimmed and does not take input.
using System.Windows.Controls;

namespace Microsoft.Windows.Controls
{
    public class BusyIndicator : ContentControl
    {
        private bool Busy;

        public bool IsBusy
        {
            get { return Busy; }
            set
            {
                Busy = value;
                IsEnabled = !value;
                Opacity = value ? 0.5 : 1;
            }
        }
    }
}
