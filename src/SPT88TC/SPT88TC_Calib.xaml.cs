/*
 * A WPF control that takes the transmitter through current-output calibration in two steps, 4 mA
 * then 20 mA, and reads ADC calibration points. Every handler looks up a command with
 * Functions.Get_Command_Info, sends it with Send_Command_to_Device and treats a nonzero first
 * reply byte as success. Start sends CALIB_ENTER and enables adjust, save and close. A successful
 * save at 4 mA advances Calibrating_PWM to 20 mA, and a save at 20 mA ends adjustment. Close sends
 * CALIB_EXIT only while Calibration_Running is set. Messages go in at index 0, so the newest is
 * shown first.
 */
using System;
using System.Windows.Controls;
using System.Windows.Threading;
using System.ComponentModel;
using System.Windows;

namespace SPT88TC
{
    public partial class Calibration : System.Windows.Controls.UserControl
    {
        #region VARS

        /// <summary>
        /// Selects which output point the increment, decrement and save buttons act on.
        /// </summary>
        enum PWM_UNDER_CALIBRATION
        {
            PWM_4MA,
            PWM_20MA
        }

        /// <summary>
        /// Overwritten by every handler just before sending, so it only ever holds the command of
        /// the latest request.
        /// </summary>
        SPT88TC_Functions.Command_struct command = new SPT88TC_Functions.Command_struct();
        SPT88TC_Functions Functions = new SPT88TC_Functions();

        /// <summary>
        /// Starts at 4 mA, is reset to 4 mA by each successful start and moves to 20 mA after the
        /// first successful save.
        /// </summary>
        PWM_UNDER_CALIBRATION Calibrating_PWM;

        /// <summary>
        /// Used here only through ReportProgress, whose handler repaints the control after each
        /// adjustment; the handlers report only while it is not busy.
        /// </summary>
        BackgroundWorker background = new BackgroundWorker();

        /// <summary>
        /// Set by a successful CALIB_ENTER and cleared by a successful CALIB_EXIT; it gates whether
        /// Close talks to the device.
        /// </summary>
        bool Calibration_Running;

        #endregion

        #region INIT

        /// <summary>
        /// Adjust, save and close start disabled, so the first command sent to the device must come
        /// from Start. The step label and progress bar stay hidden and the message list sits at
        /// margin 105 until a start succeeds and moves it to 150 to make room for them.
        /// </summary>
        public Calibration()
        {
            InitializeComponent();

            Calibrating_PWM = PWM_UNDER_CALIBRATION.PWM_4MA;

            this.btn_PWM_Decrement.IsEnabled = false;
            this.btn_PWM_Increment.IsEnabled = false;
            this.btn_Save.IsEnabled = false;
            this.btn_close.IsEnabled = false;

            this.btn_restart.Content = Functions.Get_Translation_Phrase("START");
            this.btn_close.Content = Functions.Get_Translation_Phrase("CLOSE");
            this.btn_PWM_Increment.Content = Functions.Get_Translation_Phrase("INCREMENT");
            this.btn_PWM_Decrement.Content = Functions.Get_Translation_Phrase("DECREMENT");
            this.btn_Save.Content = Functions.Get_Translation_Phrase("SAVE");
            this.grpBox_Adjust.Header = Functions.Get_Translation_Phrase("ADJUST_CURRENT");
            this.grpBox_Commands.Header = Functions.Get_Translation_Phrase("COMMANDS");
            this.chk_continuos.Content = Functions.Get_Translation_Phrase("CONTINUOS");
            this.lst_Messages.Margin = new Thickness(0, 105, 0, 0);
            this.pgrBar_Steps.Visibility = Visibility.Hidden;
            this.pgrBar_Steps.Maximum = 100;
            this.pgrBar_Steps.Minimum = 0;
            this.lbl_state.Visibility = Visibility.Hidden;

            background.WorkerSupportsCancellation = true;
            background.WorkerReportsProgress = true;
            background.ProgressChanged += new ProgressChangedEventHandler(background_ProgressChanged);
        }

        /// <summary>
        /// Refresh runs an empty delegate at Render priority, so pending layout and drawing finish
        /// before control returns.
        /// </summary>
        private void background_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.Refresh();
        }
        
