/*
 * A WPF toolbar tied to one SPT88TC control. When it is built, and each time Set_Strings2User runs
 * again, it fills its buttons' labels and tooltips with phrases looked up through the control's
 * Functions. Each click handler forwards to one method of that control. The Advanced Options
 * button's text follows the state the control reports, so it changes each time the control
 * toggles. The calibration button instead opens a modal window over the toolbar's window.
 */
using System.Windows;
using System.Windows.Controls;

namespace SPT88TC
{
    /// <summary>
    /// Interaction logic for SPT88TC_Toolbar.xaml: the commands of the SPT-88TC control
    /// </summary>
    public partial class SPT88TC_Toolbar : ToolBar
    {
        /// <summary>
        /// The control behind every command and translation here; set once in the constructor and
        /// read by all handlers.
        /// </summary>
        private SPT88TC Transmitter;

        public SPT88TC_Toolbar(SPT88TC transmitter)
        {
            // Must come first, because it creates the XAML buttons that Set_Strings2User writes
            // to.
            InitializeComponent();
            Transmitter = transmitter;
            // Must follow the assignment of Transmitter, because the texts come from
            // Transmitter.Functions and Transmitter.AdvancedOptions.
            Set_Strings2User();
        }

        #region Translation

        /// <summary>
        /// Looks up each phrase in the current language each time it runs, so calling it again
        /// replaces the texts already shown.
        /// </summary>
        public void Set_Strings2User()
        {
            Set_Button(btn_Open, "OPEN_CONFIG", "TOOLTIP_OPEN");
            Set_Button(btn_Save, "SAVE_CONFIG", "TOOLTIP_SAVE");
            Set_Button(btn_SaveAs, "SAVE_CONFIG_AS", "TOOLTIP_SAVE_AS");
            Set_Button(btn_Read, "BTN_READ", "TOOLTIP_READ");
            Set_Button(btn_Write, "BTN_WRITE", "TOOLTIP_WRITE");
            Set_Button(btn_Load_Default, "BTN_LOAD_DEF", "TOOLTIP_LOAD_DEFAULT");
            Set_Button(btn_PDF, "BTN_PDF", "TOOLTIP_PDF");
            Set_Button(btn_Calib, "BTN_CALIB", "TOOLTIP_CALIB");
            Set_Advanced_Options_Button(Transmitter.AdvancedOptions);
        }

        /// <summary>
        /// The label names the mode a click switches to. With advanced options on, the button
        /// offers the basic options, and the other way round.
        /// </summary>
        private void Set_Advanced_Options_Button(bool advancedOptions)
        {
            if (advancedOptions)
                Set_Button(btn_Advanced_Options, "BTN_BASIC_OPTIONS", "TOOLTIP_BASIC_OPTIONS");
            else
                Set_Button(btn_Advanced_Options, "BTN_ADVANCED_OPTIONS", "TOOLTIP_AVANCADAS");
        }

        /// <summary>
        /// Both strings are translation keys, not the text shown. The tooltip goes through
        /// Functions.Add_ToolTip instead of being set on the button directly.
        /// </summary>
        private void Set_Button(Button button, string label, string tooltip)
        {
            button.Content = Transmitter.Functions.Get_Translation_Phrase(label);
            Transmitter.Functions.Add_ToolTip(button, Transmitter.Functions.Get_Translation_Phrase(tooltip));
        }

        #endregion

        #region Buttons

        private void btn_Open_Click(object sender, RoutedEventArgs e)
        {
            Transmitter.OpenConfiguration();
        }

        private void btn_Save_Click(object sender, RoutedEventArgs e)
        {
            Transmitter.Save_Configuration();
        }

        private void btn_SaveAs_Click(object sender, RoutedEventArgs e)
        {
            Transmitter.SaveAs_Configuration();
        }

        private void btn_Read_Click(object sender, RoutedEventArgs e)
        {
            Transmitter.Read_Configuration();
        }

        private void btn_Write_Click(object sender, RoutedEventArgs e)
        {
            Transmitter.Write_Configuration();
        }

        private void btn_Load_Default_Click(object sender, RoutedEventArgs e)
        {
            Transmitter.Load_Default_Settings();
        }

        private void btn_PDF_Click(object sender, RoutedEventArgs e)
        {
            Transmitter.createPDF();
        }

        private void btn_Calib_Click(object sender, RoutedEventArgs e)
        {
            Window calibration = new Window();
            calibration.Title = Transmitter.Functions.Get_Translation_Phrase("TRANS_CALIB");
            calibration.Content = new Calibration();
            calibration.SizeToContent = SizeToContent.WidthAndHeight;
            // The owner is the window holding this toolbar, so the dialog stays over it;
            // ShowDialog blocks until the calibration window is closed.
            calibration.Owner = Window.GetWindow(this);
            calibration.ShowDialog();
        }

        private void btn_Advanced_Options_Click(object sender, RoutedEventArgs e)
        {
            // The label is set from the state HideShowAdvancedOptions returns after it toggles, so
            // the toolbar keeps no copy of that state.
            Set_Advanced_Options_Button(Transmitter.HideShowAdvancedOptions());
        }

        #endregion
    }
}
