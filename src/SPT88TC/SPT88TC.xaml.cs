/*
 * Runs a WPF configuration panel for one temperature transmitter model. It keeps the sensor list,
 * spinners and checkboxes in step with the Transmitter_struct held in Transmitter_strt, which
 * moves between the device, XML files and a PDF report through SPT88TC_Functions. Reading goes
 * from the device or a file into Transmitter_strt, then through Load_Sensor_Fields into the
 * controls. Writing, saving and reporting rebuild the struct from the controls through
 * Compile_Trasmitter_Info and Load_Sensor_Config. The edit handlers raise the private
 * ConfigChanged event, which marks an open file as unsaved, and the host learns the shown file
 * name through FileNameChanged. Control ranges come from limit structs that Load_grid reloads
 * whenever the sensor type changes.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace SPT88TC
{
    /// <summary>
    /// Interaction logic for SPT88TC.xaml
    /// </summary>
    public partial class SPT88TC : UserControl
    {
        #region Public Constants_and_Variables


        /// <summary>
        /// True once the panel is tied to a file on disk, after a successful open or save. While it
        /// is true, SaveFunction writes to FilePath without asking, and SPT88TC_ConfigChanged marks
        /// the file as unsaved.
        /// </summary>
        private bool FileOpen= false;

        /// <summary>
        /// Full path of the tied file, reused by SaveFunction while FileOpen is true. FileName
        /// holds only the short name that is shown to the user.
        /// </summary>
        private string FilePath;
        /// <summary>
        /// Mirrors the state last chosen by HideShowAdvancedOptions: false while the extra output
        /// settings are hidden and the current range is fixed at 4 to 20.
        /// </summary>
        public bool AdvancedOptions = false;
        /// <summary>
        /// Helper used for device I/O, translated phrases, limit tables and XML load and save. Its
        /// selected language decides the phrases that the sensor-name comparisons in this class
        /// match against.
        /// </summary>
        public SPT88TC_Functions Functions = new SPT88TC_Functions();
       
        private string appPath;



        public delegate void FileOpened_Handler(string FileName);
        /// <summary>
        /// Raised with the text of txtFileName, or with an empty string when the panel is hidden.
        /// It is invoked without a null check, so the host must subscribe before the file name or
        /// the panel's visibility can change.
        /// </summary>
        public event FileOpened_Handler FileNameChanged;
        #endregion
        #region Configuration_variables
        /// <summary>
        /// Temperature range of the selected sensor type, reloaded by Load_grid. It bounds both
        /// temperature spinners and supplies the minimum shown in their tooltip.
        /// </summary>
        private SPT88TC_Functions.Temperature_limits_struct temp_limits = new SPT88TC_Functions.Temperature_limits_struct();

        /// <summary>
        /// These limit tables are filled by Load_grid from Functions and set the Minimum and
        /// Maximum of the matching spinners. Namur_limits also supplies the fixed values that are
        /// applied while chk_Namur is checked.
        /// </summary>
        private SPT88TC_Functions.NAMUR_Limits_struct Namur_limits = new SPT88TC_Functions.NAMUR_Limits_struct();
        private SPT88TC_Functions.Error_Limits_struct Error_limits = new SPT88TC_Functions.Error_Limits_struct();
        private SPT88TC_Functions.Current_Limits_struct Current_limits= new SPT88TC_Functions.Current_Limits_struct();
        private SPT88TC_Functions.Refresh_Time_Struct Time_Refresh_limits = new SPT88TC_Functions.Refresh_Time_Struct();
        private SPT88TC_Functions.Offset_Current_struct Offset_Current_Limits = new SPT88TC_Functions.Offset_Current_struct();


        /// <summary>
        /// Working copy of the configuration, shared by reading, writing, opening, saving and the
        /// PDF report. Current fields hold tenths of a milliampere, so 20 mA is stored as 200 and
        /// 3.9 mA as 39.
        /// </summary>
        SPT88TC_Functions.Transmitter_struct Transmitter_strt = new SPT88TC_Functions.Transmitter_struct();
        /// <summary>
        /// Becomes false only after an edit made while a file is open. allConfigsSaved and
        /// OpenConfiguration read it to decide whether there are unsaved edits.
        /// </summary>
        private bool FileSaved = true;
        
        string FileName = "";

        #endregion

        #region Reports_Variables

        /// <summary>
        /// These folders are appended to appPath. The constructor and createPDF build image paths
        /// as appPath + folder + model name + extension, for example the product picture at appPath
        /// + ProdutcsPath + model + ".png".
        /// </summary>
        string ReportLayoutPath = "/images/PDF/Layouts/";

        string ReportProdutcsPath = "/images/PDF/Products/";

        string ProdutcsPath = "/images/Products/";

        string LayoutName = "Layout_SPT88XX.jpg";

        #endregion

        #region Other
        private delegate void ConfigChangedHandler();
        /// <summary>
        /// Private event raised by the edit handlers. The constructor attaches
        /// SPT88TC_ConfigChanged to it, and no other code in this class subscribes.
        /// </summary>
        private event ConfigChangedHandler ConfigChanged;

        /// <summary>
        /// Model this panel configures. Validate_Model refuses device reads and writes unless the
        /// connected device reports this same model, and file opens pass it along so that files for
        /// other models can be rejected.
        /// </summary>
        Device_Models WorkingModel;

        #endregion
        #region Class_Stuction
        /// <summary>
        /// Stores the model and resolves the executable's folder for image paths. For any model
        /// other than NONE, it shows the product picture with a drop shadow. Any exception is
        /// swallowed, so the panel is still constructed even when the picture cannot be loaded.
        /// </summary>
        public SPT88TC(Device_Models workingModel)
        {

            WorkingModel = workingModel;

            appPath = System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
            

            InitializeComponent();
            // The handler is attached only after InitializeComponent. If ConfigChanged were raised
            // before this line it would have no handler and would throw NullReferenceException,
            // which the edit handlers' try blocks absorb.
            ConfigChanged += new ConfigChangedHandler(SPT88TC_ConfigChanged);
            try
            {
                if (WorkingModel != Device_Models.NONE)
                {


                    // The picture is optional. Without the file, the size and shadow below are
                    // still applied to an image with no source.
                    if (System.IO.File.Exists(appPath + ProdutcsPath + WorkingModel + ".png"))
                    {
                        imageProd.Source = Functions.LoadImageFromFile(appPath + ProdutcsPath + WorkingModel + ".png");

                    }


                    imageProd.Width = 96;
                    imageProd.Height = 84;

                    DropShadowEffect myDropShadowEffect = new DropShadowEffect();

                    // Set the color of the shadow to Black.
                    Color myShadowColor = Colors.Black;
                    myDropShadowEffect.Color = myShadowColor;

                    myDropShadowEffect.BlurRadius = 10.0;

                    // Set the shadow depth and the degree of transparency of the shadow. A value of 0 specifies
                    // a completely transparent shadow and a value of 1 specifies a completely
                    // opaque shadow.
                    myDropShadowEffect.ShadowDepth = 20.0;
                    myDropShadowEffect.Opacity = 0.6;

                    // Apply the drop-shadow effect to the product image.
                    imageProd.Effect = myDropShadowEffect;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Runs the first-time setup in a fixed order. It translates the labels, applies the basic
        /// or advanced layout, fills the sensor list, selects the first sensor so that its limits
        /// load, and then seeds the spinners with default values. Any exception stops the rest of
        /// the sequence silently.
        /// </summary>
        private void grpBox_configuration_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                
                // This call runs while the combo box is still empty, so its item refresh is
                // skipped and only the labels and the refresh-time value are set.
                Set_Strings2User();
                // Hide and show advanced options
                HideShowAdvancedOptions();
                // The list holds translated display names. Later code recognises the sensor kind
                // by comparing the selected item with Get_Translation_Phrase results.
                var dataSource = Functions.Get_Sensor_Probes();

                for (int i = 0; i < dataSource.Count(); i++)
                {
                    cmbBox_Sensor_Type.Items.Add(dataSource[i]);
                }
                // Nothing is selected yet, so this Load_grid call throws at the sensor lookup and
                // its catch skips the rest. Only Time_Refresh_limits is set at this point; the
                // other limits load when a sensor is selected below.
                Load_grid();

                this.txtBox_Trans_Descritpion.Text = "Renlelia";
                // Setting SelectedIndex raises SelectionChanged, which reruns Load_grid with a
                // real item. That puts the first sensor's range into temp_limits before the next
                // two lines copy it into the spinners.
                this.cmbBox_Sensor_Type.SelectedIndex = 0;
                this.UpDown_Temp_Min.Value = this.temp_limits.Minimum;
                this.UpDown_Temp_Max.Value = this.temp_limits.Maximum;
                this.UpDown_TimeRefresh.Value = Time_Refresh_limits.Default;
                this.UpDown_Curr_Max.Value = Current_limits.current_max;
                this.UpDown_Curr_Min.Value = Current_limits.current_min;
                this.UpDown_DownScale_Error.Value = Error_limits.error_Down_minimum;
                // Checking chk_Namur runs chk_Namur_Checked. That handler loads and locks the
                // NAMUR limit values and checks chk_Namur_Error to match.
                this.chk_Namur.IsChecked = true;
                txtFileName.Visibility = Visibility.Hidden;
                // The file name box stays hidden; its text only reaches the host through this
                // TextChanged handler and FileNameChanged.
                this.txtFileName.TextChanged += new TextChangedEventHandler(txtFileName_TextChanged);

            }
            catch
            {
            }
        }
        #endregion

        #region UserControl_Routines
        /// <summary>
        /// Reloads every limit table from Functions, with temperature limits taken for the selected
        /// sensor, and applies them as spinner ranges. It then pulls the temperature values back
        /// inside the new range and adapts the layout to thermocouple or other sensors. Any
        /// failure, such as having no selected item, is swallowed partway through.
        /// </summary>
        private void Load_grid()
        {
            try
            {
                Time_Refresh_limits = Functions.Get_Time_Refresh_Values();
                temp_limits = Functions.Get_Temperature_Limits(cmbBox_Sensor_Type.SelectedItem.ToString());
                Current_limits = Functions.Get_Current_Limits();
                Offset_Current_Limits = Functions.Get_Offset_Limits();
                Namur_limits = Functions.Get_Namur_Limits();
                Error_limits = Functions.Get_Error_Limits();
                // Both temperature spinners get the sensor's full range here. This replaces the
                // narrowing that the ValueChanged handlers apply, where Max.Minimum follows
                // Min.Value and Min.Maximum follows Max.Value.
                UpDown_Temp_Max.Minimum = UpDown_Temp_Min.Minimum = temp_limits.Minimum;
                UpDown_Temp_Max.Maximum = UpDown_Temp_Min.Maximum = temp_limits.Maximum;

                UpDown_TimeRefresh.Maximum = Convert.ToInt32(Time_Refresh_limits.Maximum);
                UpDown_TimeRefresh.Minimum = Convert.ToInt32(Time_Refresh_limits.Minimum);

                UpDown_Curr_Min.Minimum = this.UpDown_Curr_Max.Minimum = Current_limits.current_min;
                UpDown_Curr_Min.Maximum = this.UpDown_Curr_Max.Maximum = Current_limits.current_max;
                // The current offset is reset to 0 on every reload, so a sensor change discards
                // any offset that was entered before.
                UpDown_CurrOffset_PT100.Value = 0;
                UpDown_CurrOffset_PT100.Maximum = Offset_Current_Limits.offset_max;
                UpDown_CurrOffset_PT100.Minimum = Offset_Current_Limits.offset_min;
                UpDown_DownScale_Error.Maximum = UpDown_Down_Limit.Maximum = Error_limits.error_Down_maximum;
                UpDown_DownScale_Error.Minimum = UpDown_Down_Limit.Minimum = Error_limits.error_Down_minimum;


                UpDown_UP_Limit.Maximum = Error_limits.error_Up_maximum;
                UpDown_UP_Limit.Minimum = Error_limits.error_Up_minimum; 

                // Example: when the new sensor's maximum is 400 while the max spinner shows 1000,
                // the spinner is set to 400. The minimum is handled the same way against the lower
                // bound.
                if (this.UpDown_Temp_Min.Value < this.temp_limits.Minimum) {this.UpDown_Temp_Min.Value = this.temp_limits.Minimum;}
                if (this.UpDown_Temp_Max.Value > this.temp_limits.Maximum) {this.UpDown_Temp_Max.Value = this.temp_limits.Maximum; }
                this.UpDown_Temp_Max.IsEnabled = this.UpDown_Temp_Min.IsEnabled = true;

                // The match uses the current language's phrase for each of the eight thermocouple
                // types. Any other item, including the linear types checked in the tooltip code,
                // goes to the else branch.
                if (cmbBox_Sensor_Type.SelectedItem.ToString() == Functions.Get_Translation_Phrase("THERMOCOUPLE_J")
                    || cmbBox_Sensor_Type.SelectedItem.ToString() == Functions.Get_Translation_Phrase("THERMOCOUPLE_K")
                    || cmbBox_Sensor_Type.SelectedItem.ToString() == Functions.Get_Translation_Phrase("THERMOCOUPLE_R")
                    || cmbBox_Sensor_Type.SelectedItem.ToString() == Functions.Get_Translation_Phrase("THERMOCOUPLE_S")
                    || cmbBox_Sensor_Type.SelectedItem.ToString() == Functions.Get_Translation_Phrase("THERMOCOUPLE_T")
                    || cmbBox_Sensor_Type.SelectedItem.ToString() == Functions.Get_Translation_Phrase("THERMOCOUPLE_B")
                    || cmbBox_Sensor_Type.SelectedItem.ToString() == Functions.Get_Translation_Phrase("THERMOCOUPLE_N")
                    || cmbBox_Sensor_Type.SelectedItem.ToString() == Functions.Get_Translation_Phrase("THERMOCOUPLE_E"))
                {
                    // Thermocouples hide the downscale-error spinner together with its label and
                    // unit, and retitle the temperature labels and the measure button.
                    this.UpDown_DownScale_Error.Visibility = lbl_DownScale_error.Visibility = lbl_mA_6.Visibility =  Visibility.Hidden;
                    lbl_Temp_Max.Content = Functions.Get_Translation_Phrase("TEMP_MAX");
                    lbl_Temp_Min.Content = Functions.Get_Translation_Phrase("TEMP_MIN");
                    this.lbl_Temp_Unit_1.Content = this.lbl_Temp_Unit_2.Content = this.lbl_Temp_Unit_3.Content = Functions.Get_Translation_Phrase("UNIT_DEGREES");
                    this.btn_Get_Temp.Content = Functions.Get_Translation_Phrase("GET_TEMPERATURE");
                }
                else
                {
                    // For sensors that are not thermocouples, the whole grid_PT_Sensor_Universal
                    // section is hidden.
                    this.grid_PT_Sensor_Universal.Visibility = Visibility.Hidden;
                }
            }
            catch { }
        }


        /// <summary>
        /// Edits count as unsaved only while a file is open. Changing the text raises txtFileName's
        /// TextChanged event, which forwards "name*" to the host. The text is rebuilt from FileName
        /// each time, so repeated edits never add a second asterisk.
        /// </summary>
        private void SPT88TC_ConfigChanged()
        {
            if (FileOpen == true)
            {
                FileSaved = false;
                txtFileName.Text = FileName + "*";
            }
        }

        /// <summary>
        /// Returns false only when an open file has unsaved edits. With no file open it returns
        /// true even after edits, because those edits are never tracked.
        /// </summary>
        public bool allConfigsSaved()
        {
            if (FileOpen == true && FileSaved == false)
            {
                //Chek if there are configuration not saved
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the short name of the open file, or null when no file is open.
        /// </summary>
        public string GetFileName()
        {
            if (FileOpen == true)
            {
                return FileName;
            }
            return null;
        }

        private void txtBox_Trans_Descritpion_Univ_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ConfigChanged();
            }
            catch { }
        }

        /// <summary>
        /// Mirrors this box onto chk_Namur. Setting IsChecked to the value it already holds raises
        /// no Checked event, so the pair of handlers stops after one round trip.
        /// </summary>
        private void chk_Namur_Error_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.chk_Namur.IsChecked = true;
                ConfigChanged();
            }
            catch { }
        }

        /// <summary>
        /// Unchecking mirrors the same way. chk_Namur_Unchecked then unlocks and restores the limit
        /// spinners.
        /// </summary>
        private void chk_Namur_Error_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.chk_Namur.IsChecked = false;
                ConfigChanged();
            }
            catch { }
        }

      

        private void UpDown_CurrOffset_PT100_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                ConfigChanged();
            }
            catch { }
        }

        /// <summary>
        /// Shows a live reading only after confirming that the connected device is WorkingModel. On
        /// a mismatch, Validate_Model shows the message and the text box keeps its old value.
        /// </summary>
        private void btn_Get_Temp_PT_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.SetControlInactive();
                double temp;
                SPT88TC_Functions.Device_Info_struct Device_strt = Functions.Get_Device_Info();

                if (Validate_Model(Device_strt.Model_String) == Func_Return.DEVICE_FOUND)
                {
                    temp = Functions.Read_Temperature();
                    // Two reading values are shown as out-of-range text instead of a number: 65535
                    // as above maximum and -247 as below minimum. Any other value is printed as it
                    // is.
                    if (temp == 65535)
                    {
                        txt_Temp.Text = " > Máx";
                    }
                    else if (temp == -247)
                    {
                        txt_Temp.Text = " < Min";
                    }
                    else
                    {
                        txt_Temp.Text = temp.ToString();
                    }
                }
            }
            catch { }
            // This runs after the catch, so the wait cursor is cleared and the opacity restored
            // even when the read throws.
            this.SetControlActive();


        }


        /// <summary>
        /// Reads and shows the temperature without checking the connected model. It uses the same
        /// two out-of-range values as btn_Get_Temp_PT_Click.
        /// </summary>
        private void btn_GetTemp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                double temp;
                
                temp = Functions.Read_Temperature();
                if(temp == 65535)
                {
                    txt_Temp.Text = " > Máx";
                }
                else if (temp == -247)
                {
                    txt_Temp.Text = " < Min";
                }
                else
                {
                    txt_Temp.Text = temp.ToString();
                }

            }
            catch { }
        }

        /// <summary>
        /// Limits are reloaded before the change is marked, so the spinners already have the new
        /// sensor's ranges, and a zeroed offset, when the file is flagged as unsaved.
        /// </summary>
        private void cmbBox_Sensor_Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                Load_grid();
                ConfigChanged();
            }
            catch { }
        }

        private void UpDown_TimeRefresh_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                ConfigChanged();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Keeps the maximum from going below the minimum. For example, a minimum of 50 sets
        /// Max.Minimum to 50, so the max spinner can no longer drop below 50.
        /// </summary>
        private void UpDown_Temp_Min_PT100_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                this.UpDown_Temp_Max.Minimum = this.UpDown_Temp_Min.Value;
                ConfigChanged();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The mirror rule: the maximum value becomes the minimum spinner's ceiling. A maximum of
        /// 300 stops the minimum from rising above 300.
        /// </summary>
        private void UpDown_Temp_Max_PT100_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                this.UpDown_Temp_Min.Maximum = this.UpDown_Temp_Max.Value;
                ConfigChanged();
            }
            catch
            {
            }
        }

        private void cmbBOx_WiresNumber_PT100_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ConfigChanged();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same pairing for the output current. A minimum of 4 mA makes 4 the lowest value the max
        /// spinner accepts.
        /// </summary>
        private void UpDown_Curr_Min_PT100_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                this.UpDown_Curr_Max.Minimum = this.UpDown_Curr_Min.Value ;
                ConfigChanged();
            }
            catch
            {
            }
        }
        /// <summary>
        /// A maximum of 20 mA becomes the ceiling of the min spinner, so the two values cannot
        /// cross.
        /// </summary>
        private void UpDown_Curr_Max_PT100_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                this.UpDown_Curr_Min.Maximum = this.UpDown_Curr_Max.Value;
                ConfigChanged();
            }
            catch
            {
            }
        }

        /// <summary>
        /// NAMUR mode copies the four fixed values from Namur_limits into the limit spinners and
        /// locks them. It then checks chk_Namur_Error so that both NAMUR boxes agree.
        /// </summary>
        private void chk_Namur_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.UpDown_UP_Limit.Value = Namur_limits.Current_UP;
                this.UpDown_Down_Limit.Value = Namur_limits.Current_DOWN;
                this.UpDown_UPScale_Error.Value = Namur_limits.Error_UpScale;
                this.UpDown_DownScale_Error.Value = Namur_limits.Error_DownScale;

                this.UpDown_Down_Limit.IsEnabled = false;
                this.UpDown_UP_Limit.IsEnabled = false;
                this.UpDown_DownScale_Error.IsEnabled = false;
                this.UpDown_UPScale_Error.IsEnabled = false;

                this.chk_Namur_Error.IsChecked = true;
                ConfigChanged();
            }
            catch { }
        }

        /// <summary>
        /// Leaving NAMUR mode restores the ranges from Error_limits and then takes three values
        /// back from Transmitter_strt. The values are converted from tenths with decimal division,
        /// so an upper limit of 205 becomes 20.5 mA.
        /// </summary>
        private void chk_Namur_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The ranges are set before the values, so the restored values fall inside the
                // error limits instead of the NAMUR ones.
                this.UpDown_UPScale_Error.Maximum = this.UpDown_UP_Limit.Maximum = Error_limits.error_Up_maximum;
                this.UpDown_UPScale_Error.Minimum = this.UpDown_UP_Limit.Minimum = Error_limits.error_Up_minimum;
                this.UpDown_DownScale_Error.Maximum = this.UpDown_Down_Limit.Maximum = Error_limits.error_Down_maximum;
                this.UpDown_DownScale_Error.Minimum = this.UpDown_Down_Limit.Minimum = Error_limits.error_Down_minimum;

                this.UpDown_UP_Limit.Value = Convert.ToDecimal(Transmitter_strt.Curr_Out_Upper_Limit) / 10;
                this.UpDown_Down_Limit.Value = Convert.ToDecimal(Transmitter_strt.Curr_Out_Lower_Limit) / 10;
                this.UpDown_UPScale_Error.Value = Convert.ToDecimal(Transmitter_strt.Curr_Fault_Error) / 10;

                this.UpDown_Down_Limit.IsEnabled = true;
                this.UpDown_UP_Limit.IsEnabled = true;
                this.UpDown_DownScale_Error.IsEnabled = true;
                this.UpDown_UPScale_Error.IsEnabled = true;

                this.chk_Namur_Error.IsChecked = false;
                ConfigChanged();
            }
            catch { }
        }
        private void chkBox_Invert_Output_PT100_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                ConfigChanged();
            }
            catch
            {
            }
        }
        private void chkBox_Invert_Output_PT100_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                ConfigChanged();
            }
            catch { }
        }
        private void UpDown_Down_Limit_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                ConfigChanged();
            }
            catch { }
        }
        private void UpDown_UP_Limit_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                ConfigChanged();
            }
            catch { }
        }
        /// <summary>
        /// ConfigChanged runs first. A value of exactly 4 is then replaced by 20.1, and a value of
        /// exactly 20 by 3.9. Each replacement raises this handler again, which marks the change
        /// once more and stops because the value is now neither 4 nor 20.
        /// </summary>
        private void UpDown_DownScale_Error_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                ConfigChanged();
                if (UpDown_DownScale_Error.Value == 4) { UpDown_DownScale_Error.Value = 20.1m; }
                else if (UpDown_DownScale_Error.Value == 20) { UpDown_DownScale_Error.Value = 3.9m; }
            }
            catch { }
        } 
        private void UpDown_UPScale_Error_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                ConfigChanged();
            }
            catch { }
        }
        private void txt_Res_Comp_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ConfigChanged();
            }
            catch { }
        }
        /// <summary>
        /// Relays every change of the shown name, including the trailing asterisk, to the host.
        /// This handler has no try block, so a missing subscriber throws here.
        /// </summary>
        private void txtFileName_TextChanged(object sender, TextChangedEventArgs e)
        {
            FileNameChanged(txtFileName.Text);
        }
        #endregion

        #region Functions_Communication
        /// <summary>
        /// Asks the device for its model. NONE gives DEVICE_NOT_FOUND without reading. Any other
        /// model goes through Read_Configuration, whose non-NO_ERROR result is returned as it is,
        /// so a wrong model arrives as Validate_Model's code. Only a full read returns
        /// DEVICE_FOUND.
        /// </summary>
        public Func_Return Search_Connect()
        {
            try
            {
                // Get Model
                SPT88TC_Functions.Device_Info_struct Device_strt = Functions.Get_Device_Info();
                if (Device_strt.Model_String != Device_Models.NONE)
                {
                    Func_Return Read = Read_Configuration();
                    if (Read != Func_Return.NO_ERROR)
                        return Read;
                }
                else
                {
                    return Func_Return.DEVICE_NOT_FOUND;
                }
            }
            catch { return Func_Return.EXCEPTION; }

            return Func_Return.DEVICE_FOUND;
        }
        /// <summary>
        /// Reads the configuration of the temperature transmitter
        /// </summary>
        public Func_Return Read_Configuration()
        {
            // result starts as EXCEPTION. A configuration whose Transmitter_Type is 0 therefore
            // also returns EXCEPTION, and the controls are left untouched.
            Func_Return result = Func_Return.EXCEPTION;
            Mouse.OverrideCursor = Cursors.Wait;

            SetControlInactive();
            // Get Model
            SPT88TC_Functions.Device_Info_struct Device_strt = Functions.Get_Device_Info();
            Func_Return validModel = this.Validate_Model(Device_strt.Model_String);
            // On a mismatch, Validate_Model has already shown its message and cleared the wait
            // cursor that was set above.
            if (validModel != Func_Return.DEVICE_FOUND)
            {
                return validModel;
            }
            btn_Get_Temp.Focusable = true; Keyboard.Focus(btn_Get_Temp);

            try
            {
                // The device configuration is requested by model name and replaces the working
                // copy completely.
                Transmitter_strt = Functions.Get_Configurations_From_Device(WorkingModel.ToString());

                if (Transmitter_strt.Transmitter_Type != 0)
                {
                    this.UpDown_TimeRefresh.Value = Transmitter_strt.Refresh_Time;
                    this.txtBox_Trans_Descritpion.Text = Transmitter_strt.Descriptor;
                    int Index = 0;
                    // Finds the item whose text equals the translated name of the device's sensor
                    // type. Changing SelectedIndex raises SelectionChanged, which runs Load_grid
                    // for that sensor and marks the change.
                    foreach (var item in cmbBox_Sensor_Type.Items)
                    {
                        if (item.ToString() == Functions.Get_Translation_Phrase(Transmitter_strt.Sensor_Type.ToString()))
                        {
                            cmbBox_Sensor_Type.SelectedIndex = Index;
                            break;
                        }
                        Index++;
                    }
                    Load_Sensor_Fields();

                    // Rebuilds Transmitter_strt from the controls just filled, so the struct then
                    // holds exactly what the panel shows.
                    Compile_Trasmitter_Info(ref Transmitter_strt);
                    result = Func_Return.NO_ERROR;

                }

            }
            catch { result = Func_Return.EXCEPTION; }
            SetControlActive();
            return result;
        }

        /// <summary>
        /// Copies Transmitter_strt into the controls. The sensor is selected first and Load_grid
        /// runs before any value is assigned, so the values land in ranges for that sensor. The
        /// loop has no break, so when two items match, the last one is selected. A failure shows
        /// the exception message.
        /// </summary>
        private void Load_Sensor_Fields()
        {
           try
            {
                foreach (var item in cmbBox_Sensor_Type.Items)
                {
                    if (item.ToString() == Functions.Get_Translation_Phrase(Transmitter_strt.Sensor_Type.ToString()))
                    {
                        cmbBox_Sensor_Type.SelectedItem =   item;

                    }
                }
                // Load_grid zeroes the offset spinner, so the offset is assigned further down,
                // after this call.
                Load_grid();
                this.txtBox_Trans_Descritpion.Text = Transmitter_strt.Descriptor;
                this.UpDown_TimeRefresh.Value = Transmitter_strt.Refresh_Time;
                this.UpDown_Temp_Max.Value = Transmitter_strt.Temp_Max;
                this.UpDown_Temp_Min.Value = Transmitter_strt.Temp_Min;
                this.UpDown_Curr_Max.Value = ((Transmitter_strt.Curr_Max) / 10);
                this.UpDown_Curr_Min.Value = ((Transmitter_strt.Curr_Min) / 10);
                this.chkBox_Invert_Output_PT100.IsChecked = Transmitter_strt.InvertOutput;
                // Only chk_Namur_Error is set here. Its Checked or Unchecked handler carries the
                // state over to chk_Namur and the limit spinners.
                if (Transmitter_strt.NAMUR_Activate == false)
                {
                    this.chk_Namur_Error.IsChecked = false;
                }
                else
                {
                    this.chk_Namur_Error.IsChecked = true;
                }

                // The offset is signed and held in tenths. For example, -5 becomes -0.5 mA through
                // the double multiplication and then the decimal conversion.
                double min_Current_Offset;
                min_Current_Offset = Transmitter_strt.Current_Offset; 
                min_Current_Offset = min_Current_Offset * 0.1;
                this.UpDown_CurrOffset_PT100.Value = Convert.ToDecimal(min_Current_Offset);
                // Decimal division keeps the fraction. For example, 38 becomes 3.8 mA and 205
                // becomes 20.5 mA.
                this.UpDown_Down_Limit.Value = ((Convert.ToDecimal(Transmitter_strt.Curr_Out_Lower_Limit))/10);
                this.UpDown_UP_Limit.Value = ((Convert.ToDecimal(Transmitter_strt.Curr_Out_Upper_Limit))/10);
                this.UpDown_UPScale_Error.Value =  ((Convert.ToDecimal(Transmitter_strt.Curr_Fault_Error))/10);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Loading sensor fields", MessageBoxButton.OK, MessageBoxImage.Warning);
            
            }

        }


        /// <summary>
        /// Fills the transmitter structure with the descriptor, refresh time and sensor type, then with the sensor configuration
        /// </summary>
        private void Compile_Trasmitter_Info(ref SPT88TC_Functions.Transmitter_struct Transmitter)
        {

            // Only thermocouple names are matched. For any other selection, Sensor_Family and
            // Sensor_Type keep whatever the struct already held before the call.
            try
            {
                // Common Info
                Transmitter.Descriptor = this.txtBox_Trans_Descritpion.Text;
                // The cast takes the refresh-time spinner value as an unsigned 16-bit number.
                Transmitter.Refresh_Time =(UInt16)UpDown_TimeRefresh.Value;
                if (cmbBox_Sensor_Type.SelectedItem.ToString() == Functions.Get_Translation_Phrase("THERMOCOUPLE_J"))
                {
                    Transmitter.Sensor_Family = Sensor_Family.THERMOCOUPLE;
                    Transmitter.Sensor_Type = Sensor_Types.THERMOCOUPLE_J;
                }
                else if (cmbBox_Sensor_Type.SelectedItem.ToString() == Functions.Get_Translation_Phrase("THERMOCOUPLE_K"))
                {
                    Transmitter.Sensor_Family = Sensor_Family.THERMOCOUPLE;
                    Transmitter.Sensor_Type = Sensor_Types.THERMOCOUPLE_K;
                }
                else if (cmbBox_Sensor_Type.SelectedItem.ToString() == Functions.Get_Translation_Phrase("THERMOCOUPLE_R"))
                {
                    Transmitter.Sensor_Family = Sensor_Family.THERMOCOUPLE;
                    Transmitter.Sensor_Type = Sensor_Types.THERMOCOUPLE_R;
                }
                else if (cmbBox_Sensor_Type.SelectedItem.ToString() == Functions.Get_Translation_Phrase("THERMOCOUPLE_S"))
                {
                    Transmitter.Sensor_Family = Sensor_Family.THERMOCOUPLE;
                    Transmitter.Sensor_Type = Sensor_Types.THERMOCOUPLE_S;
                }
                else if (cmbBox_Sensor_Type.SelectedItem.ToString() == Functions.Get_Translation_Phrase("THERMOCOUPLE_T"))
                {
                    Transmitter.Sensor_Family = Sensor_Family.THERMOCOUPLE;
                    Transmitter.Sensor_Type = Sensor_Types.THERMOCOUPLE_T;
                }
                else if (cmbBox_Sensor_Type.SelectedItem.ToString() == Functions.Get_Translation_Phrase("THERMOCOUPLE_B"))
                {
                    Transmitter.Sensor_Family = Sensor_Family.THERMOCOUPLE;
                    Transmitter.Sensor_Type = Sensor_Types.THERMOCOUPLE_B;
                }
                else if (cmbBox_Sensor_Type.SelectedItem.ToString() == Functions.Get_Translation_Phrase("THERMOCOUPLE_N"))
                {
                    Transmitter.Sensor_Family = Sensor_Family.THERMOCOUPLE;
                    Transmitter.Sensor_Type = Sensor_Types.THERMOCOUPLE_N;
                }
                else if (cmbBox_Sensor_Type.SelectedItem.ToString() == Functions.Get_Translation_Phrase("THERMOCOUPLE_E"))
                {
                    Transmitter.Sensor_Family = Sensor_Family.THERMOCOUPLE;
                    Transmitter.Sensor_Type = Sensor_Types.THERMOCOUPLE_E;
                }



                // The numeric settings are filled last, from the same controls, by
                // Load_Sensor_Config.
                this.Load_Sensor_Config(ref Transmitter);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Compiling Transmitter info", MessageBoxButton.OK, MessageBoxImage.Warning);

            }
        }

        /// <summary>
        /// Sets the sensor configuration (temperature limits, currents, offset current, current limits, inverted output and NAMUR)
        /// </summary>
        private void Load_Sensor_Config(ref SPT88TC_Functions.Transmitter_struct Transmitter)
        {
            // Converts the spinners into the struct's integer fields. Currents are stored in
            // tenths, with Convert.ToInt32 rounding to the nearest value and ties going to the
            // even one. Convert.ToByte throws above 255, which is 25.6 mA. The signed offset
            // accepts -128 to 127, which is -12.8 to 12.7 mA. The catch shows the exception and
            // keeps the fields assigned before the failure.
            try
            {
                //Temperature
                Transmitter.Temp_Max = Convert.ToInt16(UpDown_Temp_Max.Value);
                Transmitter.Temp_Min = Convert.ToInt16(UpDown_Temp_Min.Value);
                int temp;
                //Current

                temp = Convert.ToInt32(UpDown_Curr_Min.Value * 10);

                Transmitter.Curr_Min = Convert.ToByte(temp);
                temp = Convert.ToInt32(UpDown_Curr_Max.Value * 10);
                Transmitter.Curr_Max = Convert.ToByte(temp);
                temp = Convert.ToInt32(UpDown_CurrOffset_PT100.Value * 10);
                Transmitter.Current_Offset = Convert.ToSByte(temp);
                temp = Convert.ToInt32(UpDown_Down_Limit.Value * 10);
                Transmitter.Curr_Out_Lower_Limit = Convert.ToByte(temp);
                temp = Convert.ToInt32(UpDown_UP_Limit.Value * 10);
                Transmitter.Curr_Out_Upper_Limit = Convert.ToByte(temp);
                temp = Convert.ToInt32(UpDown_UPScale_Error.Value * 10);
                Transmitter.Curr_Fault_Error = Convert.ToByte(temp);
                //Invert output
                if (chkBox_Invert_Output_PT100.IsChecked == true) { Transmitter.Calibration_byte = (Byte)(Transmitter.Calibration_byte | SPT88TC_Functions.INVERT_OUTPUT_MASK); Transmitter.InvertOutput = true; }
                else { Transmitter.Calibration_byte = (Byte)(Transmitter.Calibration_byte & SPT88TC_Functions.NO_INVERT_OUTPUT_MASK); Transmitter.InvertOutput = false; }
                //Activate NAMUR
                if (chk_Namur.IsChecked == true) { Transmitter.Calibration_byte = (Byte)(Transmitter.Calibration_byte | SPT88TC_Functions.NAMUR_STANDARD_MASK); Transmitter.NAMUR_Activate = true; }
                else { Transmitter.Calibration_byte = (Byte)(Transmitter.Calibration_byte & SPT88TC_Functions.NO_NAMUR_STANDARD_MASK); Transmitter.NAMUR_Activate = false; }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), "Loading Sensor config", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Write the configuration to the transmitter
        /// </summary>
        public Func_Return Write_Configuration()
        {
            // Disable controls
            SetControlInactive();
            // result ends up as Validate_Model's code on a mismatch, or as the send result
            // otherwise.
            Func_Return result;

            // Get Model
            SPT88TC_Functions.Device_Info_struct Device_strt = Functions.Get_Device_Info();
            Func_Return validModel = this.Validate_Model(Device_strt.Model_String);
            if (validModel != Func_Return.DEVICE_FOUND)
            {
                result = validModel;
            }
            else
            {
                //Get transmitter config

                Transmitter_strt = Functions.Get_Configurations_From_Device(WorkingModel.ToString());
                btn_Get_Temp.Focusable = true; Keyboard.Focus(btn_Get_Temp);

                // The struct was just refreshed from the device. Fields that no control maps to,
                // such as the firmware and hardware versions, therefore keep the device's values,
                // and Calibration_byte starts from the device's byte before its two flag bits are
                // set or cleared.
                Compile_Trasmitter_Info(ref Transmitter_strt);

                // Send config.
                result = Functions.Send_Configuration_to_Device(Transmitter_strt);

                // Any send result other than NO_ERROR shows a generic message and is still
                // returned to the caller.
                if (result != Func_Return.NO_ERROR) { MessageBox.Show("Error sending configuration...", "", MessageBoxButton.OK, MessageBoxImage.Information); }
            }
            // Enable controls
            SetControlActive();
            return result;
        }

        /// <summary>
        /// Shows the wait cursor and calls Refresh on the control before long device calls. Grid
        /// opacity is left unchanged here.
        /// </summary>
        private void SetControlInactive()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            this.Refresh();
        }
        /// <summary>
        /// Clears the cursor override and restores grid_control to full opacity. Read and write
        /// call this on their normal paths.
        /// </summary>
        private void SetControlActive()
        {
            Mouse.OverrideCursor = null;
            grid_control.Opacity = 1;
            this.Refresh();
        }

        /// <summary>
        /// Loads the default settings.
        /// </summary>
        public Func_Return Load_Default_Settings()
        {
            // Delegates entirely to Functions and returns its result; no control is reloaded here.
            return Functions.Load_default_settings();
        }
        /// <summary>
        /// Saves the configuration to the file.
        /// </summary>
        public Func_Return Save_Configuration()
        {
            // Saves to the tied file when one is open, and otherwise asks for a path first.
            return SaveFunction();
        }


        /// <summary>
        /// Saves the configuration to a new File.
        /// </summary>
        public Func_Return SaveAs_Configuration()
        {
            // Clearing FileOpen forces SaveFunction to show the dialog. The old flag is put back
            // whenever the save does not succeed, including cancel and exception. On success,
            // SaveFunction sets FileOpen to true itself.
            bool WasOpen = FileOpen;
            FileOpen = false;
            Func_Return Return = SaveFunction();
            if (Return != Func_Return.FILE_SAVED)
                FileOpen = WasOpen;
            return Return;
        }

        /// <summary>
        /// Saves the configuration to the file.
        /// </summary>
        private Func_Return SaveFunction()
        {
            // With no file tied, the user picks a path. A cancelled dialog returns FILE_NOT_SAVED
            // and changes no state. The struct is then rebuilt from the controls and written. Only
            // on success are FileSaved, FileOpen and the shown name updated.
            try
            {
                SaveFileDialog SaveDialog = new SaveFileDialog();
                SaveDialog.CheckPathExists = true;
                SaveDialog.DefaultExt = ".xml";
                SaveDialog.Filter = "XML files|*.xml";
                if (FileOpen == false)
                {
                    if (SaveDialog.ShowDialog() == false)
                    {
                        return Func_Return.FILE_NOT_SAVED;
                    }
                    FilePath = SaveDialog.FileName;
                    FileName = SaveDialog.SafeFileName;
                }

                // Generate the Transmitter_strt before saving  it.
                Compile_Trasmitter_Info(ref Transmitter_strt);

                // Only an EXCEPTION result from Functions counts as a failure; any other result is
                // treated as a successful save.
                if (Functions.Save_Configuration(Transmitter_strt, FilePath,WorkingModel) == Func_Return.EXCEPTION)
                {
                    return Func_Return.FILE_NOT_SAVED;
                }
                FileSaved = true;
                FileOpen = true;

                //Update Box name
                txtFileName.Text = FileName;
                return Func_Return.FILE_SAVED;

            }
            catch { return Func_Return.EXCEPTION; }
        }


        /// <summary>
        /// Opens a configuration file.
        /// </summary>
        public Func_Return OpenConfiguration()
        {
            try
            {

                Func_Return Return;



                // Asks about unsaved edits, lets the user pick an XML file, and loads it into
                // Transmitter_strt. It then ties the panel to that file and fills the controls.
                // Cancel at either prompt returns FILE_NOT_OPEN.
                OpenFileDialog OpenDialog = new OpenFileDialog();
                OpenDialog.CheckPathExists = true;
                OpenDialog.DefaultExt = ".xml";
                OpenDialog.Filter = "XML files|*.xml";

                // Choosing Yes saves first and aborts the open if that save fails. Choosing No
                // continues and discards the edits. Choosing Cancel aborts.
                if (FileOpen == true && FileSaved == false)
                {
                    MessageBoxResult messageBoxResult = MessageBox.Show(Functions.Get_Translation_Phrase("UNSAVED_QUESTION") + " " + FileName + " ?", "DalneLor Configurator", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                    if (messageBoxResult == MessageBoxResult.Yes)
                    {
                        if (Save_Configuration() != Func_Return.FILE_SAVED)
                            return Func_Return.FILE_NOT_OPEN;
                    }
                    else if (messageBoxResult == MessageBoxResult.Cancel)
                    {
                        return Func_Return.FILE_NOT_OPEN;
                    }
                }


                if (OpenDialog.ShowDialog() == false)
                {
                    return Func_Return.FILE_NOT_OPEN;
                }
                FilePath = OpenDialog.FileName;
                // The helper fills Transmitter_strt through ref and checks the file against
                // WorkingModel. The two results handled below show a message. Any other result
                // carries on and is returned at the end.
                Return = Functions.Open_Configuration(ref Transmitter_strt, FilePath, this.WorkingModel);
                if (Return == Func_Return.MODEL_NOT_SUPPORTED)
                {
                    MessageBox.Show(Functions.Get_Translation_Phrase("INVALID_CONFIG"), "", MessageBoxButton.OK, MessageBoxImage.Information);
                    return Return;
                }
                if (Return == Func_Return.EXCEPTION)
                {
                    MessageBox.Show(Functions.Get_Translation_Phrase("CORRUPT_FILE"), "", MessageBoxButton.OK, MessageBoxImage.Information);
                    return Return;
                }
                // FileOpen is set before Load_Sensor_Fields, so the edit events raised while the
                // controls are being filled add an asterisk and clear FileSaved. The two lines
                // after the load then restore the clean name and FileSaved.
                this.FileOpen = true;
                this.FileName = OpenDialog.SafeFileName;


                Load_Sensor_Fields();

                this.txtFileName.Text = FileName;
                this.FileSaved = true;

                return Return;
            }
            catch { return Func_Return.EXCEPTION; }
        }

        /// <summary>
        /// Opens a given path without asking about unsaved edits and without a dialog. The caller
        /// supplies the short name to display. It otherwise follows the same load order and state
        /// reset as the dialog version.
        /// </summary>
        public Func_Return OpenConfiguration(string filePath, string fileName)
        {
            try
            {

                Func_Return Return;
                FilePath = filePath;
                Return = Functions.Open_Configuration(ref Transmitter_strt, FilePath, this.WorkingModel);
                if (Return == Func_Return.MODEL_NOT_SUPPORTED)
                {
                    MessageBox.Show(Functions.Get_Translation_Phrase("INVALID_CONFIG"), "", MessageBoxButton.OK, MessageBoxImage.Information);
                    return Return;
                }
                if (Return == Func_Return.EXCEPTION)
                {
                    MessageBox.Show(Functions.Get_Translation_Phrase("CORRUPT_FILE"), "", MessageBoxButton.OK, MessageBoxImage.Information);
                    return Return;
                }
                this.FileOpen = true;
                this.FileName = fileName;

                Load_Sensor_Fields();

                this.txtFileName.Text = FileName;
                this.FileSaved = true;

                return Return;
            }
            catch { return Func_Return.EXCEPTION; }
        }



        /// <summary>
        /// Sets the language phrases.
        /// </summary>
        public void Set_Language(string Language)
        {
            // Only changes the helper's language. The on-screen texts and sensor names change when
            // Set_Strings2User runs.
            Functions.Set_Language_Selected(Language);
        }

        /// <summary>
        /// Reads the live device first and builds the report only when that read returns NO_ERROR.
        /// The report therefore shows the device's configuration, not an opened file. Image loads
        /// here have no catch, so a missing picture throws to the caller.
        /// </summary>
        public void createPDF()
        {
            if (Read_Configuration() == Func_Return.NO_ERROR)
            {
                System.Drawing.Image diagramImage = null;
                ReportPDF.ReportPDF rpt = new ReportPDF.ReportPDF();
                ReportPDF.ReportPDF.Transmitter_Report_Struct transmitter_strct = new ReportPDF.ReportPDF.Transmitter_Report_Struct();

                transmitter_strct.Model = WorkingModel.ToString();
                transmitter_strct.Descriptor = this.Transmitter_strt.Descriptor;
                transmitter_strct.outputUnits = "mA";
                // The date is joined as day-month-year without zero padding, so single-digit days
                // and months show as one digit.
                transmitter_strct.ConfigurationDate = DateTime.Today.Day.ToString() + "-" + DateTime.Today.Month.ToString() + "-" + DateTime.Today.Year.ToString();
                

                Double min_service;

                // Tenths are turned into mA text through a double. For example, Curr_Fault_Error
                // 215 becomes "21.5", Curr_Max 200 becomes "20", and an offset of -5 becomes
                // "-0.5".
                min_service = Transmitter_strt.Curr_Fault_Error;
                min_service = min_service / 10;
                transmitter_strct.CurrErrorUp = min_service.ToString();

                min_service = Transmitter_strt.Curr_Out_Lower_Limit;
                min_service = min_service / 10;
                transmitter_strct.CurrLimitDown = min_service.ToString();

                min_service = Transmitter_strt.Curr_Out_Upper_Limit; 
                min_service = min_service / 10;
                transmitter_strct.CurrLimitUp = min_service.ToString();

                min_service = Transmitter_strt.Curr_Max; 
                min_service = min_service / 10;
                transmitter_strct.CurrMax = min_service.ToString();


                min_service = Transmitter_strt.Curr_Min;
                min_service = min_service / 10;
                transmitter_strct.CurrMin = min_service.ToString();
                
                min_service = Transmitter_strt.Current_Offset;
                min_service = min_service / 10;
                transmitter_strct.CurrOffset = min_service.ToString();

                transmitter_strct.NamurActive = Transmitter_strt.NAMUR_Activate;

                transmitter_strct.FW_Version = Transmitter_strt.Firmware_Version.Major.ToString() + "." + Transmitter_strt.Firmware_Version.Midle.ToString() + "." + Transmitter_strt.Firmware_Version.Minor.ToString();

                transmitter_strct.HW_Version = Transmitter_strt.Hardware_Version.Major.ToString() + "." + Transmitter_strt.Hardware_Version.Midle.ToString() + "." + Transmitter_strt.Hardware_Version.Minor.ToString();

                transmitter_strct.TempMax = Transmitter_strt.Temp_Max.ToString();
                transmitter_strct.TempMin = Transmitter_strt.Temp_Min.ToString();

                transmitter_strct.InvertOutput = Transmitter_strt.InvertOutput;

                transmitter_strct.TimeRefresh = Transmitter_strt.Refresh_Time.ToString();

                transmitter_strct.SensorType = Functions.Get_Translation_Phrase(Transmitter_strt.Sensor_Type.ToString());


                // Only thermocouples set the input unit, swap underscores in the model name for
                // hyphens and load the wiring diagram. For other families, diagramImage stays null
                // and inputUnits is not set.
                if (Transmitter_strt.Sensor_Family == Sensor_Family.THERMOCOUPLE)
                {
                        transmitter_strct.inputUnits = "ºC";
                        transmitter_strct.ResistanceOffset = null;
                        transmitter_strct.NumberWires = null;

                        transmitter_strct.Model = transmitter_strct.Model.Replace('_', '-');
                        diagramImage = System.Drawing.Image.FromFile(appPath + ReportProdutcsPath + WorkingModel + "_Therm.png");
                }
              
                // Present the Layout
                Microsoft.Win32.SaveFileDialog ReporSaveDialog = new Microsoft.Win32.SaveFileDialog();
                ReporSaveDialog.CheckPathExists = true;
                ReporSaveDialog.DefaultExt = ".pdf";
                ReporSaveDialog.Filter = "PDF files|*.pdf";

                // Cancelling the PDF dialog skips the layout and product pictures entirely. The
                // diagram loaded above is still disposed below.
                if (ReporSaveDialog.ShowDialog() == true)
                {
                    transmitter_strct.FilePath2Save = ReporSaveDialog.FileName;
                    // The translated report title is added to the model name only once a target
                    // file has been chosen.
                    transmitter_strct.Model = transmitter_strct.Model + " " + Functions.Get_Translation_Phrase("REPORT_TITLE");
                    System.Drawing.Image LayoutImage = System.Drawing.Image.FromFile(appPath + ReportLayoutPath + LayoutName);

                    System.Drawing.Image productImage = System.Drawing.Image.FromFile(appPath + ReportProdutcsPath + WorkingModel + ".png");
                    String result = rpt.TransmitterHeadReport(transmitter_strct, LayoutImage,
                       productImage, diagramImage, Functions.Get_Language_Selected());

                    LayoutImage.Dispose();
                    productImage.Dispose();
                    // A non-null string from the report builder is treated as an error text and
                    // shown as a warning.
                    if (result != null)
                    {
                        MessageBox.Show(result, "", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
                if (diagramImage != null)
                    diagramImage.Dispose();

            }
        }
  #endregion

      #region Validations

        /// <summary>
        /// When the panel becomes visible, the serial settings are copied and the current file name
        /// is reported to the host. When it is hidden, an empty name is reported.
        /// </summary>
        private void Grid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (this.Visibility == Visibility.Visible)
                {
                    Functions.Copy_Serial_Settings();
                }
                if (this.Visibility == Visibility.Visible) { FileNameChanged(this.txtFileName.Text); }
                else { FileNameChanged(""); }
            }
            catch { }
        }


        
        /// <summary>
        /// Tooltips are rebuilt on every mouse entry, so they always use the current language and
        /// the current limits.
        /// </summary>
        private void txtBox_Trans_Descritpion_Univ_MouseEnter(object sender, MouseEventArgs e)
        {
            Functions.Add_ToolTip(txtBox_Trans_Descritpion, Functions.Get_Translation_Phrase("TOOLTIP_DESC"));
        }


        private void cmbBox_Sensor_Type_MouseEnter(object sender, MouseEventArgs e)
        {
            Functions.Add_ToolTip(cmbBox_Sensor_Type, Functions.Get_Translation_Phrase("TOOLTIP_SENSOR"));
        }
        private void UpDown_Temp_Min_PT100_MouseEnter(object sender, MouseEventArgs e)
        {
            Tooltip_Temperature_MAx_Min();
        }
        private void UpDown_Temp_Max_PT100_MouseEnter(object sender, MouseEventArgs e)
        {
            Tooltip_Temperature_MAx_Min();
        }

        /// <summary>
        /// Picks the heading by sensor kind: millivolt or 0 to 1 V, resistance, or temperature. The
        /// minimum comes from the sensor range and the maximum from the max spinner's current
        /// value. One tooltip is built and shared by both temperature spinners.
        /// </summary>
        private void Tooltip_Temperature_MAx_Min()
        {
            if(cmbBox_Sensor_Type.SelectedItem.ToString() == Functions.Get_Translation_Phrase("LINEAR_MV") || cmbBox_Sensor_Type.SelectedItem.ToString() == Functions.Get_Translation_Phrase("LINEAR_0_1V"))
            {
                Functions.Add_ToolTip(UpDown_Temp_Min, Functions.Get_Translation_Phrase("TOOLTIP_MILIVOLTS") + Environment.NewLine +
               Functions.Get_Translation_Phrase("MINIMUM") + temp_limits.Minimum + Environment.NewLine +
               Functions.Get_Translation_Phrase("MAXIMUM") + UpDown_Temp_Max.Value);
            }
            else if (cmbBox_Sensor_Type.SelectedItem.ToString() == Functions.Get_Translation_Phrase("LINEAR_RESISTANCE"))
            {
                Functions.Add_ToolTip(UpDown_Temp_Min, Functions.Get_Translation_Phrase("TOOLTIP_RESISTANCE") + Environment.NewLine +
                       Functions.Get_Translation_Phrase("MINIMUM") + temp_limits.Minimum + Environment.NewLine +
                       Functions.Get_Translation_Phrase("MAXIMUM") + UpDown_Temp_Max.Value);
            }
            else
            {
                Functions.Add_ToolTip(UpDown_Temp_Min, Functions.Get_Translation_Phrase("TOOLTIP_TEMPERATURE") + Environment.NewLine +
               Functions.Get_Translation_Phrase("MINIMUM") + temp_limits.Minimum + Environment.NewLine +
               Functions.Get_Translation_Phrase("MAXIMUM") + UpDown_Temp_Max.Value);
            }
            this.UpDown_Temp_Max.ToolTip = this.UpDown_Temp_Min.ToolTip;
        }
      
        /// <summary>
        /// Marks a key as handled unless it is a digit on the top row or the numeric pad, the
        /// numpad decimal key, a comma or a period. A handled key is not processed any further.
        /// </summary>
        private void txt_Res_Comp_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key < Key.D0 || e.Key > Key.D9) &&
                (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) && e.Key != Key.Decimal && e.Key != Key.OemComma && e.Key != Key.OemPeriod)
            {
                e.Handled = true;
            }
        }

        private void btn_Get_Temp_PT_MouseEnter(object sender, MouseEventArgs e)
        {
            Functions.Add_ToolTip(btn_Get_Temp, Functions.Get_Translation_Phrase("TOOLTIP_BTN_MEASURE_TEMP"));
        }
        private void txt_Temp_PT_MouseEnter(object sender, MouseEventArgs e)
        {
            Functions.Add_ToolTip(txt_Temp, Functions.Get_Translation_Phrase("TOOLTIP_TXT_TEMP"));
        }
        /// <summary>
        /// Shows the refresh range taken from Time_Refresh_limits, as loaded by Load_grid.
        /// </summary>
        private void UpDown_TimeRefresh_MouseEnter(object sender, MouseEventArgs e)
        {
            Functions.Add_ToolTip(UpDown_TimeRefresh, Functions.Get_Translation_Phrase("TOOLTIP_REFRESH") + Environment.NewLine +
               Functions.Get_Translation_Phrase("MINIMUM") + Time_Refresh_limits.Minimum + Environment.NewLine +
               Functions.Get_Translation_Phrase("MAXIMUM") + Time_Refresh_limits.Maximum);
        }

        /// <summary>
        /// The upper bound shown is the max spinner's current value, not the table maximum,
        /// matching the pairing in the ValueChanged handlers.
        /// </summary>
        private void UpDown_Curr_Min_PT100_MouseEnter(object sender, MouseEventArgs e)
        {
            Functions.Add_ToolTip(UpDown_Curr_Min, Functions.Get_Translation_Phrase("TOOLTIP_CURR") + Environment.NewLine + 
                Functions.Get_Translation_Phrase("MINIMUM") + Current_limits.current_min + Environment.NewLine +
                Functions.Get_Translation_Phrase("MAXIMUM") + UpDown_Curr_Max.Value);
        }

        /// <summary>
        /// Mirror of the minimum tooltip: the lower bound shown is the min spinner's current value,
        /// and the upper bound is the table maximum.
        /// </summary>
        private void UpDown_Curr_Max_PT100_MouseEnter(object sender, MouseEventArgs e)
        {
            Functions.Add_ToolTip(UpDown_Curr_Max, Functions.Get_Translation_Phrase("TOOLTIP_CURR") + Environment.NewLine + 
                Functions.Get_Translation_Phrase("MINIMUM") + UpDown_Curr_Min.Value + Environment.NewLine + 
                Functions.Get_Translation_Phrase("MAXIMUM") + Current_limits.current_max);
        }

        /// <summary>
        /// Shows how temperature maps to current. When inverted, the minimum temperature maps to
        /// the maximum current. For example, 0 to 100 with 4 to 20 mA shows 0 giving 20 mA and 100
        /// giving 4 mA; without inversion it shows 0 giving 4 mA.
        /// </summary>
        private void chkBox_Invert_Output_PT100_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.chkBox_Invert_Output_PT100.IsChecked == true)
            {
                Functions.Add_ToolTip(chkBox_Invert_Output_PT100, Functions.Get_Translation_Phrase("TOOLTIP_INVERT") + Environment.NewLine + 
                Functions.Get_Translation_Phrase("TEMPERATURE") + "=" + UpDown_Temp_Min.Value + Functions.Get_Translation_Phrase("UNIT_DEGREES") + " --> " + UpDown_Curr_Max.Value + Functions.Get_Translation_Phrase("CURRENT_UNITS") + Environment.NewLine + 
                Functions.Get_Translation_Phrase("TEMPERATURE") + "=" + UpDown_Temp_Max.Value + Functions.Get_Translation_Phrase("UNIT_DEGREES") + " --> " + UpDown_Curr_Min.Value + Functions.Get_Translation_Phrase("CURRENT_UNITS"));
            }
            else
            {
                Functions.Add_ToolTip(chkBox_Invert_Output_PT100, Functions.Get_Translation_Phrase("TOOLTIP_INVERT") + Environment.NewLine + 
                Functions.Get_Translation_Phrase("TEMPERATURE") + "=" + UpDown_Temp_Min.Value + Functions.Get_Translation_Phrase("UNIT_DEGREES") + " --> " + UpDown_Curr_Min.Value + Functions.Get_Translation_Phrase("CURRENT_UNITS") + Environment.NewLine +
                Functions.Get_Translation_Phrase("TEMPERATURE") + "=" + UpDown_Temp_Max.Value + Functions.Get_Translation_Phrase("UNIT_DEGREES") + " --> " + UpDown_Curr_Max.Value + Functions.Get_Translation_Phrase("CURRENT_UNITS"));
            }
        }

        private void UpDown_CurrOffset_PT100_MouseEnter(object sender, MouseEventArgs e)
        {
            Functions.Add_ToolTip(UpDown_CurrOffset_PT100, Functions.Get_Translation_Phrase("TOOLTIP_CURR_OFFSET"));
        }

        private void UpDown_Down_Limit_MouseEnter(object sender, MouseEventArgs e)
        {
            Functions.Add_ToolTip(UpDown_Down_Limit, Functions.Get_Translation_Phrase("TOOLTIP_ERROR"));
        }

        private void UpDown_UP_Limit_MouseEnter(object sender, MouseEventArgs e)
        {
            Functions.Add_ToolTip(UpDown_UP_Limit, Functions.Get_Translation_Phrase("TOOLTIP_ERROR_UP"));
        }

        private void UpDown_DownScale_Error_MouseEnter(object sender, MouseEventArgs e)
        {
            Functions.Add_ToolTip(UpDown_DownScale_Error, Functions.Get_Translation_Phrase("TOOLTIP_DOWNSCALE_ERROR"));
        }
        /// <summary>
        /// Lists the downscale-error spinner's current value as the minimum. Any failure in
        /// building the text is swallowed.
        /// </summary>
        private void chk_Namur_Error_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                Functions.Add_ToolTip(chk_Namur_Error, Functions.Get_Translation_Phrase("TOOLTIP_NAMUR") +
                                                Environment.NewLine + Functions.Get_Translation_Phrase("CURRENT_UNITS") +
                                                Environment.NewLine + Functions.Get_Translation_Phrase("MINIMUM") + UpDown_DownScale_Error.Value + Functions.Get_Translation_Phrase("CURRENT_UNITS"));
            }
            catch { }
        }
        /// <summary>
        /// Lists the current up and down limit spinner values as the maximum and minimum.
        /// </summary>
        private void chk_Namur_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
            Functions.Add_ToolTip(chk_Namur, Functions.Get_Translation_Phrase("TOOLTIP_CURRENT_LIMIT") + 
                              Environment.NewLine + Functions.Get_Translation_Phrase("MAXIMUM")+ UpDown_UP_Limit.Value + Functions.Get_Translation_Phrase("CURRENT_UNITS")+
                              Environment.NewLine + Functions.Get_Translation_Phrase("MINIMUM") + UpDown_Down_Limit.Value + Functions.Get_Translation_Phrase("CURRENT_UNITS"));
            }
            catch { }
        }
        #endregion

        #region Translation
        /// <summary>
        /// Writes translated text to every label. It resets the refresh time to 1000 on each call.
        /// It then overwrites the sensor items in place, by position, from a fresh translated list,
        /// so that list must be in the same order and at least as long. The selection index is
        /// restored afterwards.
        /// </summary>
        public void Set_Strings2User()
        {
            grpBox_configuration.Header = Functions.Get_Translation_Phrase("CONFIGURATION");
            lbl_Trans_Descritpion.Content = Functions.Get_Translation_Phrase("TRANS_DESCRI");
            lbl_Time_Refresh.Content = Functions.Get_Translation_Phrase("REFRESH_TIME");
            lbl_Sensor_Type.Content = Functions.Get_Translation_Phrase("SENSOR_TYPE");
            lbl_Input_Config_PT100.Content = Functions.Get_Translation_Phrase("INPUT_CONFIG");
            lbl_Output_Config_PT100.Content = Functions.Get_Translation_Phrase("OUTPUT_CONFIG");
            lbl_Temp_Min.Content = Functions.Get_Translation_Phrase("TEMP_MIN");
            lbl_Temp_Max.Content = Functions.Get_Translation_Phrase("TEMP_MAX");
            this.lbl_Temp_Unit_2.Content = this.lbl_Temp_Unit_1.Content = this.lbl_Temp_Unit_3.Content =  Functions.Get_Translation_Phrase("UNIT_DEGREES");
            lbl_Curr_Max.Content = Functions.Get_Translation_Phrase("CURRENT_MAX");
            lbl_Curr_Min.Content = Functions.Get_Translation_Phrase("CURRENT_MIN");
            lbl_mA_1.Content = lbl_mA_2.Content = lbl_mA_3.Content = lbl_mA_4.Content = lbl_mA_6.Content= lbl_mA_4.Content = lbl_Curr_Offset.Content = Functions.Get_Translation_Phrase("CURRENT_UNITS");
            chkBox_Invert_Output_PT100.Content = Functions.Get_Translation_Phrase("INVERT_OUTPUT");
            lbl_Down_Limit.Content = Functions.Get_Translation_Phrase("DOWN_ERROR");
            lbl_UP_Limit.Content = Functions.Get_Translation_Phrase("UP_ERROR");
            this.chk_Namur.Content = this.chk_Namur_Error.Content = Functions.Get_Translation_Phrase("NAMUR_STANDARD");
            btn_Get_Temp.Content = Functions.Get_Translation_Phrase("GET_TEMPERATURE");
            UpDown_TimeRefresh.Value = 1000;

            this.lbl_Curr_Offset.Content = Functions.Get_Translation_Phrase("CURRENT_OFFSET");
            this.lbl_error_Limits.Content = Functions.Get_Translation_Phrase("ERROR_LIMITS");
            this.lbl_DownScale_error.Content = Functions.Get_Translation_Phrase("DOWNSCALE");
            this.lbl_UpScale_error.Content = Functions.Get_Translation_Phrase("UPSCALE");
            this.lbl_Current_Limits.Content = Functions.Get_Translation_Phrase("CURR_LIMITS");
            var dataSource = Functions.Get_Sensor_Probes();
            int Index = cmbBox_Sensor_Type.SelectedIndex;
            if (cmbBox_Sensor_Type.Items.Count!=0)
            {
                for (int i = 0; i < cmbBox_Sensor_Type.Items.Count; i++)
                {
                    cmbBox_Sensor_Type.Items[i] = dataSource[i];
                }
                // Replacing the selected item can change the selection, so the saved index is put
                // back. That raises SelectionChanged and reloads the limits.
                cmbBox_Sensor_Type.SelectedIndex = Index;
            }
        }
        #endregion


        #region model_management

        /// <summary>
        /// A device reporting WorkingModel passes silently. NONE shows a message and returns
        /// DEVICE_NOT_FOUND. Any other model shows the wrong-device message and returns
        /// MODEL_NOT_SUPPORTED. Both failure paths clear the wait cursor that callers set before
        /// asking.
        /// </summary>
        private Func_Return Validate_Model(Device_Models deviceInfo)
        {
            if (deviceInfo == WorkingModel)
            {

                return Func_Return.DEVICE_FOUND;

            }
            switch (deviceInfo)
            {
                case Device_Models.NONE:
                    MessageBox.Show(Functions.Get_Translation_Phrase("GET_DEVICE_INFO"), "", MessageBoxButton.OK, MessageBoxImage.Information);
                    Mouse.OverrideCursor = null;
                    return Func_Return.DEVICE_NOT_FOUND;

                default:
                    MessageBox.Show(Functions.Get_Translation_Phrase("WRONG_DEVICE"), "", MessageBoxButton.OK, MessageBoxImage.Information);
                    Mouse.OverrideCursor = null;
                    return Func_Return.MODEL_NOT_SUPPORTED;
            }

        }

        /// <summary>
        /// Toggles the layout based on whether lbl_Time_Refresh is visible now, so the first call
        /// flips whatever state the panel starts in. Hiding also fixes the output at 4 to 20 mA and
        /// locks those spinners. Showing only unlocks them and keeps their current values. The new
        /// state is returned.
        /// </summary>
        public bool HideShowAdvancedOptions()
        {
            if (lbl_Time_Refresh.Visibility == Visibility.Visible)
            {
                AdvancedOptions = false;


                this.lbl_Time_Refresh.Visibility = this.UpDown_TimeRefresh.Visibility = this.lbl_Current_Limits.Visibility = this.separator4.Visibility = this.lbl_Down_Limit.Visibility =
                this.UpDown_Down_Limit.Visibility = this.lbl_mA_3.Visibility = this.lbl_UP_Limit.Visibility = this.UpDown_UP_Limit.Visibility = this.lbl_mA_4.Visibility =
                this.chk_Namur.Visibility = this.lbl_error_Limits.Visibility = this.separator1.Visibility = this.lbl_DownScale_error.Visibility =
                this.UpDown_DownScale_Error.Visibility = this.lbl_UpScale_error.Visibility = this.UpDown_UPScale_Error.Visibility = this.lbl_mA_7.Visibility =
                lbl_mA_6.Visibility = chk_Namur_Error.Visibility = lbl_Curr_Offset.Visibility = UpDown_CurrOffset_PT100.Visibility = lbl_mA_5.Visibility =
                chkBox_Invert_Output_PT100.Visibility = lblMs.Visibility= Visibility.Hidden;
                // Fix current limits
                this.UpDown_Curr_Min.Value = 4;
                this.UpDown_Curr_Max.Value = 20;
                // The fixed 4 and 20 mA values are set before the spinners are locked. Their
                // ValueChanged handlers still run and mark the change.
                this.UpDown_Curr_Min.IsEnabled = this.UpDown_Curr_Max.IsEnabled = false;
            }
            else
            {
                AdvancedOptions = true;

                this.lbl_Time_Refresh.Visibility = this.UpDown_TimeRefresh.Visibility = this.lbl_Current_Limits.Visibility = this.separator4.Visibility = this.lbl_Down_Limit.Visibility =
                this.UpDown_Down_Limit.Visibility = this.lbl_mA_3.Visibility = this.lbl_UP_Limit.Visibility = this.UpDown_UP_Limit.Visibility = this.lbl_mA_4.Visibility =
                this.chk_Namur.Visibility = this.lbl_error_Limits.Visibility = this.separator1.Visibility = this.lbl_DownScale_error.Visibility =
                this.UpDown_DownScale_Error.Visibility = this.lbl_UpScale_error.Visibility = this.UpDown_UPScale_Error.Visibility = this.lbl_mA_7.Visibility =
                lbl_mA_6.Visibility = chk_Namur_Error.Visibility = lbl_Curr_Offset.Visibility = UpDown_CurrOffset_PT100.Visibility = lbl_mA_5.Visibility =
                chkBox_Invert_Output_PT100.Visibility = lblMs.Visibility = Visibility.Visible;
                this.UpDown_Curr_Min.IsEnabled = this.UpDown_Curr_Max.IsEnabled = true;
            }

            // Reloads the ranges after either switch. This also resets the current offset to 0.
            Load_grid();

            return AdvancedOptions;
        }





        #endregion
    }
}