        /// <summary>
        /// Repeats single increments while the continuous box is ticked. Each pass pumps
        /// Background-priority dispatcher work, so a click that unticks the box is handled and the
        /// loop condition sees it. A communication error also unticks the box, which ends the loop.
        /// </summary>
        private void btn_PWM_Increment_Click(object sender, RoutedEventArgs e)
        {
            do
            {
                PWM_Increment();
                
                if (!background.IsBusy)
                {
                    background.ReportProgress(0);
                }
                // handles the pending input, so that the continuous box can be unticked
                Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
            }
            while (chk_continuos.IsChecked == true);
        }

        /// <summary>
        /// The command depends on the point under calibration. On success, reply bytes 3 and 4 form
        /// the new PWM value high byte first; for example, ret[3]=0x01 and ret[4]=0x2C give
        /// 256+44=300.
        /// </summary>
        private void PWM_Increment()
        {
            byte[] ret;
            int current;

            try
            {
                if (Calibrating_PWM == PWM_UNDER_CALIBRATION.PWM_4MA)
                {
                    command = Functions.Get_Command_Info(SPT88TC_Functions.Command_Names.INCREMENT_PWM4MA);
                }
                else
                {
                    command = Functions.Get_Command_Info(SPT88TC_Functions.Command_Names.INCREMENT_PWM20MA);
                }

                ret = Functions.Send_Command_to_Device(command);

                if (ret[0] != 0)
                {
                    current = ret[3] << 8;
                    current |= ret[4];

                    lst_Messages.Items.Insert(0, Functions.Get_Translation_Phrase("CURRENT_INCREMENTED") + " " + current.ToString());
                }
                else
                {
                    ListBoxItem item = new ListBoxItem();
                    item.Content = Functions.Get_Translation_Phrase("CURRENT_NOT_INCREMENTED");
                    item.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                    lst_Messages.Items.Insert(0, item);
                }
            }
            catch
            {
                // Any exception, including a reply too short to index, lands here, and unticking
                // the box stops a continuous increment run.
                chk_continuos.IsChecked = false;

                ListBoxItem item = new ListBoxItem();
                item.Content = Functions.Get_Translation_Phrase("COMUNICATION_ERROR");
                item.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                lst_Messages.Items.Insert(0, item);
            }
        }

        /// <summary>
        /// Decrement has no continuous mode; each click sends exactly one step.
        /// </summary>
        private void btn_PWM_Decrement_Click(object sender, RoutedEventArgs e)
        {
            PWM_Decrement();

            if (!background.IsBusy)
            {
                background.ReportProgress(0);
            }
        }
        
        /// <summary>
        /// Mirrors PWM_Increment with the decrement commands, using the same reply layout: success
        /// flag in byte 0 and the PWM value in bytes 3 and 4.
        /// </summary>
        private void PWM_Decrement()
        {
            byte[] ret;
            int current;

            try
            {
                if (Calibrating_PWM == PWM_UNDER_CALIBRATION.PWM_4MA)
                {
                    command = Functions.Get_Command_Info(SPT88TC_Functions.Command_Names.DECREMENT_PWM4MA);
                }
                else
                {
                    command = Functions.Get_Command_Info(SPT88TC_Functions.Command_Names.DECREMENT_PWM20MA);
                }

                ret = Functions.Send_Command_to_Device(command);

                if (ret[0] != 0)
                {
                    current = ret[3] << 8;
                    current |= ret[4];

                    lst_Messages.Items.Insert(0, Functions.Get_Translation_Phrase("CURRENT_DECREMENTED") + " " + current.ToString());
                }
                else
                {
                    ListBoxItem item = new ListBoxItem();
                    item.Content = Functions.Get_Translation_Phrase("CURRENT_NOT_DECREMENTED");
                    item.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                    lst_Messages.Items.Insert(0, item);
                }
            }
            catch
            {
                chk_continuos.IsChecked = false;

                ListBoxItem item = new ListBoxItem();
                item.Content = Functions.Get_Translation_Phrase("COMUNICATION_ERROR");
                item.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                lst_Messages.Items.Insert(0, item);
            }
        }

