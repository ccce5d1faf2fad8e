using System.Windows;

namespace Transmitter_Config
{
    /// <summary>
    /// Interaction logic for Serial_Port_Config.xaml: hosts the serial port settings form
    /// </summary>
    public partial class Serial_Port_Config : Window
    {
        public Serial_Port_Config()
        {
            // Builds the form from its XAML; no control exists before this.
            InitializeComponent();
        }
    }
}