        /// <summary>
        /// Can be pressed again mid-calibration; a successful CALIB_ENTER always returns to the 4
        /// mA step with the progress bar at 0.
        /// </summary>
        private void btn_restart_Click(object sender, RoutedEventArgs e)
        {
            byte[] ret;

            command = Functions.Get_Command_Info(SPT88TC_Functions.Command_Names.CALIB_ENTER);

            ret = Functions.Send_Command_to_Device(command);

            if (ret[0] != 0)
            {
                lst_Messages.Items.Insert(0, Functions.Get_Translation_Phrase("CALIB_STARTED"));

                // Reset here so a restart after one saved point begins again at 4 mA.
                Calibrating_PWM = PWM_UNDER_CALIBRATION.PWM_4MA;

                this.btn_PWM_Decrement.IsEnabled = true;
                this.btn_PWM_Increment.IsEnabled = true;
                this.btn_Save.IsEnabled = true;
                this.btn_restart.Content = Functions.Get_Translation_Phrase("RESTART");
                Calibration_Running = true;
                this.btn_close.IsEnabled = true;
                this.lst_Messages.Margin = new Thickness(0, 150, 0, 0);
                this.lbl_state.Content = Functions.Get_Translation_Phrase("CALIB_STEP_1");
                this.lbl_state.Visibility = Visibility.Visible;
                this.pgrBar_Steps.Visibility = Visibility.Visible;
                this.pgrBar_Steps.Value = 0;
            }
            else
            {
                ListBoxItem item = new ListBoxItem();
                item.Content = Functions.Get_Translation_Phrase("CALIB_NOT_STARTED");
                item.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                lst_Messages.Items.Insert(0, item);
            }
        }

        /// <summary>
        /// Saves the point currently being adjusted. The first success moves to 20 mA with progress
        /// at 50. The second disables adjust and save and shows 100, while Close stays enabled so
        /// CALIB_EXIT can still be sent. On failure the step stays as it was, so Save can be
        /// pressed again.
        /// </summary>
        private void btn_Save_Click(object sender, RoutedEventArgs e)
        {
            byte[] ret;

            if (Calibrating_PWM == PWM_UNDER_CALIBRATION.PWM_4MA)
            {
                command = Functions.Get_Command_Info(SPT88TC_Functions.Command_Names.SAVE_CALIB_4MA);
            }
            else
            {
                command = Functions.Get_Command_Info(SPT88TC_Functions.Command_Names.SAVE_CALIB_20MA);
            }

            ret = Functions.Send_Command_to_Device(command);

            if (ret[0] != 0)
            {
                lst_Messages.Items.Insert(0, Functions.Get_Translation_Phrase("CALIB_SAVED"));

                if (Calibrating_PWM == PWM_UNDER_CALIBRATION.PWM_4MA)
                {
                    Calibrating_PWM = PWM_UNDER_CALIBRATION.PWM_20MA;
                    this.lbl_state.Content = Functions.Get_Translation_Phrase("CALIB_STEP_2");
                    this.pgrBar_Steps.Value = 50;
                }
                else
                {
                    this.btn_PWM_Decrement.IsEnabled = false;
                    this.btn_PWM_Increment.IsEnabled = false;
                    this.btn_Save.IsEnabled = false;
                    this.pgrBar_Steps.Value = 100;
                    this.lbl_state.Content = Functions.Get_Translation_Phrase("CALIB_ENDED");
                }
            }
            else
            {
                ListBoxItem item = new ListBoxItem();
                item.Content = Functions.Get_Translation_Phrase("CALIB_NOT_SAVED");
                item.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                lst_Messages.Items.Insert(0, item);
            }
        }

        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
            Button_Close_Click();
        }

        /// <summary>
        /// Does nothing unless a calibration was started. On success it disables adjust, save and
        /// close, but leaves Start enabled for a new run.
        /// </summary>
        private void Button_Close_Click()
        {
            byte[] ret;

            if (Calibration_Running == true)
            {
                command = Functions.Get_Command_Info(SPT88TC_Functions.Command_Names.CALIB_EXIT);

                ret = Functions.Send_Command_to_Device(command);

                if (ret[0] != 0)
                {
                    lst_Messages.Items.Insert(0, Functions.Get_Translation_Phrase("CALIB_ENDED"));
                    Calibration_Running = false;
                    this.btn_close.IsEnabled = false;
                    this.btn_Save.IsEnabled = this.btn_PWM_Decrement.IsEnabled = this.btn_PWM_Increment.IsEnabled = false;
                }
                else
                {
                    ListBoxItem item = new ListBoxItem();
                    item.Content = Functions.Get_Translation_Phrase("CALIB_NOT_ENDED");
                    item.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                    lst_Messages.Items.Insert(0, item);
                }
            }
        }

        /// <summary>
        /// Sends CONFIG_ENTER first and asks for ADC point 1 only if that succeeds. Reply bytes 3
        /// to 6 are passed unchanged to BitConverter.ToSingle, so they are read in the machine's
        /// byte order. The float is shown with four decimals in the current culture.
        /// </summary>
        private void btnCalibOffset_Click(object sender, RoutedEventArgs e)
        {
            byte[] ret;

            command = Functions.Get_Command_Info(SPT88TC_Functions.Command_Names.CONFIG_ENTER);

            ret = Functions.Send_Command_to_Device(command);

            if (ret[0] != 0)
            {
                command = Functions.Get_Command_Info(SPT88TC_Functions.Command_Names.CALIB_ADC_POINT_1);

                ret = Functions.Send_Command_to_Device(command);

                if (ret[0] != 0)
                {
                    float offset = BitConverter.ToSingle(new byte[] { ret[3], ret[4], ret[5], ret[6] }, 0);
                    txt_offset.Text = offset.ToString("F4", System.Globalization.CultureInfo.CurrentCulture);
                }
                else
                {
                    MessageBox.Show("Calibração mal sucedida.Tente novamente por favor.", "Erro Calibração", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            else
            {
                MessageBox.Show("Calibração mal sucedida.Tente novamente por favor.", "Erro Calibração", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Requests ADC point 2 without sending CONFIG_ENTER of its own, unlike the offset handler,
        /// and decodes bytes 3 to 6 the same way.
        /// </summary>
        private void btnCalibGain_Click(object sender, RoutedEventArgs e)
        {
            byte[] ret;

            command = Functions.Get_Command_Info(SPT88TC_Functions.Command_Names.CALIB_ADC_POINT_2);

            ret = Functions.Send_Command_to_Device(command);

            if (ret[0] != 0)
            {
                float gain = BitConverter.ToSingle(new byte[] { ret[3], ret[4], ret[5], ret[6] }, 0);
                txt_gain.Text = gain.ToString("F4", System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                MessageBox.Show("Calibração mal sucedida.Tente novamente por favor.", "Erro Calibração", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Same decoding as the gain handler, for ADC point 3; the result goes to txt_gain_2.
        /// </summary>
        private void btnPoint3_Click(object sender, RoutedEventArgs e)
        {
            byte[] ret;

            command = Functions.Get_Command_Info(SPT88TC_Functions.Command_Names.CALIB_ADC_POINT_3);

            ret = Functions.Send_Command_to_Device(command);

            if (ret[0] != 0)
            {
                float gain = BitConverter.ToSingle(new byte[] { ret[3], ret[4], ret[5], ret[6] }, 0);
                txt_gain_2.Text = gain.ToString("F4", System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                MessageBox.Show("Calibração mal sucedida.Tente novamente por favor.", "Erro Calibração", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Same decoding for ADC point 4; the result goes to txtPoint4.
        /// </summary>
        private void btnPoint4_Click(object sender, RoutedEventArgs e)
        {
            byte[] ret;

            command = Functions.Get_Command_Info(SPT88TC_Functions.Command_Names.CALIB_ADC_POINT_4);

            ret = Functions.Send_Command_to_Device(command);

            if (ret[0] != 0)
            {
                float gain = BitConverter.ToSingle(new byte[] { ret[3], ret[4], ret[5], ret[6] }, 0);
                txtPoint4.Text = gain.ToString("F4", System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                MessageBox.Show("Calibração mal sucedida.Tente novamente por favor.", "Erro Calibração", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        #endregion
    }
}
