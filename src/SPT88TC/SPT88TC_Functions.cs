/*
 * Talks to an SPT_88TC transmitter over a serial port and manages the XML files the program
 * depends on. On construction it writes a settings file and English, Portuguese and Spanish string
 * tables into the executable's folder. Each file is rebuilt only when its VERSION differs from the
 * assembly's product version, and the chosen language is then read back. Getters reload those
 * files on every call to return limits, command entries and translated text. Device methods look
 * up a command by enum name and send it through Send_Command_to_Device, which gathers text from
 * the port's ReceivedMessage event, waits for a full framed reply, checks its checksum and returns
 * the raw bytes. Callers decode those bytes at fixed offsets from index 3, and configurations can
 * also be saved to or opened from a user XML file.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Windows.Media.Imaging;
using System.IO;

namespace SPT88TC
{
    /// <summary>
    /// Nothing here is static: each instance has its own paths, selected language, serial wrapper,
    /// receive buffer and scratch command. The constructor writes or refreshes the XML files on
    /// disk, so creating a second instance repeats the version checks and file handling.
    /// </summary>
    public class SPT88TC_Functions
    {

        #region ENUMS

        /// <summary>
        /// Each member's name, through ToString(), is the element name Get_Command_Info searches
        /// for under COMMANDS in the settings file. Renaming a member therefore needs the same
        /// rename in Create_Settings_File, and the numeric values play no part in the lookup. All
        /// 27 members have a matching element there. The settings file is only rewritten when the
        /// product version changes, so an edited command entry reaches disk only with a new version
        /// number.
        /// </summary>
        public enum Command_Names : int
        {
                CONFIG_ENTER,
                CONFIG_EXIT,
                CALIB_ENTER,
                CALIB_EXIT,
                INCREMENT_PWM4MA,
                DECREMENT_PWM4MA,
                INCREMENT_PWM20MA,
                DECREMENT_PWM20MA,
                SAVE_CALIB_4MA,
                SAVE_CALIB_20MA,
                GET_TOTAL_INFO,
                GET_TEMP,
                GET_TEMP_CONT,
                STOP_TEMP,
                SAVE_USER_IDS,
                READ_USER_IDS,
                MEASURE_RES_CABLE,
                WRITE_TEST_RESULT,
                WRITE_TEST_DATE,
                CALIB_VOLTAGE_REF,
                GET_DEVICE_INFO,
                SEND_CONFIG,
                LOAD_DEFAULT,
                CALIB_ADC_POINT_1,
                CALIB_ADC_POINT_2,
                CALIB_ADC_POINT_3,
                CALIB_ADC_POINT_4
        }

        #endregion ENUMS
  
        #region STRUCTURES

        /// <summary>
        /// Output current range in whole mA as returned by Get_Current_Limits. That method divides
        /// the tenths stored in the settings file using integer division, so CURRENT_MAX 200 gives
        /// 20 and CURRENT_MIN 40 gives 4, while a stored 205 would also give 20.
        /// </summary>
        public struct Current_Limits_struct
        {
            public int current_max;
            public int current_min;
        }

        /// <summary>
        /// Offset range in mA from Get_Offset_Limits. The values are stored as tenths and divided
        /// as decimals, so OFFSET_MAX 10 gives 1.0 and OFFSET_MIN -10 gives -1.0.
        /// </summary>
        public struct Offset_Current_struct
        {
            public Decimal offset_max;
            public Decimal offset_min;
        }

        /// <summary>
        /// NAMUR NE43 levels in mA from Get_Namur_Limits, each stored as tenths. The defaults 205,
        /// 38, 216 and 32 become Current_UP 20.5, Current_DOWN 3.8, Error_UpScale 21.6 and
        /// Error_DownScale 3.2.
        /// </summary>
        public struct NAMUR_Limits_struct
        {
            public Decimal Current_UP;
            public Decimal Current_DOWN;
            public Decimal Error_UpScale;
            public Decimal Error_DownScale;
        }

        /// <summary>
        /// Refresh period default and bounds, read by position in Get_Time_Refresh_Values. The
        /// generated defaults are 1000, 10000 and 500, which the language files describe as
        /// milliseconds.
        /// </summary>
        public struct Refresh_Time_Struct
        {
            public Decimal Default;
            public Decimal Maximum;
            public Decimal Minimum;
        }

        /// <summary>
        /// One command as loaded by Get_Command_Info: the bytes to transmit, the wait per attempt
        /// in milliseconds, and the number of attempts. A lookup that finds nothing returns the
        /// default value, with null bytes and zero retries. Send_Command_to_Device then makes no
        /// attempt at all and returns its failure array.
        /// </summary>
        public struct Command_struct
        {
            public byte[] Command_bytes;
            public int Timeout;
            public int Retries;
        }

        /// <summary>
        /// Bounds in mA for user-chosen fault currents above and below the normal range, from
        /// Get_Error_Limits. The stored tenths 217, 201, 39 and 34 give 21.7, 20.1, 3.9 and 3.4.
        /// </summary>
        public struct Error_Limits_struct
        {
            public Decimal error_Up_maximum;
            public Decimal error_Up_minimum;
            public Decimal error_Down_maximum;
            public Decimal error_Down_minimum;
        }

        /// <summary>
        /// Sensor range from Get_Temperature_Limits as whole numbers. Both stay 0 when the sensor's
        /// display text or its SENSORS entry is not found.
        /// </summary>
        public struct Temperature_limits_struct
        {
            public int Maximum;
            public int Minimum;
        }

        #endregion STRUCTURES

        #region CONFIGURATIONS_FILE

        /// <summary>
        /// Sizes in bytes of the parts of the configuration frame built by
        /// Send_Configuration_to_Device: start, command, payload length, payload and checksum.
        /// Together they give 1 + 1 + 1 + 66 + 1 = 70 bytes.
        /// </summary>
        private const int NUM_BYTES_START = 1;
        private const int NUM_BYTES_CMD = 1;
        private const int NUM_BYTES_PAYLOAD = 1;
        private const int NUM_BYTES_CHK = 1;
        /// <summary>
        /// The descriptor always occupies 16 payload bytes. Sending truncates longer text and pads
        /// shorter text with 0xFF, and reading drops every 0xFF byte.
        /// </summary>
        private const int NUM_BYTES_DESCRIPTOR = 16;
        /// <summary>
        /// Payload length written into the frame's length byte. It counts the 65 data bytes plus
        /// the inner checksum that ends the payload, and it matches the 66 bytes
        /// Get_Configurations_From_Device decodes.
        /// </summary>
        private const int NUM_BYTES_STRUCT_TRANS = 66;
        private const int NUM_BYTES_STRUCT_THERMOCOUPLES = 0;
        private const int NUM_BYTES_STRUCT_RTD = 41;
        private const int NUM_BYTES_STRUCT_PTC_NTC = 17;
        private const int NUM_BYTES_STRUCT_LINEAR = 21;
        private const int NUM_RTD_COEFICIENTS = 9;

        /// <summary>
        /// Prefix of every XML file name the class builds, including the names
        /// Get_Translation_Phrase and Get_Temperature_Limits compose from Language_Selected.
        /// </summary>
        private string Model = "SPT_88TC";
        private string Settings_file = "_Settings.xml";
        /// <summary>
        /// Suffixes appended to Model. The language suffixes are written in the upper case that
        /// Language_Selected.ToUpper() produces, so Português or PORTUGUÊS both lead to
        /// SPT_88TC_PORTUGUÊS.xml.
        /// </summary>
        private string English_file = "_ENGLISH.xml";
        private string Portugues_file = "_PORTUGUÊS.xml";
        private string Spanish_file = "_ESPAÑOL.xml";

        #endregion CONFIGURATIONS_FILE
        
        #region XML_FILE_PATHS

        /// <summary>
        /// Full paths, filled in the constructor from appPath and the names above; they stay empty
        /// until then.
        /// </summary>
        private string Settings_File_path = "";
        private string English_File_path = "";
        private string Portugues_File_path = "";
        private string Spanish_File_path = "";
        private string appPath = "";
        /// <summary>
        /// Receive buffer shared with Serial_Port_ReceivedMessage. The handler appends whatever
        /// text arrives, and Send_Command_to_Device empties it before each attempt and then polls
        /// it until a whole frame is present.
        /// </summary>
        string message_received = "";
        /// <summary>
        /// Product version of the running assembly. Each generated XML file stores it in VERSION,
        /// and a file whose VERSION differs is deleted and rebuilt at startup.
        /// </summary>
        private string AssemblyVersion;

        #endregion XML_FILE_PATHS

        #region TOOLTIP

        /// <summary>
        /// Tooltip timing in milliseconds, applied by Add_ToolTip: a 300 ms delay before showing,
        /// then 5000 ms on screen.
        /// </summary>
        private int ToolTip_delay = 300;
        private int ToolTip_duration = 5000;

        #endregion TOOLTIP

        #region LANGUAGE

        /// <summary>
        /// Language name that selects the string file. It is set from LANG_CHOSEN in the
        /// constructor and upper-cased by Set_Language_Selected.
        /// </summary>
        public string Language_Selected = "";

        #endregion LANGUAGE

        #region DEVICE_CONFIGURATION

        /// <summary>
        /// Serial port wrapper. Send_Command_to_Device reloads its settings, opens it and closes it
        /// around every command, and its ReceivedMessage event feeds message_received.
        /// </summary>
        private My_Serial_Port.My_Serial_Port_conf Serial_Port = new My_Serial_Port.My_Serial_Port_conf();
        /// <summary>
        /// Scratch command reused by the device methods. Each one assigns it from Get_Command_Info
        /// before sending, so no value carries over from one call to the next.
        /// </summary>
        private Command_struct command = new Command_struct();

        #endregion DEVICE_CONFIGURATION

        #region COMMAND_DEFINES

        /// <summary>
        /// Bits of the Calibration_byte exchanged with the device: bit 3 (0x08) marks inverted
        /// output and bit 5 (0x20) marks NAMUR NE43 limits. Get_Configurations_From_Device decodes
        /// them this way.
        /// </summary>
        public const byte INVERT_OUTPUT_MASK = 0x08;
        public const byte NAMUR_STANDARD_MASK = 0x20;
        /// <summary>
        /// Complements of the two masks above (0xF7 = ~0x08 and 0xDF = ~0x20), used to clear those
        /// bits with AND. For example, 0x28 &amp; 0xF7 = 0x20 leaves only the NAMUR bit.
        /// </summary>
        public const byte NO_INVERT_OUTPUT_MASK = 0xF7;
        public const byte NO_NAMUR_STANDARD_MASK = 0xDF;

        #endregion COMMAND_DEFINES

        /// <summary>
        /// The steps here must run in this order. AssemblyVersion must exist before the file
        /// builders compare and write it, the paths must exist before the files are built, and the
        /// settings file must be in place before Get_Language_Selected reads LANG_CHOSEN from it. A
        /// failure inside any builder only raises a message box, so construction still completes
        /// when a file could not be written.
        /// </summary>
        public SPT88TC_Functions()
        {
            // FileVersionInfo.ProductVersion of this assembly, the string every generated XML file
            // is tagged with.
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            System.Diagnostics.FileVersionInfo fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo(assembly.Location);
            AssemblyVersion = fvi.ProductVersion;

            // Directory of the running executable. All the XML files live there, so the program
            // needs write access to it for the files to be created or refreshed.
            appPath = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);


            // With the executable in C:\App, for example, the settings path becomes
            // C:\App\SPT_88TC_Settings.xml and the English table C:\App\SPT_88TC_ENGLISH.xml.
            Settings_File_path = appPath + "\\" + Model + Settings_file;
            English_File_path = appPath + "\\" + Model + English_file;
            Portugues_File_path = appPath + "\\" + Model + Portugues_file;
            Spanish_File_path = appPath + "\\" + Model + Spanish_file;

            // Each builder returns at once when its file already carries the current version.
            // Normally only the first run after a version change writes anything.
            Create_Settings_File(Settings_File_path);
            Create_English_File(English_File_path);
            Create_Portuguese_File(Portugues_File_path);
            Create_Spanish_File(Spanish_File_path);

            // Subscribed once for the life of the object. Every chunk the port reports is appended
            // to message_received.
            Serial_Port.ReceivedMessage += Serial_Port_ReceivedMessage;
            // Falls back to English if the settings file cannot be read. Get_Translation_Phrase
            // upper-cases that to reach SPT_88TC_ENGLISH.xml.
            Language_Selected = Get_Language_Selected();
        }

        /// <summary>
        /// Appends instead of replacing because a reply can arrive in several pieces.
        /// Send_Command_to_Device decides when the accumulated text forms a complete frame.
        /// </summary>
        private void Serial_Port_ReceivedMessage(string message)
        {
            message_received += message;
        }

        /// <summary>
        /// Writes the default settings file. The element names, and the child order inside each
        /// command and inside REFRESH_TIME, are what the getters rely on, since some read by
        /// position rather than by name. Any exception shows a message box titled Creating
        /// Settings.xml and returns. By then an out-of-date file may already have been deleted.
        /// </summary>
        private void Create_Settings_File(string FileName)
        {
            try
            {
                // Get_Version_File returns NONE for a file without VERSION and ERROR for one it
                // cannot parse. Neither matches a normal product version, so such files are
                // replaced.
                if (File.Exists(FileName))
                {
                    string fileVersion = Get_Version_File(FileName);
                    if (AssemblyVersion == fileVersion)
                        return;
                    // The old file is deleted before the new one is built. Values edited in an
                    // older settings file, such as the chosen language or serial port entries,
                    // return to the defaults below when the version changes.
                    File.Delete(FileName);
                }

                XmlDocument doc = new XmlDocument();
                // XmlDocument.Save writes the file in the encoding named in this declaration, so
                // the file is UTF-16.
                XmlNode node = doc.CreateXmlDeclaration("1.0", "UTF-16", null);
                doc.AppendChild(node);

                XmlNode Root = doc.CreateElement("ROOT");
                doc.AppendChild(Root);

                #region VERSION

                // Version tag that Get_Version_File checks on later starts.
                XmlNode Version_node = doc.CreateElement("VERSION");
                Version_node.InnerText = AssemblyVersion;
                Root.AppendChild(Version_node);

                #endregion VERSION

                #region LANGUAGE

                XmlNode languages_node = doc.CreateElement("LANGUAGES");
                Root.AppendChild(languages_node);

                XmlNode language1_node = doc.CreateElement("LANGUAGE_1");
                language1_node.InnerText = "ENGLISH";           // este deve ser escrito igual ao ficheiro por defeito
                languages_node.AppendChild(language1_node);

                // Get_Language_Selected and Set_Language_Selected read and write this element. It
                // sits directly under ROOT, not inside LANGUAGES.
                XmlNode Lang_Chosen_node = doc.CreateElement("LANG_CHOSEN");
                Lang_Chosen_node.InnerText = language1_node.InnerText;     // A lingua principal é sempre a primeira adicionada ao ficheiro...
                Root.AppendChild(Lang_Chosen_node);

                #endregion LANGUAGE

                #region SERIAL_PORT

                // Serial defaults that Copy_Serial_Settings copies into the wrapper's own
                // settings. The numeric entries go through Convert.ToInt32 there, so they must
                // stay plain integers.
                XmlNode serial_node = doc.CreateElement("SERIAL_PORT");
                Root.AppendChild(serial_node);

                // Copy_Serial_Settings does not read NAME, so the port name used comes from the
                // wrapper's own settings rather than from this value.
                XmlNode name_node = doc.CreateElement("NAME");
                name_node.InnerText = "COM1";
                serial_node.AppendChild(name_node);

                XmlNode databits_node = doc.CreateElement("DATABITS");
                databits_node.InnerText = "8";
                serial_node.AppendChild(databits_node);

                XmlNode baudrate_node = doc.CreateElement("BAUDRATE");
                baudrate_node.InnerText = "1200";
                serial_node.AppendChild(baudrate_node);

                XmlNode parity_node = doc.CreateElement("PARITY");
                parity_node.InnerText = "NONE";
                serial_node.AppendChild(parity_node);

                XmlNode Stopbits_node = doc.CreateElement("STOP_BITS");
                Stopbits_node.InnerText = "2";
                serial_node.AppendChild(Stopbits_node);

                XmlNode TimeoutWrite_node = doc.CreateElement("WRITETIMEOUT");
                TimeoutWrite_node.InnerText = "1000";
                serial_node.AppendChild(TimeoutWrite_node);

                XmlNode TimeoutRead_node = doc.CreateElement("READTIMEOUT");
                TimeoutRead_node.InnerText = "1000";
                serial_node.AppendChild(TimeoutRead_node);

                XmlNode handshake_node = doc.CreateElement("HANDSHAKE");
                handshake_node.InnerText = "None";
                serial_node.AppendChild(handshake_node);

                #endregion SERIAL_PORT

                #region SENSORS

                // Per-sensor ranges that Get_Temperature_Limits looks up under SENSORS, then the
                // sensor's element, then TEMPERATURE. The sensor element names must match those
                // used as keys in the language files and as entries in PROBES.
                XmlNode sensors_node = doc.CreateElement("SENSORS");
                Root.AppendChild(sensors_node);

                XmlNode Temp_node;
                XmlNode Temp_min_node;
                XmlNode Temp_max_node;

                XmlNode thermocouple_j_node = doc.CreateElement("THERMOCOUPLE_J");
                sensors_node.AppendChild(thermocouple_j_node);

                Temp_node = doc.CreateElement("TEMPERATURE");
                thermocouple_j_node.AppendChild(Temp_node);

                // MINIMUM and MAXIMUM are found by name and parsed with Convert.ToInt32, so they
                // must be whole numbers. A value such as -210.5 would throw, and
                // Get_Temperature_Limits would report it in a message box.
                Temp_min_node = doc.CreateElement("MINIMUM");
                Temp_min_node.InnerText = "-210";
                Temp_max_node = doc.CreateElement("MAXIMUM");
                Temp_max_node.InnerText = "1200";

                Temp_node.AppendChild(Temp_min_node);
                Temp_node.AppendChild(Temp_max_node);


                XmlNode thermocouple_k_node = doc.CreateElement("THERMOCOUPLE_K");
                sensors_node.AppendChild(thermocouple_k_node);

                Temp_node = doc.CreateElement("TEMPERATURE");
                thermocouple_k_node.AppendChild(Temp_node);

                Temp_min_node = doc.CreateElement("MINIMUM");
                Temp_min_node.InnerText = "-270";
                Temp_max_node = doc.CreateElement("MAXIMUM");
                Temp_max_node.InnerText = "1372";

                Temp_node.AppendChild(Temp_min_node);
                Temp_node.AppendChild(Temp_max_node);

                XmlNode thermocouple_s_node = doc.CreateElement("THERMOCOUPLE_S");
                sensors_node.AppendChild(thermocouple_s_node);

                Temp_node = doc.CreateElement("TEMPERATURE");
                thermocouple_s_node.AppendChild(Temp_node);

                Temp_min_node = doc.CreateElement("MINIMUM");
                Temp_min_node.InnerText = "-50";
                Temp_max_node = doc.CreateElement("MAXIMUM");
                Temp_max_node.InnerText = "1768";
                Temp_node.AppendChild(Temp_min_node);
                Temp_node.AppendChild(Temp_max_node);


                XmlNode thermocouple_r_node = doc.CreateElement("THERMOCOUPLE_R");
                sensors_node.AppendChild(thermocouple_r_node);

                Temp_node = doc.CreateElement("TEMPERATURE");
                thermocouple_r_node.AppendChild(Temp_node);

                Temp_min_node = doc.CreateElement("MINIMUM");
                Temp_min_node.InnerText = "-50";
                Temp_max_node = doc.CreateElement("MAXIMUM");
                Temp_max_node.InnerText = "1768";
                Temp_node.AppendChild(Temp_min_node);
                Temp_node.AppendChild(Temp_max_node);


                XmlNode thermocouple_n_node = doc.CreateElement("THERMOCOUPLE_N");
                sensors_node.AppendChild(thermocouple_n_node);

                Temp_node = doc.CreateElement("TEMPERATURE");
                thermocouple_n_node.AppendChild(Temp_node);

                Temp_min_node = doc.CreateElement("MINIMUM");
                Temp_min_node.InnerText = "-270";
                Temp_max_node = doc.CreateElement("MAXIMUM");
                Temp_max_node.InnerText = "1270";
                Temp_node.AppendChild(Temp_min_node);
                Temp_node.AppendChild(Temp_max_node);


                XmlNode thermocouple_e_node = doc.CreateElement("THERMOCOUPLE_E");
                sensors_node.AppendChild(thermocouple_e_node);

                Temp_node = doc.CreateElement("TEMPERATURE");
                thermocouple_e_node.AppendChild(Temp_node);

                Temp_min_node = doc.CreateElement("MINIMUM");
                Temp_min_node.InnerText = "-270";
                Temp_max_node = doc.CreateElement("MAXIMUM");
                Temp_max_node.InnerText = "1372";
                Temp_node.AppendChild(Temp_min_node);
                Temp_node.AppendChild(Temp_max_node);

                XmlNode thermocouple_b_node = doc.CreateElement("THERMOCOUPLE_B");
                sensors_node.AppendChild(thermocouple_b_node);

                Temp_node = doc.CreateElement("TEMPERATURE");
                thermocouple_b_node.AppendChild(Temp_node);

                Temp_min_node = doc.CreateElement("MINIMUM");
                Temp_min_node.InnerText = "400";
                Temp_max_node = doc.CreateElement("MAXIMUM");
                Temp_max_node.InnerText = "1820";
                Temp_node.AppendChild(Temp_min_node);
                Temp_node.AppendChild(Temp_max_node);

                XmlNode thermocouple_t_node = doc.CreateElement("THERMOCOUPLE_T");
                sensors_node.AppendChild(thermocouple_t_node);

                Temp_node = doc.CreateElement("TEMPERATURE");
                thermocouple_t_node.AppendChild(Temp_node);

                Temp_min_node = doc.CreateElement("MINIMUM");
                Temp_min_node.InnerText = "-270";
                Temp_max_node = doc.CreateElement("MAXIMUM");
                Temp_max_node.InnerText = "400";
                Temp_node.AppendChild(Temp_min_node);
                Temp_node.AppendChild(Temp_max_node);

                #endregion SENSORS

                #region OUTPUT_CURRENT

                // Currents here are stored in tenths of a mA, and the getters divide them by 10.
                // CURRENT_MAX and CURRENT_MIN go through integer division, the others through
                // decimal division.
                XmlNode output_current_node = doc.CreateElement("OUTPUT_CURRENT");
                Root.AppendChild(output_current_node);

                // Read by Get_Current_Limits as 200 / 10 = 20 and 40 / 10 = 4.
                XmlNode Current_max_node = doc.CreateElement("CURRENT_MAX");
                Current_max_node.InnerText = "200";
                output_current_node.AppendChild(Current_max_node);

                XmlNode Current_min_node = doc.CreateElement("CURRENT_MIN");
                Current_min_node.InnerText = "40";
                output_current_node.AppendChild(Current_min_node);

                // The four NAMUR_* values feed Get_Namur_Limits: 205 becomes 20.5, 38 becomes 3.8,
                // 216 becomes 21.6 and 32 becomes 3.2.
                XmlNode Namur_UP_node = doc.CreateElement("NAMUR_UP_SCALE");
                Namur_UP_node.InnerText = "205";
                output_current_node.AppendChild(Namur_UP_node);

                XmlNode Namur_DOWN_node = doc.CreateElement("NAMUR_DOWN_SCALE");
                Namur_DOWN_node.InnerText = "38";
                output_current_node.AppendChild(Namur_DOWN_node);

                XmlNode Namur_UP_error_node = doc.CreateElement("NAMUR_UP_SCALE_ERROR");
                Namur_UP_error_node.InnerText = "216";
                output_current_node.AppendChild(Namur_UP_error_node);

                XmlNode Namur_DOWN_error_node = doc.CreateElement("NAMUR_DOWN_SCALE_ERROR");
                Namur_DOWN_error_node.InnerText = "32";
                output_current_node.AppendChild(Namur_DOWN_error_node);


                // ERROR_UP_MAX, ERROR_UP_MIN, ERROR_DOWN_MAX and ERROR_DOWN_MIN feed
                // Get_Error_Limits. They give a band of 20.1 to 21.7 above the range and 3.4 to
                // 3.9 below it.
                XmlNode Current_error_max_node = doc.CreateElement("ERROR_UP_MAX");
                Current_error_max_node.InnerText = "217";
                output_current_node.AppendChild(Current_error_max_node);

                XmlNode Current_error_min_node = doc.CreateElement("ERROR_UP_MIN");
                Current_error_min_node.InnerText = "201";
                output_current_node.AppendChild(Current_error_min_node);

                XmlNode Current_Down_error_max_node = doc.CreateElement("ERROR_DOWN_MAX");
                Current_Down_error_max_node.InnerText = "39";
                output_current_node.AppendChild(Current_Down_error_max_node);

                XmlNode Current_Down_error_min_node = doc.CreateElement("ERROR_DOWN_MIN");
                Current_Down_error_min_node.InnerText = "34";
                output_current_node.AppendChild(Current_Down_error_min_node);

                // Offset bounds for Get_Offset_Limits; -10 and 10 become -1.0 and 1.0.
                XmlNode Offset_max_node = doc.CreateElement("OFFSET_MAX");
                Offset_max_node.InnerText = "10";
                output_current_node.AppendChild(Offset_max_node);

                XmlNode Offset_min_node = doc.CreateElement("OFFSET_MIN");
                Offset_min_node.InnerText = "-10";
                output_current_node.AppendChild(Offset_min_node);

                #endregion OUTPUT_CURRENT

                // Semicolon-separated list split by Get_Sensor_Probes. Each entry is translated
                // through the language file, so every name must exist there as an element, and the
                // order here is the order returned.
                XmlNode Sensor_node = doc.CreateElement("PROBES");
                Sensor_node.InnerText = "THERMOCOUPLE_J;THERMOCOUPLE_K;THERMOCOUPLE_R;THERMOCOUPLE_S;THERMOCOUPLE_B;THERMOCOUPLE_N;THERMOCOUPLE_E;THERMOCOUPLE_T";
                Root.AppendChild(Sensor_node);

                #region REFRESH_TIME

                // Get_Time_Refresh_Values reads these children by index 0, 1 and 2 and assigns
                // them to Default, Maximum and Minimum, so they must stay in this order.
                XmlNode RefreshTime_node = doc.CreateElement("REFRESH_TIME");
                Root.AppendChild(RefreshTime_node);

                XmlNode refresh_node = doc.CreateElement("DEFAULT");
                refresh_node.InnerText = "1000";
                RefreshTime_node.AppendChild(refresh_node);

                refresh_node = doc.CreateElement("MAXIMUM");
                refresh_node.InnerText = "10000";
                RefreshTime_node.AppendChild(refresh_node);

                refresh_node = doc.CreateElement("MINIMUM");
                refresh_node.InnerText = "500";
                RefreshTime_node.AppendChild(refresh_node);

                #endregion REFRESH_TIME

                XmlNode Descriptor_node = doc.CreateElement("DESCRIPTION");
                Descriptor_node.InnerText = "Head Universal";
                Root.AppendChild(Descriptor_node);

                // Each child is named after a Command_Names member and holds COMMAND, TIMEOUT and
                // RETRIES in that order. Get_Command_Info finds the child by name but reads the
                // three values by position. The numbered regions and the order of the children
                // play no part in the lookup.
                XmlNode Commands_node = doc.CreateElement("COMMANDS");
                Root.AppendChild(Commands_node);

                #region 00-GET_DEVICE_INFO

                XmlNode GetDeviceInfo_node = doc.CreateElement("GET_DEVICE_INFO");
                Commands_node.AppendChild(GetDeviceInfo_node);

                XmlNode GetDeviceInfo_command_node;
                XmlNode GetDeviceInfo_timeout_node;
                XmlNode GetDeviceInfo_retries_node;
                // Every four-byte command in this table is start byte 0x3A, a command byte, a zero
                // length byte and a checksum equal to the low byte of the sum of the first three.
                // Here 0x3A + 0x01 + 0x00 = 0x3B. Validate_Answer applies the same sum rule to
                // replies, and Send_Command_to_Device waits for a reply starting with the same ':'
                // character, 0x3A.
                byte[] command_array = { 0x3A, 0x01, 0x00, 0x3B};
                GetDeviceInfo_command_node = doc.CreateElement("COMMAND");
                // Stored as text such as 3A;01;00;3B by Convert_ByteArray2String and turned back
                // into bytes by ConvertCommand2ByteArray.
                GetDeviceInfo_command_node.InnerText = Convert_ByteArray2String(command_array);
                GetDeviceInfo_node.AppendChild(GetDeviceInfo_command_node);

                GetDeviceInfo_timeout_node = doc.CreateElement("TIMEOUT");
                // Wait per attempt in milliseconds. Send_Command_to_Device polls every 10 ms and
                // abandons an attempt once polls times 10 exceeds this value, so 2000 allows about
                // 201 polls.
                GetDeviceInfo_timeout_node.InnerText = "2000";
                GetDeviceInfo_node.AppendChild(GetDeviceInfo_timeout_node);

                GetDeviceInfo_retries_node = doc.CreateElement("RETRIES");
                // Number of send attempts. With 0, Send_Command_to_Device would send nothing and
                // report failure.
                GetDeviceInfo_retries_node.InnerText = "3";
                GetDeviceInfo_node.AppendChild(GetDeviceInfo_retries_node);

                #endregion 00-GET_DEVICE_INFO

                #region 01-CONFIG_ENTER

                XmlNode ConfigEnter_node = doc.CreateElement("CONFIG_ENTER");
                Commands_node.AppendChild(ConfigEnter_node);

                XmlNode ConfigEnter_command_node;
                XmlNode ConfigEnter_timeout_node;
                XmlNode ConfigEnter_retries_node;
                byte[] command_array2 = { 0x3A, 0x02, 0x00, 0x3C};
                ConfigEnter_command_node = doc.CreateElement("COMMAND");
                ConfigEnter_command_node.InnerText = Convert_ByteArray2String(command_array2);
                ConfigEnter_node.AppendChild(ConfigEnter_command_node);

                ConfigEnter_timeout_node = doc.CreateElement("TIMEOUT");
                ConfigEnter_timeout_node.InnerText = "2000";
                ConfigEnter_node.AppendChild(ConfigEnter_timeout_node);

                ConfigEnter_retries_node = doc.CreateElement("RETRIES");
                ConfigEnter_retries_node.InnerText = "3";
                ConfigEnter_node.AppendChild(ConfigEnter_retries_node);

                #endregion 01-CONFIG_ENTER

                #region 02-CONFIG_EXIT

                XmlNode ConfigExit_node = doc.CreateElement("CONFIG_EXIT");
                Commands_node.AppendChild(ConfigExit_node);

                XmlNode ConfigExit_command_node;
                XmlNode ConfigExit_timeout_node;
                XmlNode ConfigExit_retries_node;
                byte[] command_array3 = { 0x3A, 0x03, 0x00, 0x3D };
                ConfigExit_command_node = doc.CreateElement("COMMAND");
                ConfigExit_command_node.InnerText = Convert_ByteArray2String(command_array3);
                ConfigExit_node.AppendChild(ConfigExit_command_node);


                ConfigExit_timeout_node = doc.CreateElement("TIMEOUT");
                // Shorter 500 ms wait per attempt. With three retries, a silent device costs
                // roughly 1.5 s of polling before failure.
                ConfigExit_timeout_node.InnerText = "500";
                ConfigExit_node.AppendChild(ConfigExit_timeout_node);

                ConfigExit_retries_node = doc.CreateElement("RETRIES");
                ConfigExit_retries_node.InnerText = "3";
                ConfigExit_node.AppendChild(ConfigExit_retries_node);

                #endregion 02-CONFIG_EXIT

                #region 03-CALIB_ENTER

                XmlNode CalibrationEnter_node = doc.CreateElement("CALIB_ENTER");
                Commands_node.AppendChild(CalibrationEnter_node);

                XmlNode CalibrationEnter_command_node;
                XmlNode CalibrationEnter_timeout_node;
                XmlNode CalibrationEnter_retries_node;
                byte[] command_array4 = { 0x3A, 0x04, 0x00, 0x3E };
                CalibrationEnter_command_node = doc.CreateElement("COMMAND");
                CalibrationEnter_command_node.InnerText = Convert_ByteArray2String(command_array4);
                CalibrationEnter_node.AppendChild(CalibrationEnter_command_node);


                CalibrationEnter_timeout_node = doc.CreateElement("TIMEOUT");
                CalibrationEnter_timeout_node.InnerText = "1000";
                CalibrationEnter_node.AppendChild(CalibrationEnter_timeout_node);

                CalibrationEnter_retries_node = doc.CreateElement("RETRIES");
                CalibrationEnter_retries_node.InnerText = "3";
                CalibrationEnter_node.AppendChild(CalibrationEnter_retries_node);

                #endregion 03-CALIB_ENTER

                #region 04-INCREMENT_PWM4MA

                XmlNode PWM_inc_4mA_node = doc.CreateElement("INCREMENT_PWM4MA");
                Commands_node.AppendChild(PWM_inc_4mA_node);

                XmlNode PWM_inc_4mA_command_node;
                XmlNode PWM_inc_4mA_timeout_node;
                XmlNode PWM_inc_4mA_retries_node;
                byte[] command_array5 = { 0x3A, 0x05, 0x00, 0x3F };
                PWM_inc_4mA_command_node = doc.CreateElement("COMMAND");
                PWM_inc_4mA_command_node.InnerText = Convert_ByteArray2String(command_array5);
                PWM_inc_4mA_node.AppendChild(PWM_inc_4mA_command_node);

                PWM_inc_4mA_timeout_node = doc.CreateElement("TIMEOUT");
                PWM_inc_4mA_timeout_node.InnerText = "500";
                PWM_inc_4mA_node.AppendChild(PWM_inc_4mA_timeout_node);

                PWM_inc_4mA_retries_node = doc.CreateElement("RETRIES");
                PWM_inc_4mA_retries_node.InnerText = "3";
                PWM_inc_4mA_node.AppendChild(PWM_inc_4mA_retries_node);

                #endregion 04-INCREMENT_PWM4MA
                #region 05-DECREMENT_PWM4MA

                XmlNode PWM_dec_4mA_node = doc.CreateElement("DECREMENT_PWM4MA");
                Commands_node.AppendChild(PWM_dec_4mA_node);

                XmlNode PWM_dec_4mA_command_node;
                XmlNode PWM_dec_4mA_timeout_node;
                XmlNode PWM_dec_4mA_retries_node;
                byte[] command_array6 = { 0x3A, 0x06, 0x00, 0x40 };
                PWM_dec_4mA_command_node = doc.CreateElement("COMMAND");
                PWM_dec_4mA_command_node.InnerText = Convert_ByteArray2String(command_array6);
                PWM_dec_4mA_node.AppendChild(PWM_dec_4mA_command_node);

                PWM_dec_4mA_timeout_node = doc.CreateElement("TIMEOUT");
                PWM_dec_4mA_timeout_node.InnerText = "500";
                PWM_dec_4mA_node.AppendChild(PWM_dec_4mA_timeout_node);

                PWM_dec_4mA_retries_node = doc.CreateElement("RETRIES");
                PWM_dec_4mA_retries_node.InnerText = "3";
                PWM_dec_4mA_node.AppendChild(PWM_dec_4mA_retries_node);

                #endregion 05-DECREMENT_PWM4MA
                #region 06-SAVE_CALIB_4MA

                XmlNode SAVE_CALIB_4MA_node = doc.CreateElement("SAVE_CALIB_4MA");
                Commands_node.AppendChild(SAVE_CALIB_4MA_node);

                XmlNode SAVE_CALIB_4MA_command_node;
                XmlNode SAVE_CALIB_4MA_timeout_node;
                XmlNode SAVE_CALIB_4MA_retries_node;
                byte[] command_array7 = { 0x3A, 0x07, 0x00, 0x41 };
                SAVE_CALIB_4MA_command_node = doc.CreateElement("COMMAND");
                SAVE_CALIB_4MA_command_node.InnerText = Convert_ByteArray2String(command_array7);
                SAVE_CALIB_4MA_node.AppendChild(SAVE_CALIB_4MA_command_node);

                SAVE_CALIB_4MA_timeout_node = doc.CreateElement("TIMEOUT");
                SAVE_CALIB_4MA_timeout_node.InnerText = "1000";
                SAVE_CALIB_4MA_node.AppendChild(SAVE_CALIB_4MA_timeout_node);

                SAVE_CALIB_4MA_retries_node = doc.CreateElement("RETRIES");
                SAVE_CALIB_4MA_retries_node.InnerText = "3";
                SAVE_CALIB_4MA_node.AppendChild(SAVE_CALIB_4MA_retries_node);

                #endregion 06-SAVE_CALIB_4MA
                #region 07-CALIB_EXIT

                XmlNode CALIB_EXIT_node = doc.CreateElement("CALIB_EXIT");
                Commands_node.AppendChild(CALIB_EXIT_node);

                XmlNode CALIB_EXIT_command_node;
                XmlNode CALIB_EXIT_timeout_node;
                XmlNode CALIB_EXIT_retries_node;
                byte[] command_array8 = { 0x3A, 0x08, 0x00, 0x42 };
                CALIB_EXIT_command_node = doc.CreateElement("COMMAND");
                CALIB_EXIT_command_node.InnerText = Convert_ByteArray2String(command_array8);
                CALIB_EXIT_node.AppendChild(CALIB_EXIT_command_node);


                CALIB_EXIT_timeout_node = doc.CreateElement("TIMEOUT");
                CALIB_EXIT_timeout_node.InnerText = "1000";
                CALIB_EXIT_node.AppendChild(CALIB_EXIT_timeout_node);

                CALIB_EXIT_retries_node = doc.CreateElement("RETRIES");
                CALIB_EXIT_retries_node.InnerText = "3";
                CALIB_EXIT_node.AppendChild(CALIB_EXIT_retries_node);

                #endregion 07-CALIB_EXIT
                #region 08-GET_TOTAL_INFO

                XmlNode GET_TOTAL_INFO_node = doc.CreateElement("GET_TOTAL_INFO");
                Commands_node.AppendChild(GET_TOTAL_INFO_node);

                XmlNode GET_TOTAL_INFO_command_node;
                XmlNode GET_TOTAL_INFO_timeout_node;
                XmlNode GET_TOTAL_INFO_retries_node;
                // Longer wait for the full configuration reply, which
                // Get_Configurations_From_Device expects to carry 66 payload bytes.
                byte[] command_array9 = { 0x3A, 0x09, 0x00, 0x43 };
                GET_TOTAL_INFO_command_node = doc.CreateElement("COMMAND");
                GET_TOTAL_INFO_command_node.InnerText = Convert_ByteArray2String(command_array9);
                GET_TOTAL_INFO_node.AppendChild(GET_TOTAL_INFO_command_node);

                GET_TOTAL_INFO_timeout_node = doc.CreateElement("TIMEOUT");
                GET_TOTAL_INFO_timeout_node.InnerText = "3000";
                GET_TOTAL_INFO_node.AppendChild(GET_TOTAL_INFO_timeout_node);

                GET_TOTAL_INFO_retries_node = doc.CreateElement("RETRIES");
                GET_TOTAL_INFO_retries_node.InnerText = "3";
                GET_TOTAL_INFO_node.AppendChild(GET_TOTAL_INFO_retries_node);

                #endregion 08-GET_TOTAL_INFO

                #region 09-SEND_CONFIG

                XmlNode SEND_CONFIG_node = doc.CreateElement("SEND_CONFIG");
                Commands_node.AppendChild(SEND_CONFIG_node);

                XmlNode SEND_CONFIG_command_node;
                XmlNode SEND_CONFIG_timeout_node;
                XmlNode SEND_CONFIG_retries_node;
                // Only the start and command bytes are stored here. Send_Configuration_to_Device
                // copies these two into a 70-byte frame, appends the length, payload and checksums
                // itself, and keeps this entry's timeout and retries.
                byte[] command_array10 = { 0x3A, 0x0A };
                SEND_CONFIG_command_node = doc.CreateElement("COMMAND");
                SEND_CONFIG_command_node.InnerText = Convert_ByteArray2String(command_array10);
                SEND_CONFIG_node.AppendChild(SEND_CONFIG_command_node);


                SEND_CONFIG_timeout_node = doc.CreateElement("TIMEOUT");
                SEND_CONFIG_timeout_node.InnerText = "3000";
                SEND_CONFIG_node.AppendChild(SEND_CONFIG_timeout_node);

                SEND_CONFIG_retries_node = doc.CreateElement("RETRIES");
                SEND_CONFIG_retries_node.InnerText = "3";
                SEND_CONFIG_node.AppendChild(SEND_CONFIG_retries_node);

                #endregion 09-SEND_CONFIG

                #region 10-GET_TEMP

                XmlNode GET_TEMP_node = doc.CreateElement("GET_TEMP");
                Commands_node.AppendChild(GET_TEMP_node);

                XmlNode GET_TEMP_command_node;
                XmlNode GET_TEMP_timeout_node;
                XmlNode GET_TEMP_retries_node;
                // Reply decoded by Get_Sensor_Temperature from the four bytes starting at index 3.
                byte[] command_array11 = { 0x3A, 0x0B, 0x00, 0x45 };
                GET_TEMP_command_node = doc.CreateElement("COMMAND");
                GET_TEMP_command_node.InnerText = Convert_ByteArray2String(command_array11);
                GET_TEMP_node.AppendChild(GET_TEMP_command_node);

                GET_TEMP_timeout_node = doc.CreateElement("TIMEOUT");
                GET_TEMP_timeout_node.InnerText = "2000";
                GET_TEMP_node.AppendChild(GET_TEMP_timeout_node);

                GET_TEMP_retries_node = doc.CreateElement("RETRIES");
                GET_TEMP_retries_node.InnerText = "3";
                GET_TEMP_node.AppendChild(GET_TEMP_retries_node);

                #endregion 10-GET_TEMP

                #region 11-GET_TEMP_CONT

                XmlNode GET_TEMP_CONT_node = doc.CreateElement("GET_TEMP_CONT");
                Commands_node.AppendChild(GET_TEMP_CONT_node);

                XmlNode GET_TEMP_CONT_command_node;
                XmlNode GET_TEMP_CONT_timeout_node;
                XmlNode GET_TEMP_CONT_retries_node;
                byte[] command_array12 = { 0x3A, 0x0C, 0x00, 0x46 };
                GET_TEMP_CONT_command_node = doc.CreateElement("COMMAND");
                GET_TEMP_CONT_command_node.InnerText = Convert_ByteArray2String(command_array12);
                GET_TEMP_CONT_node.AppendChild(GET_TEMP_CONT_command_node);

                GET_TEMP_CONT_timeout_node = doc.CreateElement("TIMEOUT");
                GET_TEMP_CONT_timeout_node.InnerText = "1000";
                GET_TEMP_CONT_node.AppendChild(GET_TEMP_CONT_timeout_node);

                GET_TEMP_CONT_retries_node = doc.CreateElement("RETRIES");
                GET_TEMP_CONT_retries_node.InnerText = "3";
                GET_TEMP_CONT_node.AppendChild(GET_TEMP_CONT_retries_node);

                #endregion 11-GET_TEMP_CONT

                #region 12-STOP_TEMP

                XmlNode STOP_TEMP_node = doc.CreateElement("STOP_TEMP");
                Commands_node.AppendChild(STOP_TEMP_node);

                XmlNode STOP_TEMP_command_node;
                XmlNode STOP_TEMP_timeout_node;
                XmlNode STOP_TEMP_retries_node;
                byte[] command_array13 = { 0x3A, 0x0D, 0x00, 0x47 };
                STOP_TEMP_command_node = doc.CreateElement("COMMAND");
                STOP_TEMP_command_node.InnerText = Convert_ByteArray2String(command_array13);
                STOP_TEMP_node.AppendChild(STOP_TEMP_command_node);

                STOP_TEMP_timeout_node = doc.CreateElement("TIMEOUT");
                STOP_TEMP_timeout_node.InnerText = "500";
                STOP_TEMP_node.AppendChild(STOP_TEMP_timeout_node);

                STOP_TEMP_retries_node = doc.CreateElement("RETRIES");
                STOP_TEMP_retries_node.InnerText = "3";
                STOP_TEMP_node.AppendChild(STOP_TEMP_retries_node);

                #endregion 12-STOP_TEMP

                #region 13-INCREMENT_PWM20MA

                XmlNode INCREMENT_PWM20MA_node = doc.CreateElement("INCREMENT_PWM20MA");
                Commands_node.AppendChild(INCREMENT_PWM20MA_node);

                XmlNode INCREMENT_PWM20MA_command_node;
                XmlNode INCREMENT_PWM20MA_timeout_node;
                XmlNode INCREMENT_PWM20MA_retries_node;
                byte[] command_array14 = { 0x3A, 0x0E, 0x00, 0x48 };
                INCREMENT_PWM20MA_command_node = doc.CreateElement("COMMAND");
                INCREMENT_PWM20MA_command_node.InnerText = Convert_ByteArray2String(command_array14);
                INCREMENT_PWM20MA_node.AppendChild(INCREMENT_PWM20MA_command_node);

                INCREMENT_PWM20MA_timeout_node = doc.CreateElement("TIMEOUT");
                INCREMENT_PWM20MA_timeout_node.InnerText = "500";
                INCREMENT_PWM20MA_node.AppendChild(INCREMENT_PWM20MA_timeout_node);

                INCREMENT_PWM20MA_retries_node = doc.CreateElement("RETRIES");
                INCREMENT_PWM20MA_retries_node.InnerText = "3";
                INCREMENT_PWM20MA_node.AppendChild(INCREMENT_PWM20MA_retries_node);

                #endregion 13-INCREMENT_PWM20MA

                #region 14-DECREMENT_PWM20MA

                XmlNode DECREMENT_PWM20MA_node = doc.CreateElement("DECREMENT_PWM20MA");
                Commands_node.AppendChild(DECREMENT_PWM20MA_node);

                XmlNode DECREMENT_PWM20MA_command_node;
                XmlNode DECREMENT_PWM20MA_timeout_node;
                XmlNode DECREMENT_PWM20MA_retries_node;
                byte[] command_array15 = { 0x3A, 0x0F, 0x00, 0x49 };
                DECREMENT_PWM20MA_command_node = doc.CreateElement("COMMAND");
                DECREMENT_PWM20MA_command_node.InnerText = Convert_ByteArray2String(command_array15);
                DECREMENT_PWM20MA_node.AppendChild(DECREMENT_PWM20MA_command_node);

                DECREMENT_PWM20MA_timeout_node = doc.CreateElement("TIMEOUT");
                DECREMENT_PWM20MA_timeout_node.InnerText = "500";
                DECREMENT_PWM20MA_node.AppendChild(DECREMENT_PWM20MA_timeout_node);

                DECREMENT_PWM20MA_retries_node = doc.CreateElement("RETRIES");
                DECREMENT_PWM20MA_retries_node.InnerText = "3";
                DECREMENT_PWM20MA_node.AppendChild(DECREMENT_PWM20MA_retries_node);

                #endregion 14-DECREMENT_PWM20MA

                #region 15-SAVE_CALIB_20MA

                XmlNode SAVE_CALIB_20MA_node = doc.CreateElement("SAVE_CALIB_20MA");
                Commands_node.AppendChild(SAVE_CALIB_20MA_node);

                XmlNode SAVE_CALIB_20MA_command_node;
                XmlNode SAVE_CALIB_20MA_timeout_node;
                XmlNode SAVE_CALIB_20MA_retries_node;
                byte[] command_array16 = { 0x3A, 0x10, 0x00, 0x4A };
                SAVE_CALIB_20MA_command_node = doc.CreateElement("COMMAND");
                SAVE_CALIB_20MA_command_node.InnerText = Convert_ByteArray2String(command_array16);
                SAVE_CALIB_20MA_node.AppendChild(SAVE_CALIB_20MA_command_node);

                SAVE_CALIB_20MA_timeout_node = doc.CreateElement("TIMEOUT");
                SAVE_CALIB_20MA_timeout_node.InnerText = "1000";
                SAVE_CALIB_20MA_node.AppendChild(SAVE_CALIB_20MA_timeout_node);

                SAVE_CALIB_20MA_retries_node = doc.CreateElement("RETRIES");
                SAVE_CALIB_20MA_retries_node.InnerText = "3";
                SAVE_CALIB_20MA_node.AppendChild(SAVE_CALIB_20MA_retries_node);

                #endregion 15-SAVE_CALIB_20MA

                #region 16-SAVE_USER_IDS

                XmlNode SAVE_USER_IDS_node = doc.CreateElement("SAVE_USER_IDS");
                Commands_node.AppendChild(SAVE_USER_IDS_node);

                XmlNode SAVE_USER_IDS_command_node;
                XmlNode SAVE_USER_IDS_timeout_node;
                XmlNode SAVE_USER_IDS_retries_node;
                // Like SEND_CONFIG, this entry stores only the start and command bytes, with no
                // length or checksum byte, unlike the four-byte entries.
                byte[] command_array17 = { 0x3A, 0x11 };
                SAVE_USER_IDS_command_node = doc.CreateElement("COMMAND");
                SAVE_USER_IDS_command_node.InnerText = Convert_ByteArray2String(command_array17);
                SAVE_USER_IDS_node.AppendChild(SAVE_USER_IDS_command_node);

                SAVE_USER_IDS_timeout_node = doc.CreateElement("TIMEOUT");
                SAVE_USER_IDS_timeout_node.InnerText = "500";
                SAVE_USER_IDS_node.AppendChild(SAVE_USER_IDS_timeout_node);

                SAVE_USER_IDS_retries_node = doc.CreateElement("RETRIES");
                SAVE_USER_IDS_retries_node.InnerText = "3";
                SAVE_USER_IDS_node.AppendChild(SAVE_USER_IDS_retries_node);

                #endregion 16-SAVE_USER_IDS

                #region 17-READ_USER_IDS

                XmlNode READ_USER_IDS_node = doc.CreateElement("READ_USER_IDS");
                Commands_node.AppendChild(READ_USER_IDS_node);

                XmlNode READ_USER_IDS_command_node;
                XmlNode READ_USER_IDS_timeout_node;
                XmlNode READ_USER_IDS_retries_node;
                byte[] command_array18 = { 0x3A, 0x12, 0x00, 0x4C };
                READ_USER_IDS_command_node = doc.CreateElement("COMMAND");
                READ_USER_IDS_command_node.InnerText = Convert_ByteArray2String(command_array18);
                READ_USER_IDS_node.AppendChild(READ_USER_IDS_command_node);

                READ_USER_IDS_timeout_node = doc.CreateElement("TIMEOUT");
                READ_USER_IDS_timeout_node.InnerText = "500";
                READ_USER_IDS_node.AppendChild(READ_USER_IDS_timeout_node);

                READ_USER_IDS_retries_node = doc.CreateElement("RETRIES");
                READ_USER_IDS_retries_node.InnerText = "3";
                READ_USER_IDS_node.AppendChild(READ_USER_IDS_retries_node);

                #endregion 17-READ_USER_IDS

                #region 18-MEASURE_RES_CABLE

                XmlNode MEASURE_RES_CABLE_node = doc.CreateElement("MEASURE_RES_CABLE");
                Commands_node.AppendChild(MEASURE_RES_CABLE_node);

                XmlNode MEASURE_RES_CABLE_command_node;
                XmlNode MEASURE_RES_CABLE_timeout_node;
                XmlNode MEASURE_RES_CABLE_retries_node;
                // Reply decoded by Get_Cable_Resistance in the same four-byte, hundredths format
                // as GET_TEMP.
                byte[] command_array19 = { 0x3A, 0x13, 0x00, 0x4D };
                MEASURE_RES_CABLE_command_node = doc.CreateElement("COMMAND");
                MEASURE_RES_CABLE_command_node.InnerText = Convert_ByteArray2String(command_array19);
                MEASURE_RES_CABLE_node.AppendChild(MEASURE_RES_CABLE_command_node);

                MEASURE_RES_CABLE_timeout_node = doc.CreateElement("TIMEOUT");
                MEASURE_RES_CABLE_timeout_node.InnerText = "2000";
                MEASURE_RES_CABLE_node.AppendChild(MEASURE_RES_CABLE_timeout_node);

                MEASURE_RES_CABLE_retries_node = doc.CreateElement("RETRIES");
                MEASURE_RES_CABLE_retries_node.InnerText = "3";
                MEASURE_RES_CABLE_node.AppendChild(MEASURE_RES_CABLE_retries_node);

                #endregion 18-MEASURE_RES_CABLE
                #region 19-WRITE_TEST_RESULT

                XmlNode WRITE_TEST_RESULT_node = doc.CreateElement("WRITE_TEST_RESULT");
                Commands_node.AppendChild(WRITE_TEST_RESULT_node);

                XmlNode WRITE_TEST_RESULT_command_node;
                XmlNode WRITE_TEST_RESULT_timeout_node;
                XmlNode WRITE_TEST_RESULT_retries_node;
                byte[] command_array20 = { 0x3A, 0x14, 0x00, 0x4E };
                WRITE_TEST_RESULT_command_node = doc.CreateElement("COMMAND");
                WRITE_TEST_RESULT_command_node.InnerText = Convert_ByteArray2String(command_array20);
                WRITE_TEST_RESULT_node.AppendChild(WRITE_TEST_RESULT_command_node);

                WRITE_TEST_RESULT_timeout_node = doc.CreateElement("TIMEOUT");
                WRITE_TEST_RESULT_timeout_node.InnerText = "1000";
                WRITE_TEST_RESULT_node.AppendChild(WRITE_TEST_RESULT_timeout_node);

                WRITE_TEST_RESULT_retries_node = doc.CreateElement("RETRIES");
                WRITE_TEST_RESULT_retries_node.InnerText = "3";
                WRITE_TEST_RESULT_node.AppendChild(WRITE_TEST_RESULT_retries_node);

                #endregion 19-WRITE_TEST_RESULT
                #region 20-WRITE_TEST_DATE

                XmlNode WRITE_TEST_DATE_node = doc.CreateElement("WRITE_TEST_DATE");
                Commands_node.AppendChild(WRITE_TEST_DATE_node);

                XmlNode WRITE_TEST_DATE_command_node;
                XmlNode WRITE_TEST_DATE_timeout_node;
                XmlNode WRITE_TEST_DATE_retries_node;
                // Also only a start and command byte, with no length or checksum.
                byte[] command_array21 = { 0x3A, 0x15 };
                WRITE_TEST_DATE_command_node = doc.CreateElement("COMMAND");
                WRITE_TEST_DATE_command_node.InnerText = Convert_ByteArray2String(command_array21);
                WRITE_TEST_DATE_node.AppendChild(WRITE_TEST_DATE_command_node);

                WRITE_TEST_DATE_timeout_node = doc.CreateElement("TIMEOUT");
                WRITE_TEST_DATE_timeout_node.InnerText = "1000";
                WRITE_TEST_DATE_node.AppendChild(WRITE_TEST_DATE_timeout_node);

                WRITE_TEST_DATE_retries_node = doc.CreateElement("RETRIES");
                WRITE_TEST_DATE_retries_node.InnerText = "3";
                WRITE_TEST_DATE_node.AppendChild(WRITE_TEST_DATE_retries_node);

                #endregion 20-WRITE_TEST_DATE

                #region 21-CALIB_VOLTAGE_REF

                XmlNode CALIB_VOLTAGE_REF_node = doc.CreateElement("CALIB_VOLTAGE_REF");
                Commands_node.AppendChild(CALIB_VOLTAGE_REF_node);

                XmlNode CALIB_VOLTAGE_REF_command_node;
                XmlNode CALIB_VOLTAGE_REF_timeout_node;
                XmlNode CALIB_VOLTAGE_REF_retries_node;
                byte[] command_array22 = { 0x3A, 0x16, 0x00, 0x50 };
                CALIB_VOLTAGE_REF_command_node = doc.CreateElement("COMMAND");
                CALIB_VOLTAGE_REF_command_node.InnerText = Convert_ByteArray2String(command_array22);
                CALIB_VOLTAGE_REF_node.AppendChild(CALIB_VOLTAGE_REF_command_node);

                CALIB_VOLTAGE_REF_timeout_node = doc.CreateElement("TIMEOUT");
                CALIB_VOLTAGE_REF_timeout_node.InnerText = "1000";
                CALIB_VOLTAGE_REF_node.AppendChild(CALIB_VOLTAGE_REF_timeout_node);

                CALIB_VOLTAGE_REF_retries_node = doc.CreateElement("RETRIES");
                CALIB_VOLTAGE_REF_retries_node.InnerText = "3";
                CALIB_VOLTAGE_REF_node.AppendChild(CALIB_VOLTAGE_REF_retries_node);

                #endregion 21-CALIB_VOLTAGE_REF
                #region 22-LOAD_DEFAULT

                XmlNode LOAD_DEFAULT_node = doc.CreateElement("LOAD_DEFAULT");
                Commands_node.AppendChild(LOAD_DEFAULT_node);

                XmlNode LOAD_DEFAULT_command_node;
                XmlNode LOAD_DEFAULT_timeout_node;
                XmlNode LOAD_DEFAULT_retries_node;
                // Sent by Load_default_settings, which uses only whether a validated reply came
                // back.
                byte[] command_array23 = { 0x3A, 0x17, 0x00, 0x51 };
                LOAD_DEFAULT_command_node = doc.CreateElement("COMMAND");
                LOAD_DEFAULT_command_node.InnerText = Convert_ByteArray2String(command_array23);
                LOAD_DEFAULT_node.AppendChild(LOAD_DEFAULT_command_node);

                LOAD_DEFAULT_timeout_node = doc.CreateElement("TIMEOUT");
                LOAD_DEFAULT_timeout_node.InnerText = "1000";
                LOAD_DEFAULT_node.AppendChild(LOAD_DEFAULT_timeout_node);

                LOAD_DEFAULT_retries_node = doc.CreateElement("RETRIES");
                LOAD_DEFAULT_retries_node.InnerText = "3";
                LOAD_DEFAULT_node.AppendChild(LOAD_DEFAULT_retries_node);

                #endregion 22-LOAD_DEFAULT

                #region 23-CALIB_ADC_POINT_1

                XmlNode CALIB_ADC_POINT_1_node = doc.CreateElement("CALIB_ADC_POINT_1");
                Commands_node.AppendChild(CALIB_ADC_POINT_1_node);

                XmlNode CALIB_ADC_POINT_1_command_node;
                XmlNode CALIB_ADC_POINT_1_timeout_node;
                XmlNode CALIB_ADC_POINT_1_retries_node;
                // The four CALIB_ADC_POINT entries get 5000 ms per attempt, the longest wait in
                // this table.
                byte[] command_array24 = { 0x3A, 0x24, 0x00, 0x5E };
                CALIB_ADC_POINT_1_command_node = doc.CreateElement("COMMAND");
                CALIB_ADC_POINT_1_command_node.InnerText = Convert_ByteArray2String(command_array24);
                CALIB_ADC_POINT_1_node.AppendChild(CALIB_ADC_POINT_1_command_node);

                CALIB_ADC_POINT_1_timeout_node = doc.CreateElement("TIMEOUT");
                CALIB_ADC_POINT_1_timeout_node.InnerText = "5000";
                CALIB_ADC_POINT_1_node.AppendChild(CALIB_ADC_POINT_1_timeout_node);

                CALIB_ADC_POINT_1_retries_node = doc.CreateElement("RETRIES");
                CALIB_ADC_POINT_1_retries_node.InnerText = "3";
                CALIB_ADC_POINT_1_node.AppendChild(CALIB_ADC_POINT_1_retries_node);

                #endregion 23-CALIB_ADC_POINT_1
                #region 24-CALIB_ADC_POINT_2

                XmlNode CALIB_ADC_POINT_2_node = doc.CreateElement("CALIB_ADC_POINT_2");
                Commands_node.AppendChild(CALIB_ADC_POINT_2_node);

                XmlNode CALIB_ADC_POINT_2_command_node;
                XmlNode CALIB_ADC_POINT_2_timeout_node;
                XmlNode CALIB_ADC_POINT_2_retries_node;
                byte[] command_array25 = { 0x3A, 0x25, 0x00, 0x5F };
                CALIB_ADC_POINT_2_command_node = doc.CreateElement("COMMAND");
                CALIB_ADC_POINT_2_command_node.InnerText = Convert_ByteArray2String(command_array25);
                CALIB_ADC_POINT_2_node.AppendChild(CALIB_ADC_POINT_2_command_node);

                CALIB_ADC_POINT_2_timeout_node = doc.CreateElement("TIMEOUT");
                CALIB_ADC_POINT_2_timeout_node.InnerText = "5000";
                CALIB_ADC_POINT_2_node.AppendChild(CALIB_ADC_POINT_2_timeout_node);

                CALIB_ADC_POINT_2_retries_node = doc.CreateElement("RETRIES");
                CALIB_ADC_POINT_2_retries_node.InnerText = "3";
                CALIB_ADC_POINT_2_node.AppendChild(CALIB_ADC_POINT_2_retries_node);

                #endregion 24-CALIB_ADC_POINT_2

                #region 25-CALIB_ADC_POINT_3

                XmlNode CALIB_ADC_POINT_3_node = doc.CreateElement("CALIB_ADC_POINT_3");
                Commands_node.AppendChild(CALIB_ADC_POINT_3_node);

                XmlNode CALIB_ADC_POINT_3_command_node;
                XmlNode CALIB_ADC_POINT_3_timeout_node;
                XmlNode CALIB_ADC_POINT_3_retries_node;
                byte[] command_array26 = { 0x3A, 0x26, 0x00, 0x60 };
                CALIB_ADC_POINT_3_command_node = doc.CreateElement("COMMAND");
                CALIB_ADC_POINT_3_command_node.InnerText = Convert_ByteArray2String(command_array26);
                CALIB_ADC_POINT_3_node.AppendChild(CALIB_ADC_POINT_3_command_node);

                CALIB_ADC_POINT_3_timeout_node = doc.CreateElement("TIMEOUT");
                CALIB_ADC_POINT_3_timeout_node.InnerText = "5000";
                CALIB_ADC_POINT_3_node.AppendChild(CALIB_ADC_POINT_3_timeout_node);

                CALIB_ADC_POINT_3_retries_node = doc.CreateElement("RETRIES");
                CALIB_ADC_POINT_3_retries_node.InnerText = "3";
                CALIB_ADC_POINT_3_node.AppendChild(CALIB_ADC_POINT_3_retries_node);

                #endregion 25-CALIB_ADC_POINT_3

                #region 26-CALIB_ADC_POINT_4

                XmlNode CALIB_ADC_POINT_4_node = doc.CreateElement("CALIB_ADC_POINT_4");
                Commands_node.AppendChild(CALIB_ADC_POINT_4_node);

                XmlNode CALIB_ADC_POINT_4_command_node;
                XmlNode CALIB_ADC_POINT_4_timeout_node;
                XmlNode CALIB_ADC_POINT_4_retries_node;
                byte[] command_array27 = { 0x3A, 0x27, 0x00, 0x61 };
                CALIB_ADC_POINT_4_command_node = doc.CreateElement("COMMAND");
                CALIB_ADC_POINT_4_command_node.InnerText = Convert_ByteArray2String(command_array27);
                CALIB_ADC_POINT_4_node.AppendChild(CALIB_ADC_POINT_4_command_node);

                CALIB_ADC_POINT_4_timeout_node = doc.CreateElement("TIMEOUT");
                CALIB_ADC_POINT_4_timeout_node.InnerText = "5000";
                CALIB_ADC_POINT_4_node.AppendChild(CALIB_ADC_POINT_4_timeout_node);

                CALIB_ADC_POINT_4_retries_node = doc.CreateElement("RETRIES");
                CALIB_ADC_POINT_4_retries_node.InnerText = "3";
                CALIB_ADC_POINT_4_node.AppendChild(CALIB_ADC_POINT_4_retries_node);

                #endregion 26-CALIB_ADC_POINT_4



                // Written only after the whole tree is built, so an exception earlier leaves no
                // new file on disk.
                doc.Save(FileName);
            }
            catch (Exception erro)
            {
                // The error is reported but not rethrown, and the constructor carries on. Later
                // reads of a missing settings file show their own message boxes and return zeros,
                // English or an empty command.
                MessageBox.Show(erro.Message, "Creating Settings.xml", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Writes the English string table. Every entry is a direct child of ROOT: its element name
        /// is the key passed to Get_Translation_Phrase, and its text is what is shown. The
        /// Portuguese and Spanish builders produce the same kind of table. Version handling is the
        /// same as in Create_Settings_File.
        /// </summary>
        private void Create_English_File(string FileName)
        {
            try
            {
                if (File.Exists(FileName))
                {
                    string fileVersion = Get_Version_File(FileName);
                    if (AssemblyVersion == fileVersion)
                        return;
                    File.Delete(FileName);
                }

                XmlDocument doc = new XmlDocument();
                XmlNode node = doc.CreateXmlDeclaration("1.0", "UTF-16", null);
                doc.AppendChild(node);

                XmlNode Root = doc.CreateElement("ROOT");
                doc.AppendChild(Root);

                #region VERSION

                XmlNode Version_node = doc.CreateElement("VERSION");
                Version_node.InnerText = AssemblyVersion;
                Root.AppendChild(Version_node);

                #endregion VERSION

                #region MENUS

                // Keys are compared by exact, case-sensitive element name, so asking for
                // Open_Config instead of OPEN_CONFIG returns an empty string.
                XmlNode Open_node = doc.CreateElement("OPEN_CONFIG");
                Open_node.InnerText = "Open";
                Root.AppendChild(Open_node);

                XmlNode Save_node = doc.CreateElement("SAVE_CONFIG");
                Save_node.InnerText = "Save";
                Root.AppendChild(Save_node);

                XmlNode SaveAs_node = doc.CreateElement("SAVE_CONFIG_AS");
                SaveAs_node.InnerText = "Save As";
                Root.AppendChild(SaveAs_node);

                XmlNode Close_node = doc.CreateElement("CLOSE");
                Close_node.InnerText = "End";
                Root.AppendChild(Close_node);

                XmlNode Tools_node = doc.CreateElement("TOOLS");
                Tools_node.InnerText = "Tools";
                Root.AppendChild(Tools_node);

                XmlNode Device_menu_node = doc.CreateElement("GET_CONFIG");
                Device_menu_node.InnerText = "Read Configuration";
                Root.AppendChild(Device_menu_node);

                Device_menu_node = doc.CreateElement("SEND_CONFIG");
                Device_menu_node.InnerText = "Write Configuration";
                Root.AppendChild(Device_menu_node);

                Device_menu_node = doc.CreateElement("SEARCH_CONNECT");
                Device_menu_node.InnerText = "Search and Connect";
                Root.AppendChild(Device_menu_node);

                XmlNode Transmitter_Calibration_node = doc.CreateElement("TRANS_CALIB");
                Transmitter_Calibration_node.InnerText = "Transmitter Calibration";
                Root.AppendChild(Transmitter_Calibration_node);

                #endregion MENUS

                #region GENERIC_STRINGS

                // General labels. UNIT_DEGREES, CURRENT_UNITS and OHMS_UNITS hold unit symbols
                // rather than words, and each language file repeats them.
                XmlNode configuration_node = doc.CreateElement("CONFIGURATION");
                configuration_node.InnerText = "Configuration";
                Root.AppendChild(configuration_node);

                XmlNode user_id = doc.CreateElement("TRANS_DESCRI");
                user_id.InnerText = "Transmitter Description";
                Root.AppendChild(user_id);

                XmlNode refresh_node = doc.CreateElement("REFRESH_TIME");
                refresh_node.InnerText = "Refresh Time";
                Root.AppendChild(refresh_node);

                XmlNode sensor_node = doc.CreateElement("SENSOR_TYPE");
                sensor_node.InnerText = "Sensor Type";
                Root.AppendChild(sensor_node);

                XmlNode Input_node = doc.CreateElement("INPUT_CONFIG");
                Input_node.InnerText = "Input Configurations";
                Root.AppendChild(Input_node);

                XmlNode Output_node = doc.CreateElement("OUTPUT_CONFIG");
                Output_node.InnerText = "Output Configurations";
                Root.AppendChild(Output_node);

                XmlNode Temp_min_node = doc.CreateElement("TEMP_MIN");
                Temp_min_node.InnerText = "Temperature Min.";
                Root.AppendChild(Temp_min_node);

                XmlNode Temp_max_node = doc.CreateElement("TEMP_MAX");
                Temp_max_node.InnerText = "Temperature Max.";
                Root.AppendChild(Temp_max_node);

                XmlNode temp_units_node = doc.CreateElement("UNIT_DEGREES");
                temp_units_node.InnerText = "ºC";
                Root.AppendChild(temp_units_node);

                XmlNode ohms_node = doc.CreateElement("RESIST_WIRES");
                ohms_node.InnerText = "Resistance of the Wires";
                Root.AppendChild(ohms_node);

                XmlNode measure_node = doc.CreateElement("MEASURE");
                measure_node.InnerText = "Measure";
                Root.AppendChild(measure_node);

                XmlNode Current_max_node = doc.CreateElement("CURRENT_MAX");
                Current_max_node.InnerText = "Current Max.";
                Root.AppendChild(Current_max_node);

                XmlNode Current_min_node = doc.CreateElement("CURRENT_MIN");
                Current_min_node.InnerText = "Current Min.";
                Root.AppendChild(Current_min_node);

                XmlNode invert_node = doc.CreateElement("INVERT_OUTPUT");
                invert_node.InnerText = "Invert Output";
                Root.AppendChild(invert_node);

                XmlNode Current_err_min_node = doc.CreateElement("DOWN_ERROR");
                Current_err_min_node.InnerText = "Lower Limit";
                Root.AppendChild(Current_err_min_node);

                XmlNode Current_err_max_node = doc.CreateElement("UP_ERROR");
                Current_err_max_node.InnerText = "Upper Limit";
                Root.AppendChild(Current_err_max_node);

                XmlNode Namur_standard_node = doc.CreateElement("NAMUR_STANDARD");
                Namur_standard_node.InnerText = "Namur NE43";
                Root.AppendChild(Namur_standard_node);

                XmlNode current_units_node = doc.CreateElement("CURRENT_UNITS");
                current_units_node.InnerText = "mA";
                Root.AppendChild(current_units_node);

                // Display names for the PROBES entries. Get_Sensor_Probes turns THERMOCOUPLE_J
                // into Thermocouple J, and Get_Temperature_Limits finds THERMOCOUPLE_J again by
                // matching that exact text. No earlier element in this table may therefore carry
                // the same text as a sensor name.
                XmlNode Thermocouple_J_node = doc.CreateElement("THERMOCOUPLE_J");
                Thermocouple_J_node.InnerText = "Thermocouple J";
                Root.AppendChild(Thermocouple_J_node);

                XmlNode Thermocouple_K_node = doc.CreateElement("THERMOCOUPLE_K");
                Thermocouple_K_node.InnerText = "Thermocouple K";
                Root.AppendChild(Thermocouple_K_node);

                XmlNode Thermocouple_S_node = doc.CreateElement("THERMOCOUPLE_S");
                Thermocouple_S_node.InnerText = "Thermocouple S";
                Root.AppendChild(Thermocouple_S_node);

                XmlNode Thermocouple_R_node = doc.CreateElement("THERMOCOUPLE_R");
                Thermocouple_R_node.InnerText = "Thermocouple R";
                Root.AppendChild(Thermocouple_R_node);

                XmlNode Thermocouple_T_node = doc.CreateElement("THERMOCOUPLE_T");
                Thermocouple_T_node.InnerText = "Thermocouple T";
                Root.AppendChild(Thermocouple_T_node);

                XmlNode Thermocouple_B_node = doc.CreateElement("THERMOCOUPLE_B");
                Thermocouple_B_node.InnerText = "Thermocouple B";
                Root.AppendChild(Thermocouple_B_node);

                XmlNode Thermocouple_N_node = doc.CreateElement("THERMOCOUPLE_N");
                Thermocouple_N_node.InnerText = "Thermocouple N";
                Root.AppendChild(Thermocouple_N_node);

                XmlNode Thermocouple_E_node = doc.CreateElement("THERMOCOUPLE_E");
                Thermocouple_E_node.InnerText = "Thermocouple E";
                Root.AppendChild(Thermocouple_E_node);

                XmlNode ohms_units_node = doc.CreateElement("OHMS_UNITS");
                ohms_units_node.InnerText = "ohms";
                Root.AppendChild(ohms_units_node);

                XmlNode start_node = doc.CreateElement("START");
                start_node.InnerText = "Start";
                Root.AppendChild(start_node);

                XmlNode restart_node = doc.CreateElement("RESTART");
                restart_node.InnerText = "ReStart";
                Root.AppendChild(restart_node);

                XmlNode title_node = doc.CreateElement("ADJUST_CURRENT");
                title_node.InnerText = "Adjust Current";
                Root.AppendChild(title_node);

                XmlNode btn_inc_node = doc.CreateElement("INCREMENT");
                btn_inc_node.InnerText = "Increment";
                Root.AppendChild(btn_inc_node);

                XmlNode btn_dec_node = doc.CreateElement("DECREMENT");
                btn_dec_node.InnerText = "Decrement";
                Root.AppendChild(btn_dec_node);

                XmlNode title_Commands_node = doc.CreateElement("COMMANDS");
                title_Commands_node.InnerText = "Commands";
                Root.AppendChild(title_Commands_node);

                XmlNode btn_save_node = doc.CreateElement("SAVE");
                btn_save_node.InnerText = "Save";
                Root.AppendChild(btn_save_node);

                XmlNode curr_inc_node = doc.CreateElement("CURRENT_INCREMENTED");
                curr_inc_node.InnerText = "Current Incremented";
                Root.AppendChild(curr_inc_node);

                XmlNode curr_not_inc_node = doc.CreateElement("CURRENT_NOT_INCREMENTED");
                curr_not_inc_node.InnerText = "Current Not Incremented. Please Retry...";
                Root.AppendChild(curr_not_inc_node);

                XmlNode curr_dec_node = doc.CreateElement("CURRENT_DECREMENTED");
                curr_dec_node.InnerText = "Current Decremented";
                Root.AppendChild(curr_dec_node);

                XmlNode curr_not_dec_node = doc.CreateElement("CURRENT_NOT_DECREMENTED");
                curr_not_dec_node.InnerText = "Current Not Decremented. Please Retry...";
                Root.AppendChild(curr_not_dec_node);

                XmlNode calib_started_node = doc.CreateElement("CALIB_STARTED");
                calib_started_node.InnerText = "Calibration Started";
                Root.AppendChild(calib_started_node);

                XmlNode not_calib_started_node = doc.CreateElement("CALIB_NOT_STARTED");
                not_calib_started_node.InnerText = "Calibration Not Started. Please Retry...";
                Root.AppendChild(not_calib_started_node);

                XmlNode calib_saved_node = doc.CreateElement("CALIB_SAVED");
                calib_saved_node.InnerText = "Calibration Saved";
                Root.AppendChild(calib_saved_node);

                XmlNode not_calib_saved_node = doc.CreateElement("CALIB_NOT_SAVED");
                not_calib_saved_node.InnerText = "Calibration Not Saved. Please Retry...";
                Root.AppendChild(not_calib_saved_node);

                XmlNode calib_ended_node = doc.CreateElement("CALIB_ENDED");
                calib_ended_node.InnerText = "Calibration donne";
                Root.AppendChild(calib_ended_node);

                XmlNode not_calib_ended_node = doc.CreateElement("CALIB_NOT_ENDED");
                not_calib_ended_node.InnerText = "Calibration not ended. Please retry...";
                Root.AppendChild(not_calib_ended_node);

                XmlNode calib_step1_node = doc.CreateElement("CALIB_STEP_1");
                calib_step1_node.InnerText = "Step 1 of 2 - Calibrating 4mA";
                Root.AppendChild(calib_step1_node);

                XmlNode calib_step2_node = doc.CreateElement("CALIB_STEP_2");
                calib_step2_node.InnerText = "Step 2 of 2 - Calibrating 20mA";
                Root.AppendChild(calib_step2_node);

                XmlNode offset_node = doc.CreateElement("CURRENT_OFFSET");
                offset_node.InnerText = "Current Offset";
                Root.AppendChild(offset_node);

                XmlNode millivolts_node = doc.CreateElement("MILIVOLTS");
                millivolts_node.InnerText = "mV";
                Root.AppendChild(millivolts_node);

                XmlNode res_max_node = doc.CreateElement("RES_MAX");
                res_max_node.InnerText = "Resistance Max.";
                Root.AppendChild(res_max_node);

                XmlNode res_min_node = doc.CreateElement("RES_MIN");
                res_min_node.InnerText = "Resistance Min.";
                Root.AppendChild(res_min_node);

                XmlNode tens_max_node = doc.CreateElement("TENS_MAX");
                tens_max_node.InnerText = "Tension Max.";
                Root.AppendChild(tens_max_node);

                XmlNode tens_min_node = doc.CreateElement("TENS_MIN");
                tens_min_node.InnerText = "Tension Min.";
                Root.AppendChild(tens_min_node);

                XmlNode get_temp_n = doc.CreateElement("GET_TEMPERATURE");
                get_temp_n.InnerText = "Read Temperature";
                Root.AppendChild(get_temp_n);

                XmlNode get_mv_n = doc.CreateElement("GET_MILIVOLTS");
                get_mv_n.InnerText = "Read MiliVolts";
                Root.AppendChild(get_mv_n);

                XmlNode get_ohm_n = doc.CreateElement("GET_RESISTANCE");
                get_ohm_n.InnerText = "Read Resistance";
                Root.AppendChild(get_ohm_n);
                #endregion GENERIC_STRINGS

                #region MESSAGE_BOX

                // Message box texts. The key GET_DEVICE_INFO here is separate from the command
                // element of the same name in the settings file, because the two are read from
                // different files.
                XmlNode WARNING = doc.CreateElement("WARNING");
                WARNING.InnerText = "Warning";
                Root.AppendChild(WARNING);

                XmlNode GET_DEVICE_INFO_n = doc.CreateElement("GET_DEVICE_INFO");
                GET_DEVICE_INFO_n.InnerText = "No device found. Please verify if your device is connected correctly. If the problem persist, please contact your product supplier.";
                Root.AppendChild(GET_DEVICE_INFO_n);

                XmlNode mount_command_n = doc.CreateElement("SEND_CONFIG");
                mount_command_n.InnerText = "Sending configuration failed. Please retry. If the problem persist, please contact your product supplier.";
                Root.AppendChild(mount_command_n);

                XmlNode answer_error_n = doc.CreateElement("COMUNICATION_ERROR");
                answer_error_n.InnerText = "Comunication Error.";
                Root.AppendChild(answer_error_n);

                #endregion MESSAGE_BOX

                #region BUTTONS

                XmlNode Btn_Connect_n = doc.CreateElement("BTN_CONNECT");
                Btn_Connect_n.InnerText = "Connect";
                Root.AppendChild(Btn_Connect_n);

                XmlNode Btn_Read_n = doc.CreateElement("BTN_READ");
                Btn_Read_n.InnerText = "Read Device";
                Root.AppendChild(Btn_Read_n);

                XmlNode Btn_Write_n = doc.CreateElement("BTN_WRITE");
                Btn_Write_n.InnerText = "Write Device";
                Root.AppendChild(Btn_Write_n);

                XmlNode Btn_PDF_n = doc.CreateElement("BTN_PDF");
                Btn_PDF_n.InnerText = "Report";
                Root.AppendChild(Btn_PDF_n);

                XmlNode Btn_LoadDef_n = doc.CreateElement("BTN_LOAD_DEF");
                Btn_LoadDef_n.InnerText = "Load Default";
                Root.AppendChild(Btn_LoadDef_n);

                XmlNode Btn_Calib = doc.CreateElement("BTN_CALIB");
                Btn_Calib.InnerText = "Calibration";
                Root.AppendChild(Btn_Calib);

                #endregion BUTTONS

                #region TOOLTIPS

                // These are stored with a trailing colon and space, so appending a value gives
                // text such as Maximum: 1200.
                XmlNode limits = doc.CreateElement("PARAMETER");
                limits.InnerText = "Limits: ";
                Root.AppendChild(limits);

                XmlNode max = doc.CreateElement("MAXIMUM");
                max.InnerText = "Maximum: ";
                Root.AppendChild(max);

                XmlNode min = doc.CreateElement("MINIMUM");
                min.InnerText = "Minimum: ";
                Root.AppendChild(min);

                XmlNode tip_open = doc.CreateElement("TOOLTIP_OPEN");
                tip_open.InnerText = "Click to open a saved configuration";
                Root.AppendChild(tip_open);

                XmlNode tip_save = doc.CreateElement("TOOLTIP_SAVE");
                tip_save.InnerText = "Click to save the current configuration";
                Root.AppendChild(tip_save);

                XmlNode tip_save_as = doc.CreateElement("TOOLTIP_SAVE_AS");
                tip_save_as.InnerText = "Click to save the current configuration at diferent file";
                Root.AppendChild(tip_save_as);

                XmlNode tips_read_config = doc.CreateElement("TOOLTIP_READ");
                tips_read_config.InnerText = "Click to read configurations from the device";
                Root.AppendChild(tips_read_config);

                XmlNode tips_write_config = doc.CreateElement("TOOLTIP_WRITE");
                tips_write_config.InnerText = "Click to write configurations to device";
                Root.AppendChild(tips_write_config);

                XmlNode tips_PDF = doc.CreateElement("TOOLTIP_PDF");
                tips_PDF.InnerText = "Click to generate the configuration report.";
                Root.AppendChild(tips_PDF);

                XmlNode tips_Load_Default = doc.CreateElement("TOOLTIP_LOAD_DEFAULT");
                tips_Load_Default.InnerText = "Click to load default factory settings";
                Root.AppendChild(tips_Load_Default);

                XmlNode tip_user_id = doc.CreateElement("TOOLTIP_DESC");
                tip_user_id.InnerText = "String descriptor of transmitter";
                Root.AppendChild(tip_user_id);

                XmlNode tip_refresh_time = doc.CreateElement("TOOLTIP_REFRESH");
                tip_refresh_time.InnerText = "Time in miliseconds to update the Transmitter output";
                Root.AppendChild(tip_refresh_time);

                XmlNode tip_sensor = doc.CreateElement("TOOLTIP_SENSOR");
                tip_sensor.InnerText = "Choose the temperature sensor";
                Root.AppendChild(tip_sensor);

                XmlNode tips_Temperature = doc.CreateElement("TOOLTIP_TEMPERATURE");
                tips_Temperature.InnerText = "Operating Temperature range";
                Root.AppendChild(tips_Temperature);

                XmlNode tips_milivolts = doc.CreateElement("TOOLTIP_MILIVOLTS");
                tips_milivolts.InnerText = "Operating Milivolts range";
                Root.AppendChild(tips_milivolts);

                XmlNode tips_ohms = doc.CreateElement("TOOLTIP_RESISTANCE");
                tips_ohms.InnerText = "Operating Resistance range";
                Root.AppendChild(tips_ohms);

                XmlNode tips_ohms_cable = doc.CreateElement("TOOLTIP_OHMS");
                tips_ohms_cable.InnerText = "Click on Measure button to measure the cable resistance.";
                Root.AppendChild(tips_ohms_cable);

                XmlNode tips_ohms_btn_measure = doc.CreateElement("TOOLTIP_BTN_MEASURE_OHMS");
                tips_ohms_btn_measure.InnerText = "Click to measure the cable resistance.";
                Root.AppendChild(tips_ohms_btn_measure);

                XmlNode tips_temperature_btn_measure = doc.CreateElement("TOOLTIP_BTN_MEASURE_TEMP");
                tips_temperature_btn_measure.InnerText = "Click to measure sensor temperature.";
                Root.AppendChild(tips_temperature_btn_measure);

                XmlNode tips_temperature_txt_measure = doc.CreateElement("TOOLTIP_TXT_TEMP");
                tips_temperature_txt_measure.InnerText = "Click on the button to measure sensor temperature.";
                Root.AppendChild(tips_temperature_txt_measure);

                XmlNode tip_current = doc.CreateElement("TOOLTIP_CURR");
                tip_current.InnerText = "Current Output range";
                Root.AppendChild(tip_current);

                XmlNode tip_invert = doc.CreateElement("TOOLTIP_INVERT");
                tip_invert.InnerText = "Toggle the output current mode.";
                Root.AppendChild(tip_invert);

                XmlNode tip_offset = doc.CreateElement("TOOLTIP_CURR_OFFSET");
                tip_offset.InnerText = "Current output offset in mA.";
                Root.AppendChild(tip_offset);

                XmlNode tip_current_error = doc.CreateElement("TOOLTIP_ERROR");
                tip_current_error.InnerText = "Current when sensor is below of the operation range.";
                Root.AppendChild(tip_current_error);

                XmlNode tip_current_error_up = doc.CreateElement("TOOLTIP_ERROR_UP");
                tip_current_error_up.InnerText = "Current when sensor is above of the operation range.";
                Root.AppendChild(tip_current_error_up);

                XmlNode tip_current_range = doc.CreateElement("TOOLTIP_CURRENT_LIMIT");
                tip_current_range.InnerText = "Output Current limit. Namur NE43 or user define.";
                Root.AppendChild(tip_current_range);

                XmlNode tip_NAMUR = doc.CreateElement("TOOLTIP_NAMUR");
                tip_NAMUR.InnerText = "Output current according to NAMUR NE43 or user define.";
                Root.AppendChild(tip_NAMUR);

                XmlNode tip_current_error_downscale = doc.CreateElement("TOOLTIP_DOWNSCALE_ERROR");
                tip_current_error_downscale.InnerText = "Define the current in case of fault error. Lower scale current.";
                Root.AppendChild(tip_current_error_downscale);

                XmlNode tip_current_error_upscale = doc.CreateElement("TOOLTIP_UPSCALE_ERROR");
                tip_current_error_upscale.InnerText = "Define the current in case of fault error. Superior scale current.";
                Root.AppendChild(tip_current_error_upscale);
                #endregion TOOLTIPS

                #region TAB_TOOLS
                XmlNode TOOL_Load_Default = doc.CreateElement("LOAD_DEFAULT");
                TOOL_Load_Default.InnerText = "Loading transmitter settings to default";
                Root.AppendChild(TOOL_Load_Default);

                XmlNode TOOLTIPS_TAB_CALIBRATION = doc.CreateElement("TOOLTIP_CALIB");
                TOOLTIPS_TAB_CALIBRATION.InnerText = "Click to calibrate the transmitter";
                Root.AppendChild(TOOLTIPS_TAB_CALIBRATION);
                #endregion TAB_TOOLS
                #region TAB_CALIBRATION

                XmlNode tag_temperature = doc.CreateElement("TEMPERATURE");
                tag_temperature.InnerText = "Temperature";
                Root.AppendChild(tag_temperature);

                XmlNode tag_resistance = doc.CreateElement("RESISTANCE");
                tag_resistance.InnerText = "Resistance";
                Root.AppendChild(tag_resistance);

                XmlNode tag_tension = doc.CreateElement("TENSION");
                tag_tension.InnerText = "Voltage";
                Root.AppendChild(tag_tension);

                XmlNode tag_current = doc.CreateElement("CURRENT");
                tag_current.InnerText = "Current";
                Root.AppendChild(tag_current);

                XmlNode tag_continuous = doc.CreateElement("CONTINUOS");
                tag_continuous.InnerText = "Continuos";
                Root.AppendChild(tag_continuous);

                XmlNode tag_namur_error = doc.CreateElement("ERROR_LIMITS");
                tag_namur_error.InnerText = "Error Limits";
                Root.AppendChild(tag_namur_error);

                XmlNode tag_Namur_UpScale = doc.CreateElement("UPSCALE");
                tag_Namur_UpScale.InnerText = "Open circuit error";
                Root.AppendChild(tag_Namur_UpScale);

                XmlNode tag_Namur_DownScale = doc.CreateElement("DOWNSCALE");
                tag_Namur_DownScale.InnerText = "Sensor fault";
                Root.AppendChild(tag_Namur_DownScale);

                XmlNode tag_current_limit = doc.CreateElement("CURR_LIMITS");
                tag_current_limit.InnerText = "Current Limits";
                Root.AppendChild(tag_current_limit);
                #endregion TAB_CALIBRATION

                #region FILE RELATED
                XmlNode invalid_config = doc.CreateElement("INVALID_CONFIG");
                invalid_config.InnerText = "This file is invalid for this model.";
                Root.AppendChild(invalid_config);

                XmlNode corrupt_file = doc.CreateElement("CORRUPT_FILE");
                corrupt_file.InnerText = "This file is invalid for this model or is corrupted.";
                Root.AppendChild(corrupt_file);

                XmlNode wrong_device = doc.CreateElement("WRONG_DEVICE");
                wrong_device.InnerText = "You are trying to read a diferent device. Please click on Search and Connect button...";
                Root.AppendChild(wrong_device);
                #endregion FILE RELATED

                #region REPORT

                XmlNode report_title = doc.CreateElement("REPORT_TITLE");
                report_title.InnerText = "Thermocouple Temperature Transmitter";
                Root.AppendChild(report_title);

                XmlNode unsaved_question = doc.CreateElement("UNSAVED_QUESTION");
                unsaved_question.InnerText = "Do you want to save the changes made to";
                Root.AppendChild(unsaved_question);
                #endregion REPORT

                #region UI_OPTIONS

                XmlNode btn_adv_opt = doc.CreateElement("BTN_ADVANCED_OPTIONS");
                btn_adv_opt.InnerText = "Advanced Options";
                Root.AppendChild(btn_adv_opt);

                XmlNode tip_adv_options = doc.CreateElement("TOOLTIP_AVANCADAS");
                tip_adv_options.InnerText = "Show advanced options";
                Root.AppendChild(tip_adv_options);

                XmlNode btn_bas_opt = doc.CreateElement("BTN_BASIC_OPTIONS");
                btn_bas_opt.InnerText = "Basic Options";
                Root.AppendChild(btn_bas_opt);

                XmlNode tip_bas_options = doc.CreateElement("TOOLTIP_BASIC_OPTIONS");
                tip_bas_options.InnerText = "Show basic options";
                Root.AppendChild(tip_bas_options);

                #endregion UI_OPTIONS

                // Saved as UTF-16 according to the declaration, which keeps symbols such as º
                // intact.
                doc.Save(FileName);
            }
            catch (Exception erro)
            {
                // Reported but not rethrown. With the file missing, each Get_Translation_Phrase
                // call in English shows its own message box and returns an empty string.
                MessageBox.Show(erro.Message, "Creating English Language File", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Portuguese string table, built the same way. It has keys the English table lacks, such
        /// as THEMES, SERIAL_CONFIG, MAXIMUM_A, MINIMUM_A and the error-condition labels.
        /// Get_Translation_Phrase returns an empty string for a key that is missing from the
        /// selected language's file.
        /// </summary>
        private void Create_Portuguese_File(string FileName)
        {
            try
            {
                if (File.Exists(FileName))
                {
                    string fileVersion = Get_Version_File(FileName);
                    if (AssemblyVersion == fileVersion)
                        return;
                    File.Delete(FileName);
                }

                XmlDocument doc = new XmlDocument();
                XmlNode node = doc.CreateXmlDeclaration("1.0", "UTF-16", null);
                doc.AppendChild(node);

                XmlNode Root = doc.CreateElement("ROOT");
                doc.AppendChild(Root);

                #region VERSION

                XmlNode Version_node = doc.CreateElement("VERSION");
                Version_node.InnerText = AssemblyVersion;
                Root.AppendChild(Version_node);

                #endregion VERSION

                #region MENUS

                XmlNode Open_node = doc.CreateElement("OPEN_CONFIG");
                Open_node.InnerText = "Abrir";
                Root.AppendChild(Open_node);

                XmlNode Save_node = doc.CreateElement("SAVE_CONFIG");
                Save_node.InnerText = "Guardar";
                Root.AppendChild(Save_node);

                XmlNode SaveAs_node = doc.CreateElement("SAVE_CONFIG_AS");
                SaveAs_node.InnerText = "Guardar Como...";
                Root.AppendChild(SaveAs_node);

                XmlNode Close_node = doc.CreateElement("CLOSE");
                Close_node.InnerText = "Fechar";
                Root.AppendChild(Close_node);

                XmlNode Tools_node = doc.CreateElement("TOOLS");
                Tools_node.InnerText = "Ferramentas";
                Root.AppendChild(Tools_node);

                XmlNode Device_menu_node = doc.CreateElement("GET_CONFIG");
                Device_menu_node.InnerText = "Ler";
                Root.AppendChild(Device_menu_node);

                Device_menu_node = doc.CreateElement("SEND_CONFIG");
                Device_menu_node.InnerText = "Escrever";
                Root.AppendChild(Device_menu_node);

                Device_menu_node = doc.CreateElement("SEARCH_CONNECT");
                Device_menu_node.InnerText = "Procurar e Ligar";
                Root.AppendChild(Device_menu_node);

                XmlNode Themes_node = doc.CreateElement("THEMES");
                Themes_node.InnerText = "Temas";
                Root.AppendChild(Themes_node);

                XmlNode Serial_Config = doc.CreateElement("SERIAL_CONFIG");
                Serial_Config.InnerText = "Configurar Porta Serie";
                Root.AppendChild(Serial_Config);

                XmlNode Transmitter_Calibration_node = doc.CreateElement("TRANS_CALIB");
                Transmitter_Calibration_node.InnerText = "Calibração Transmissor";
                Root.AppendChild(Transmitter_Calibration_node);

                #endregion MENUS

                #region GENERIC_STRINGS

                XmlNode configuration_node = doc.CreateElement("CONFIGURATION");
                configuration_node.InnerText = "Configuração";
                Root.AppendChild(configuration_node);

                XmlNode user_id = doc.CreateElement("TRANS_DESCRI");
                user_id.InnerText = "Identificador";
                Root.AppendChild(user_id);

                XmlNode refresh_node = doc.CreateElement("REFRESH_TIME");
                refresh_node.InnerText = "Período de Actualização";
                Root.AppendChild(refresh_node);

                XmlNode sensor_node = doc.CreateElement("SENSOR_TYPE");
                sensor_node.InnerText = "Tipo de Sensor";
                Root.AppendChild(sensor_node);

                XmlNode Input_node = doc.CreateElement("INPUT_CONFIG");
                Input_node.InnerText = "Configurações de Entrada";
                Root.AppendChild(Input_node);

                XmlNode Output_node = doc.CreateElement("OUTPUT_CONFIG");
                Output_node.InnerText = "Configurações de Saída";
                Root.AppendChild(Output_node);

                XmlNode Temp_min_node = doc.CreateElement("TEMP_MIN");
                Temp_min_node.InnerText = "Temperatura Mín.";
                Root.AppendChild(Temp_min_node);

                XmlNode Temp_max_node = doc.CreateElement("TEMP_MAX");
                Temp_max_node.InnerText = "Temperatura Máx.";
                Root.AppendChild(Temp_max_node);

                XmlNode temp_units_node = doc.CreateElement("UNIT_DEGREES");
                temp_units_node.InnerText = "ºC";
                Root.AppendChild(temp_units_node);

                XmlNode ohms_node = doc.CreateElement("RESIST_WIRES");
                ohms_node.InnerText = "Resistência dos fios";
                Root.AppendChild(ohms_node);

                XmlNode measure_node = doc.CreateElement("MEASURE");
                measure_node.InnerText = "Medir";
                Root.AppendChild(measure_node);

                XmlNode Current_max_node = doc.CreateElement("CURRENT_MAX");
                Current_max_node.InnerText = "Corrente Máxima";
                Root.AppendChild(Current_max_node);

                XmlNode Current_min_node = doc.CreateElement("CURRENT_MIN");
                Current_min_node.InnerText = "Corrente Mínima";
                Root.AppendChild(Current_min_node);

                XmlNode invert_node = doc.CreateElement("INVERT_OUTPUT");
                invert_node.InnerText = "Inverter Saída";
                Root.AppendChild(invert_node);

                XmlNode Current_err_min_node = doc.CreateElement("DOWN_ERROR");
                Current_err_min_node.InnerText = "Corrente Mínima";
                Root.AppendChild(Current_err_min_node);

                XmlNode Current_err_max_node = doc.CreateElement("UP_ERROR");
                Current_err_max_node.InnerText = "Corrente Máxima";
                Root.AppendChild(Current_err_max_node);

                XmlNode Namur_standard_node = doc.CreateElement("NAMUR_STANDARD");
                Namur_standard_node.InnerText = "Namur NE43";
                Root.AppendChild(Namur_standard_node);

                XmlNode current_units_node = doc.CreateElement("CURRENT_UNITS");
                current_units_node.InnerText = "mA";
                Root.AppendChild(current_units_node);

                // Display names differ from the English ones. Get_Temperature_Limits therefore
                // recognises Termopar K only while Portuguese or Spanish is selected, and
                // Thermocouple K only under English.
                XmlNode Thermocouple_J_node = doc.CreateElement("THERMOCOUPLE_J");
                Thermocouple_J_node.InnerText = "Termopar J";
                Root.AppendChild(Thermocouple_J_node);

                XmlNode Thermocouple_K_node = doc.CreateElement("THERMOCOUPLE_K");
                Thermocouple_K_node.InnerText = "Termopar K";
                Root.AppendChild(Thermocouple_K_node);

                XmlNode Thermocouple_S_node = doc.CreateElement("THERMOCOUPLE_S");
                Thermocouple_S_node.InnerText = "Termopar S";
                Root.AppendChild(Thermocouple_S_node);

                XmlNode Thermocouple_R_node = doc.CreateElement("THERMOCOUPLE_R");
                Thermocouple_R_node.InnerText = "Termopar R";
                Root.AppendChild(Thermocouple_R_node);

                XmlNode Thermocouple_T_node = doc.CreateElement("THERMOCOUPLE_T");
                Thermocouple_T_node.InnerText = "Termopar T";
                Root.AppendChild(Thermocouple_T_node);

                XmlNode Thermocouple_B_node = doc.CreateElement("THERMOCOUPLE_B");
                Thermocouple_B_node.InnerText = "Termopar B";
                Root.AppendChild(Thermocouple_B_node);

                XmlNode Thermocouple_N_node = doc.CreateElement("THERMOCOUPLE_N");
                Thermocouple_N_node.InnerText = "Termopar N";
                Root.AppendChild(Thermocouple_N_node);

                XmlNode Thermocouple_E_node = doc.CreateElement("THERMOCOUPLE_E");
                Thermocouple_E_node.InnerText = "Termopar E";
                Root.AppendChild(Thermocouple_E_node);

                XmlNode ohms_units_node = doc.CreateElement("OHMS_UNITS");
                ohms_units_node.InnerText = "ohms";
                Root.AppendChild(ohms_units_node);

                XmlNode start_node = doc.CreateElement("START");
                start_node.InnerText = "Iniciar";
                Root.AppendChild(start_node);

                XmlNode restart_node = doc.CreateElement("RESTART");
                restart_node.InnerText = "Reiniciar";
                Root.AppendChild(restart_node);

                XmlNode title_node = doc.CreateElement("ADJUST_CURRENT");
                title_node.InnerText = "Ajustar Corrente";
                Root.AppendChild(title_node);

                XmlNode btn_inc_node = doc.CreateElement("INCREMENT");
                btn_inc_node.InnerText = "Incrementar";
                Root.AppendChild(btn_inc_node);

                XmlNode btn_dec_node = doc.CreateElement("DECREMENT");
                btn_dec_node.InnerText = "Decrementar";
                Root.AppendChild(btn_dec_node);

                XmlNode title_Commands_node = doc.CreateElement("COMMANDS");
                title_Commands_node.InnerText = "Comandos";
                Root.AppendChild(title_Commands_node);

                XmlNode btn_save_node = doc.CreateElement("SAVE");
                btn_save_node.InnerText = "Guardar";
                Root.AppendChild(btn_save_node);

                XmlNode curr_inc_node = doc.CreateElement("CURRENT_INCREMENTED");
                curr_inc_node.InnerText = "Corrente Incrementada";
                Root.AppendChild(curr_inc_node);

                XmlNode curr_not_inc_node = doc.CreateElement("CURRENT_NOT_INCREMENTED");
                curr_not_inc_node.InnerText = "Corrente não foi incrementada. Tente novamente...";
                Root.AppendChild(curr_not_inc_node);

                XmlNode curr_dec_node = doc.CreateElement("CURRENT_DECREMENTED");
                curr_dec_node.InnerText = "Corrente Decrementada";
                Root.AppendChild(curr_dec_node);

                XmlNode curr_not_dec_node = doc.CreateElement("CURRENT_NOT_DECREMENTED");
                curr_not_dec_node.InnerText = "Current não decrementada. Tente novamente...";
                Root.AppendChild(curr_not_dec_node);

                XmlNode calib_started_node = doc.CreateElement("CALIB_STARTED");
                calib_started_node.InnerText = "Calibração Guardada";
                Root.AppendChild(calib_started_node);

                XmlNode not_calib_started_node = doc.CreateElement("CALIB_NOT_STARTED");
                not_calib_started_node.InnerText = "Calibração não iniciada. Tente novamente...";
                Root.AppendChild(not_calib_started_node);

                XmlNode calib_saved_node = doc.CreateElement("CALIB_SAVED");
                calib_saved_node.InnerText = "Calibração guardada";
                Root.AppendChild(calib_saved_node);

                XmlNode not_calib_saved_node = doc.CreateElement("CALIB_NOT_SAVED");
                not_calib_saved_node.InnerText = "Calibração não guardada. Tente novamente...";
                Root.AppendChild(not_calib_saved_node);

                XmlNode calib_ended_node = doc.CreateElement("CALIB_ENDED");
                calib_ended_node.InnerText = "Calibração terminada.";
                Root.AppendChild(calib_ended_node);

                XmlNode not_calib_ended_node = doc.CreateElement("CALIB_NOT_ENDED");
                not_calib_ended_node.InnerText = "Calibração não terminada. Tente novamente...";
                Root.AppendChild(not_calib_ended_node);

                XmlNode calib_step1_node = doc.CreateElement("CALIB_STEP_1");
                calib_step1_node.InnerText = "Passo 1 de 2 - A calibrar os 4mA";
                Root.AppendChild(calib_step1_node);

                XmlNode calib_step2_node = doc.CreateElement("CALIB_STEP_2");
                calib_step2_node.InnerText = "Passo 2 de 2 - A calibrar os 19mA";
                Root.AppendChild(calib_step2_node);

                // ERROR_CONDITION and the NAMUR_ and USER_ scale labels exist only in this table
                // and the Spanish one.
                XmlNode title_error_node = doc.CreateElement("ERROR_CONDITION");
                title_error_node.InnerText = "Condição de erro";
                Root.AppendChild(title_error_node);

                XmlNode Namur_ups_node = doc.CreateElement("NAMUR_UPSCALE");
                Namur_ups_node.InnerText = "Namur NE43 Escala Superior";
                Root.AppendChild(Namur_ups_node);

                XmlNode Namur_dws_node = doc.CreateElement("NAMUR_DOWNSCALE");
                Namur_dws_node.InnerText = "Namur NE43 Escala Inferior";
                Root.AppendChild(Namur_dws_node);

                XmlNode user_ups_node = doc.CreateElement("USER_UPSCALE");
                user_ups_node.InnerText = "Escala Superior Utilizador";
                Root.AppendChild(user_ups_node);

                XmlNode user_dws_node = doc.CreateElement("USER_DOWNSCALE");
                user_dws_node.InnerText = "Escala Inferior Utilizador";
                Root.AppendChild(user_dws_node);

                XmlNode offset_node = doc.CreateElement("CURRENT_OFFSET");
                offset_node.InnerText = "Desvio de Corrente";
                Root.AppendChild(offset_node);

                XmlNode millivolts_node = doc.CreateElement("MILIVOLTS");
                millivolts_node.InnerText = "mV";
                Root.AppendChild(millivolts_node);

                XmlNode res_max_node = doc.CreateElement("RES_MAX");
                res_max_node.InnerText = "Resistência Máx.";
                Root.AppendChild(res_max_node);

                XmlNode res_min_node = doc.CreateElement("RES_MIN");
                res_min_node.InnerText = "Resistência Mín.";
                Root.AppendChild(res_min_node);

                XmlNode tens_max_node = doc.CreateElement("TENS_MAX");
                tens_max_node.InnerText = "Tensão Máx.";
                Root.AppendChild(tens_max_node);

                XmlNode tens_min_node = doc.CreateElement("TENS_MIN");
                tens_min_node.InnerText = "Tensão Mín.";
                Root.AppendChild(tens_min_node);

                XmlNode get_temp_n = doc.CreateElement("GET_TEMPERATURE");
                get_temp_n.InnerText = "Ler Temperatura";
                Root.AppendChild(get_temp_n);

                XmlNode get_mv_n = doc.CreateElement("GET_MILIVOLTS");
                get_mv_n.InnerText = "Ler MiliVolts";
                Root.AppendChild(get_mv_n);

                XmlNode get_ohm_n = doc.CreateElement("GET_RESISTANCE");
                get_ohm_n.InnerText = "Ler Resistência";
                Root.AppendChild(get_ohm_n);
                #endregion GENERIC_STRINGS

                #region MESSAGE_BOX

                XmlNode WARNING = doc.CreateElement("WARNING");
                WARNING.InnerText = "Aviso";
                Root.AppendChild(WARNING);

                XmlNode GET_DEVICE_INFO_n = doc.CreateElement("GET_DEVICE_INFO");
                GET_DEVICE_INFO_n.InnerText = "Não foi encontrado nenhum dispositivo. Tente novamente por favor. Se o problema persistir contacte o seu fornecedor.";
                Root.AppendChild(GET_DEVICE_INFO_n);

                XmlNode mount_command_n = doc.CreateElement("SEND_CONFIG");
                mount_command_n.InnerText = "O envio da configuração falhou. Tente novamente por favor.Se o problema persistir contacte o seu fornecedor.";
                Root.AppendChild(mount_command_n);

                XmlNode answer_error_n = doc.CreateElement("COMUNICATION_ERROR");
                answer_error_n.InnerText = "Erro de Comunicação";
                Root.AppendChild(answer_error_n);
                #endregion MESSAGE_BOX

                #region BUTTONS

                XmlNode Btn_Connect_n = doc.CreateElement("BTN_CONNECT");
                Btn_Connect_n.InnerText = "Ligar";
                Root.AppendChild(Btn_Connect_n);

                XmlNode Btn_Read_n = doc.CreateElement("BTN_READ");
                Btn_Read_n.InnerText = "Ler";
                Root.AppendChild(Btn_Read_n);

                XmlNode Btn_Write_n = doc.CreateElement("BTN_WRITE");
                Btn_Write_n.InnerText = "Escrever";
                Root.AppendChild(Btn_Write_n);

                XmlNode Btn_PDF_n = doc.CreateElement("BTN_PDF");
                Btn_PDF_n.InnerText = "Relatório";
                Root.AppendChild(Btn_PDF_n);

                XmlNode Btn_LoadDef_n = doc.CreateElement("BTN_LOAD_DEF");
                Btn_LoadDef_n.InnerText = "Definições Fábrica";
                Root.AppendChild(Btn_LoadDef_n);

                XmlNode Btn_Calib = doc.CreateElement("BTN_CALIB");
                Btn_Calib.InnerText = "Calibração";
                Root.AppendChild(Btn_Calib);

                #endregion BUTTONS

                #region TOOLTIPS

                XmlNode limits = doc.CreateElement("PARAMETER");
                limits.InnerText = "Limites: ";
                Root.AppendChild(limits);

                XmlNode max = doc.CreateElement("MAXIMUM");
                max.InnerText = "Máximo: ";
                Root.AppendChild(max);

                // The _A variants appear in this table and the Spanish one only.
                XmlNode max_A = doc.CreateElement("MAXIMUM_A");
                max_A.InnerText = "Máxima: ";
                Root.AppendChild(max_A);

                XmlNode min = doc.CreateElement("MINIMUM");
                min.InnerText = "Mínimo: ";
                Root.AppendChild(min);

                XmlNode min_A = doc.CreateElement("MINIMUM_A");
                min_A.InnerText = "Mínima: ";
                Root.AppendChild(min_A);

                XmlNode tip_open = doc.CreateElement("TOOLTIP_OPEN");
                tip_open.InnerText = "Abrir um configuração guardada";
                Root.AppendChild(tip_open);

                XmlNode tip_save = doc.CreateElement("TOOLTIP_SAVE");
                tip_save.InnerText = "Guardar a configuração actual";
                Root.AppendChild(tip_save);

                XmlNode tip_save_as = doc.CreateElement("TOOLTIP_SAVE_AS");
                tip_save_as.InnerText = "Guardar a configuração actual noutro ficheiro";
                Root.AppendChild(tip_save_as);

                XmlNode tips_read_config = doc.CreateElement("TOOLTIP_READ");
                tips_read_config.InnerText = "Ler as configurações do dispositivo";
                Root.AppendChild(tips_read_config);

                XmlNode tips_write_config = doc.CreateElement("TOOLTIP_WRITE");
                tips_write_config.InnerText = "Escrever as configurações no dispositivo";
                Root.AppendChild(tips_write_config);

                XmlNode tips_PDF = doc.CreateElement("TOOLTIP_PDF");
                tips_PDF.InnerText = "Gerar um relatório da configuração em PDF";
                Root.AppendChild(tips_PDF);

                XmlNode tips_Load_Default = doc.CreateElement("TOOLTIP_LOAD_DEFAULT");
                tips_Load_Default.InnerText = "Escrever as configurações de fábrica";
                Root.AppendChild(tips_Load_Default);

                XmlNode tip_user_id = doc.CreateElement("TOOLTIP_DESC");
                tip_user_id.InnerText = "Frase descritiva do transmissor";
                Root.AppendChild(tip_user_id);

                XmlNode tip_refresh_time = doc.CreateElement("TOOLTIP_REFRESH");
                tip_refresh_time.InnerText = "Período de actualização da saída em milisegundos";
                Root.AppendChild(tip_refresh_time);

                XmlNode tip_sensor = doc.CreateElement("TOOLTIP_SENSOR");
                tip_sensor.InnerText = "Tipo de sensor ligado ao transmissor";
                Root.AppendChild(tip_sensor);

                XmlNode tips_Temperature = doc.CreateElement("TOOLTIP_TEMPERATURE");
                tips_Temperature.InnerText = "Gama de operação de temperatura do sensor";
                Root.AppendChild(tips_Temperature);

                XmlNode tips_milivolts = doc.CreateElement("TOOLTIP_MILIVOLTS");
                tips_milivolts.InnerText = "Gama de operação em milivolts";
                Root.AppendChild(tips_milivolts);

                XmlNode tips_ohms = doc.CreateElement("TOOLTIP_RESISTANCE");
                tips_ohms.InnerText = "Gama de operação em ohms";
                Root.AppendChild(tips_ohms);

                XmlNode tips_ohms_cable = doc.CreateElement("TOOLTIP_OHMS");
                tips_ohms_cable.InnerText = "Clicar no botão Medir para medir a resistência ligada ao transmissor";
                Root.AppendChild(tips_ohms_cable);

                XmlNode tips_ohms_btn_measure = doc.CreateElement("TOOLTIP_BTN_MEASURE_OHMS");
                tips_ohms_btn_measure.InnerText = "Medir a resistência ligada ao transmissor";
                Root.AppendChild(tips_ohms_btn_measure);

                XmlNode tips_temperature_btn_measure = doc.CreateElement("TOOLTIP_BTN_MEASURE_TEMP");
                tips_temperature_btn_measure.InnerText = "Medir a temperatura do sensor";
                Root.AppendChild(tips_temperature_btn_measure);

                XmlNode tips_temperature_txt_measure = doc.CreateElement("TOOLTIP_TXT_TEMP");
                tips_temperature_txt_measure.InnerText = "Clique no botão \"Ler Temperatura\" para medir a temperatura do sensor";
                Root.AppendChild(tips_temperature_txt_measure);

                XmlNode tip_current = doc.CreateElement("TOOLTIP_CURR");
                tip_current.InnerText = "Gama de saída da corrente em miliamperes";
                Root.AppendChild(tip_current);

                XmlNode tip_invert = doc.CreateElement("TOOLTIP_INVERT");
                tip_invert.InnerText = "Inverter a saída em corrente";
                Root.AppendChild(tip_invert);

                XmlNode tip_offset = doc.CreateElement("TOOLTIP_CURR_OFFSET");
                tip_offset.InnerText = "Desvio da corrente de saída em miliamperes";
                Root.AppendChild(tip_offset);

                XmlNode tip_current_error = doc.CreateElement("TOOLTIP_ERROR");
                tip_current_error.InnerText = "Corrente de saída quando o sensor está abaixo da gama de operação";
                Root.AppendChild(tip_current_error);

                XmlNode tip_current_error_up = doc.CreateElement("TOOLTIP_ERROR_UP");
                tip_current_error_up.InnerText = "Corrente de saída quando o sensor está acima da gama de operação";
                Root.AppendChild(tip_current_error_up);

                XmlNode tip_current_range = doc.CreateElement("TOOLTIP_CURRENT_LIMIT");
                tip_current_range.InnerText = "Limite da corrente de saída. Norma Namur NE43 ou definida pelo utilizador.";
                Root.AppendChild(tip_current_range);

                XmlNode tip_NAMUR = doc.CreateElement("TOOLTIP_NAMUR");
                tip_NAMUR.InnerText = "Corrente de saída de acordo com a norma Namur NE43 ou definida pelo utilizador.";
                Root.AppendChild(tip_NAMUR);

                XmlNode tip_current_error_downscale = doc.CreateElement("TOOLTIP_DOWNSCALE_ERROR");
                tip_current_error_downscale.InnerText = "Corrente de saída no caso de falha do sensor. Fim de escala inferior.";
                Root.AppendChild(tip_current_error_downscale);

                XmlNode tip_current_error_upscale = doc.CreateElement("TOOLTIP_UPSCALE_ERROR");
                tip_current_error_upscale.InnerText = "Corrente de saída no caso de falha do sensor. Fim de escala superior.";
                Root.AppendChild(tip_current_error_upscale);

                #endregion TOOLTIPS
                #region TAB_TOOLS
                XmlNode TOOL_Load_Default = doc.CreateElement("LOAD_DEFAULT");
                TOOL_Load_Default.InnerText = "Carregar definições de fábrica";
                Root.AppendChild(TOOL_Load_Default);

                XmlNode TOOLTIPS_TAB_CALIBRATION = doc.CreateElement("TOOLTIP_CALIB");
                TOOLTIPS_TAB_CALIBRATION.InnerText = "Calibrar o transmissor";
                Root.AppendChild(TOOLTIPS_TAB_CALIBRATION);
                #endregion TAB_TOOLS
                #region TAB_CALIBRATION

                XmlNode tag_temperature = doc.CreateElement("TEMPERATURE");
                tag_temperature.InnerText = "Temperatura";
                Root.AppendChild(tag_temperature);

                XmlNode tag_resistance = doc.CreateElement("RESISTANCE");
                tag_resistance.InnerText = "Resistência";
                Root.AppendChild(tag_resistance);

                XmlNode tag_tension = doc.CreateElement("TENSION");
                tag_tension.InnerText = "Tensão";
                Root.AppendChild(tag_tension);

                XmlNode tag_current = doc.CreateElement("CURRENT");
                tag_current.InnerText = "Corrente";
                Root.AppendChild(tag_current);

                XmlNode tag_continuous = doc.CreateElement("CONTINUOS");
                tag_continuous.InnerText = "Continuo";
                Root.AppendChild(tag_continuous);

                XmlNode tag_namur_error = doc.CreateElement("ERROR_LIMITS");
                tag_namur_error.InnerText = "Limites de erro";
                Root.AppendChild(tag_namur_error);

                XmlNode tag_Namur_UpScale = doc.CreateElement("UPSCALE");
                tag_Namur_UpScale.InnerText = "Erro em circuito aberto";
                Root.AppendChild(tag_Namur_UpScale);

                XmlNode tag_Namur_DownScale = doc.CreateElement("DOWNSCALE");
                tag_Namur_DownScale.InnerText = "Falha no sensor";
                Root.AppendChild(tag_Namur_DownScale);

                XmlNode tag_current_limit = doc.CreateElement("CURR_LIMITS");
                tag_current_limit.InnerText = "Limites de Corrente";
                Root.AppendChild(tag_current_limit);
                #endregion TAB_CALIBRATION

                #region FILE_RELATED
                XmlNode invalid_config = doc.CreateElement("INVALID_CONFIG");
                invalid_config.InnerText = "O ficheiro escolhido é inválido para este modelo de transmissor.";
                Root.AppendChild(invalid_config);

                XmlNode corrupt_file = doc.CreateElement("CORRUPT_FILE");
                corrupt_file.InnerText = "O ficheiro escolhido é inválido para este modelo de transmissor ou está danificado.";
                Root.AppendChild(corrupt_file);

                XmlNode wrong_device = doc.CreateElement("WRONG_DEVICE");
                wrong_device.InnerText = "Está a tentar ler o dispositivo errado. Use o botão Procurar e Ligar, por favor...";
                Root.AppendChild(wrong_device);
                #endregion FILE_RELATED

                #region REPORT

                XmlNode report_title = doc.CreateElement("REPORT_TITLE");
                report_title.InnerText = "Transmissor de Temperatura Termopar";
                Root.AppendChild(report_title);

                XmlNode unsaved_question = doc.CreateElement("UNSAVED_QUESTION");
                unsaved_question.InnerText = "Pretende guardar as alterações realizadas no ficheiro ";
                Root.AppendChild(unsaved_question);
                #endregion REPORT

                #region UI_OPTIONS

                XmlNode btn_adv_opt = doc.CreateElement("BTN_ADVANCED_OPTIONS");
                btn_adv_opt.InnerText = "Opções Avançadas";
                Root.AppendChild(btn_adv_opt);

                XmlNode tip_adv_options = doc.CreateElement("TOOLTIP_AVANCADAS");
                tip_adv_options.InnerText = "Mostrar opções avançadas";
                Root.AppendChild(tip_adv_options);

                XmlNode btn_bas_opt = doc.CreateElement("BTN_BASIC_OPTIONS");
                btn_bas_opt.InnerText = "Opções Básicas";
                Root.AppendChild(btn_bas_opt);

                XmlNode tip_bas_options = doc.CreateElement("TOOLTIP_BASIC_OPTIONS");
                tip_bas_options.InnerText = "Mostrar opções básicas";
                Root.AppendChild(tip_bas_options);

                #endregion UI_OPTIONS

                doc.Save(FileName);
            }
            catch (Exception erro)
            {
                MessageBox.Show(erro.Message, "Creating Portuguese Language File", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Spanish string table with the same shape and version handling as the Portuguese one,
        /// including its extra keys.
        /// </summary>
        private void Create_Spanish_File(string FileName)
        {
            try
            {
                if (File.Exists(FileName))
                {
                    string fileVersion = Get_Version_File(FileName);
                    if (AssemblyVersion == fileVersion)
                        return;
                    File.Delete(FileName);
                }

                XmlDocument doc = new XmlDocument();
                XmlNode node = doc.CreateXmlDeclaration("1.0", "UTF-16", null);
                doc.AppendChild(node);

                XmlNode Root = doc.CreateElement("ROOT");
                doc.AppendChild(Root);

                #region VERSION

                XmlNode Version_node = doc.CreateElement("VERSION");
                Version_node.InnerText = AssemblyVersion;
                Root.AppendChild(Version_node);

                #endregion VERSION

                #region MENUS

                XmlNode Open_node = doc.CreateElement("OPEN_CONFIG");
                Open_node.InnerText = "Abrir";
                Root.AppendChild(Open_node);

                XmlNode Save_node = doc.CreateElement("SAVE_CONFIG");
                Save_node.InnerText = "Guardar";
                Root.AppendChild(Save_node);

                XmlNode SaveAs_node = doc.CreateElement("SAVE_CONFIG_AS");
                SaveAs_node.InnerText = "Guardar Como...";
                Root.AppendChild(SaveAs_node);

                XmlNode Close_node = doc.CreateElement("CLOSE");
                Close_node.InnerText = "Cerrar";
                Root.AppendChild(Close_node);

                XmlNode Tools_node = doc.CreateElement("TOOLS");
                Tools_node.InnerText = "Herramientas";
                Root.AppendChild(Tools_node);

                XmlNode Device_menu_node = doc.CreateElement("GET_CONFIG");
                Device_menu_node.InnerText = "Leer";
                Root.AppendChild(Device_menu_node);

                Device_menu_node = doc.CreateElement("SEND_CONFIG");
                Device_menu_node.InnerText = "Escribir";
                Root.AppendChild(Device_menu_node);

                Device_menu_node = doc.CreateElement("SEARCH_CONNECT");
                Device_menu_node.InnerText = "Buscar y Conectarse";
                Root.AppendChild(Device_menu_node);

                XmlNode Transmitter_Calibration_node = doc.CreateElement("TRANS_CALIB");
                Transmitter_Calibration_node.InnerText = "Calibración del transmisor";
                Root.AppendChild(Transmitter_Calibration_node);

                #endregion MENUS

                #region GENERIC_STRINGS

                XmlNode configuration_node = doc.CreateElement("CONFIGURATION");
                configuration_node.InnerText = "Configuración";
                Root.AppendChild(configuration_node);

                XmlNode user_id = doc.CreateElement("TRANS_DESCRI");
                user_id.InnerText = "Identificador";
                Root.AppendChild(user_id);

                XmlNode refresh_node = doc.CreateElement("REFRESH_TIME");
                refresh_node.InnerText = "Periodo Actualización";
                Root.AppendChild(refresh_node);

                XmlNode sensor_node = doc.CreateElement("SENSOR_TYPE");
                sensor_node.InnerText = "Tipo de Sensor";
                Root.AppendChild(sensor_node);

                XmlNode Input_node = doc.CreateElement("INPUT_CONFIG");
                Input_node.InnerText = "Configuraciones de Entrada";
                Root.AppendChild(Input_node);

                XmlNode Output_node = doc.CreateElement("OUTPUT_CONFIG");
                Output_node.InnerText = "Configuraciones de Salida";
                Root.AppendChild(Output_node);

                XmlNode Temp_min_node = doc.CreateElement("TEMP_MIN");
                Temp_min_node.InnerText = "Temperatura Mín.";
                Root.AppendChild(Temp_min_node);

                XmlNode Temp_max_node = doc.CreateElement("TEMP_MAX");
                Temp_max_node.InnerText = "Temperatura Máx.";
                Root.AppendChild(Temp_max_node);

                XmlNode temp_units_node = doc.CreateElement("UNIT_DEGREES");
                temp_units_node.InnerText = "ºC";
                Root.AppendChild(temp_units_node);

                XmlNode ohms_node = doc.CreateElement("RESIST_WIRES");
                ohms_node.InnerText = "Resistencia de los Hilos";
                Root.AppendChild(ohms_node);

                XmlNode measure_node = doc.CreateElement("MEASURE");
                measure_node.InnerText = "Medir";
                Root.AppendChild(measure_node);

                XmlNode Current_max_node = doc.CreateElement("CURRENT_MAX");
                Current_max_node.InnerText = "Corriente Máxima";
                Root.AppendChild(Current_max_node);

                XmlNode Current_min_node = doc.CreateElement("CURRENT_MIN");
                Current_min_node.InnerText = "Corriente Mínima";
                Root.AppendChild(Current_min_node);

                XmlNode invert_node = doc.CreateElement("INVERT_OUTPUT");
                invert_node.InnerText = "Invertir la Salida";
                Root.AppendChild(invert_node);

                XmlNode Current_err_min_node = doc.CreateElement("DOWN_ERROR");
                Current_err_min_node.InnerText = "Corriente Mínima";
                Root.AppendChild(Current_err_min_node);

                XmlNode Current_err_max_node = doc.CreateElement("UP_ERROR");
                Current_err_max_node.InnerText = "Corriente Máxima";
                Root.AppendChild(Current_err_max_node);

                XmlNode Namur_standard_node = doc.CreateElement("NAMUR_STANDARD");
                Namur_standard_node.InnerText = "Namur NE43";
                Root.AppendChild(Namur_standard_node);

                XmlNode current_units_node = doc.CreateElement("CURRENT_UNITS");
                current_units_node.InnerText = "mA";
                Root.AppendChild(current_units_node);

                // These are the same sensor display names as in the Portuguese table. Sensor text
                // read under one of these two languages therefore maps to the same THERMOCOUPLE_
                // keys under the other.
                XmlNode Thermocouple_J_node = doc.CreateElement("THERMOCOUPLE_J");
                Thermocouple_J_node.InnerText = "Termopar J";
                Root.AppendChild(Thermocouple_J_node);

                XmlNode Thermocouple_K_node = doc.CreateElement("THERMOCOUPLE_K");
                Thermocouple_K_node.InnerText = "Termopar K";
                Root.AppendChild(Thermocouple_K_node);

                XmlNode Thermocouple_S_node = doc.CreateElement("THERMOCOUPLE_S");
                Thermocouple_S_node.InnerText = "Termopar S";
                Root.AppendChild(Thermocouple_S_node);

                XmlNode Thermocouple_R_node = doc.CreateElement("THERMOCOUPLE_R");
                Thermocouple_R_node.InnerText = "Termopar R";
                Root.AppendChild(Thermocouple_R_node);

                XmlNode Thermocouple_T_node = doc.CreateElement("THERMOCOUPLE_T");
                Thermocouple_T_node.InnerText = "Termopar T";
                Root.AppendChild(Thermocouple_T_node);

                XmlNode Thermocouple_B_node = doc.CreateElement("THERMOCOUPLE_B");
                Thermocouple_B_node.InnerText = "Termopar B";
                Root.AppendChild(Thermocouple_B_node);

                XmlNode Thermocouple_N_node = doc.CreateElement("THERMOCOUPLE_N");
                Thermocouple_N_node.InnerText = "Termopar N";
                Root.AppendChild(Thermocouple_N_node);

                XmlNode Thermocouple_E_node = doc.CreateElement("THERMOCOUPLE_E");
                Thermocouple_E_node.InnerText = "Termopar E";
                Root.AppendChild(Thermocouple_E_node);

                XmlNode ohms_units_node = doc.CreateElement("OHMS_UNITS");
                ohms_units_node.InnerText = "ohms";
                Root.AppendChild(ohms_units_node);

                XmlNode start_node = doc.CreateElement("START");
                start_node.InnerText = "Iniciar";
                Root.AppendChild(start_node);

                XmlNode restart_node = doc.CreateElement("RESTART");
                restart_node.InnerText = "Reiniciar";
                Root.AppendChild(restart_node);

                XmlNode title_node = doc.CreateElement("ADJUST_CURRENT");
                title_node.InnerText = "Ajustar Corriente";
                Root.AppendChild(title_node);

                XmlNode btn_inc_node = doc.CreateElement("INCREMENT");
                btn_inc_node.InnerText = "Incrementar";
                Root.AppendChild(btn_inc_node);

                XmlNode btn_dec_node = doc.CreateElement("DECREMENT");
                btn_dec_node.InnerText = "Decrementar";
                Root.AppendChild(btn_dec_node);

                XmlNode title_Commands_node = doc.CreateElement("COMMANDS");
                title_Commands_node.InnerText = "Comandos";
                Root.AppendChild(title_Commands_node);

                XmlNode btn_save_node = doc.CreateElement("SAVE");
                btn_save_node.InnerText = "Guardar";
                Root.AppendChild(btn_save_node);

                XmlNode curr_inc_node = doc.CreateElement("CURRENT_INCREMENTED");
                curr_inc_node.InnerText = "Corriente Incrementada";
                Root.AppendChild(curr_inc_node);

                XmlNode curr_not_inc_node = doc.CreateElement("CURRENT_NOT_INCREMENTED");
                curr_not_inc_node.InnerText = "La corriente no se incrementó. Inténtelo de nuevo ...";
                Root.AppendChild(curr_not_inc_node);

                XmlNode curr_dec_node = doc.CreateElement("CURRENT_DECREMENTED");
                curr_dec_node.InnerText = "Corriente Decrementada";
                Root.AppendChild(curr_dec_node);

                XmlNode curr_not_dec_node = doc.CreateElement("CURRENT_NOT_DECREMENTED");
                curr_not_dec_node.InnerText = "Corriente no decrementada. Inténtelo de nuevo ...";
                Root.AppendChild(curr_not_dec_node);

                XmlNode calib_started_node = doc.CreateElement("CALIB_STARTED");
                calib_started_node.InnerText = "Calibración Guardada";
                Root.AppendChild(calib_started_node);

                XmlNode not_calib_started_node = doc.CreateElement("CALIB_NOT_STARTED");
                not_calib_started_node.InnerText = "Calibración no iniciada. Inténtelo de nuevo ...";
                Root.AppendChild(not_calib_started_node);

                XmlNode calib_saved_node = doc.CreateElement("CALIB_SAVED");
                calib_saved_node.InnerText = "Calibración guardada";
                Root.AppendChild(calib_saved_node);

                XmlNode not_calib_saved_node = doc.CreateElement("CALIB_NOT_SAVED");
                not_calib_saved_node.InnerText = "Calibración no guardada. Inténtelo de nuevo ...";
                Root.AppendChild(not_calib_saved_node);

                XmlNode calib_ended_node = doc.CreateElement("CALIB_ENDED");
                calib_ended_node.InnerText = "Calibración terminada.";
                Root.AppendChild(calib_ended_node);

                XmlNode not_calib_ended_node = doc.CreateElement("CALIB_NOT_ENDED");
                not_calib_ended_node.InnerText = "Calibración no terminada. Inténtelo de nuevo...";
                Root.AppendChild(not_calib_ended_node);

                XmlNode calib_step1_node = doc.CreateElement("CALIB_STEP_1");
                calib_step1_node.InnerText = "Passo 1 de 2 - A calibrar los 4mA";
                Root.AppendChild(calib_step1_node);

                XmlNode calib_step2_node = doc.CreateElement("CALIB_STEP_2");
                calib_step2_node.InnerText = "Passo 2 de 2 - A calibrar los 19mA";
                Root.AppendChild(calib_step2_node);

                XmlNode title_error_node = doc.CreateElement("ERROR_CONDITION");
                title_error_node.InnerText = "Condición de error";
                Root.AppendChild(title_error_node);

                XmlNode Namur_ups_node = doc.CreateElement("NAMUR_UPSCALE");
                Namur_ups_node.InnerText = "Namur NE43 Escala Superior";
                Root.AppendChild(Namur_ups_node);

                XmlNode Namur_dws_node = doc.CreateElement("NAMUR_DOWNSCALE");
                Namur_dws_node.InnerText = "Namur NE43 Escala Menor";
                Root.AppendChild(Namur_dws_node);

                XmlNode user_ups_node = doc.CreateElement("USER_UPSCALE");
                user_ups_node.InnerText = "Escala Superior Usuario";
                Root.AppendChild(user_ups_node);

                XmlNode user_dws_node = doc.CreateElement("USER_DOWNSCALE");
                user_dws_node.InnerText = "Escala Menor Usuario";
                Root.AppendChild(user_dws_node);

                XmlNode offset_node = doc.CreateElement("CURRENT_OFFSET");
                offset_node.InnerText = "Offset de Corriente";
                Root.AppendChild(offset_node);

                XmlNode millivolts_node = doc.CreateElement("MILIVOLTS");
                millivolts_node.InnerText = "mV";
                Root.AppendChild(millivolts_node);

                XmlNode res_max_node = doc.CreateElement("RES_MAX");
                res_max_node.InnerText = "Resistencia Máx.";
                Root.AppendChild(res_max_node);

                XmlNode res_min_node = doc.CreateElement("RES_MIN");
                res_min_node.InnerText = "Resistencia Mín.";
                Root.AppendChild(res_min_node);

                XmlNode tens_max_node = doc.CreateElement("TENS_MAX");
                tens_max_node.InnerText = "Tension Máx.";
                Root.AppendChild(tens_max_node);

                XmlNode tens_min_node = doc.CreateElement("TENS_MIN");
                tens_min_node.InnerText = "Tension Mín.";
                Root.AppendChild(tens_min_node);

                XmlNode get_temp_n = doc.CreateElement("GET_TEMPERATURE");
                get_temp_n.InnerText = "Leer Temperatura";
                Root.AppendChild(get_temp_n);

                XmlNode get_mv_n = doc.CreateElement("GET_MILIVOLTS");
                get_mv_n.InnerText = "Leer MiliVolts";
                Root.AppendChild(get_mv_n);

                XmlNode get_ohm_n = doc.CreateElement("GET_RESISTANCE");
                get_ohm_n.InnerText = "Leer Resistencia";
                Root.AppendChild(get_ohm_n);
                #endregion GENERIC_STRINGS

                #region MESSAGE_BOX

                XmlNode WARNING = doc.CreateElement("WARNING");
                WARNING.InnerText = "Aviso";
                Root.AppendChild(WARNING);

                XmlNode GET_DEVICE_INFO_n = doc.CreateElement("GET_DEVICE_INFO");
                GET_DEVICE_INFO_n.InnerText = "No se encontró dispositivo. Inténtelo de nuevo, por favor. Si el problema persiste, póngase en contacto con su distribuidor.";
                Root.AppendChild(GET_DEVICE_INFO_n);

                XmlNode mount_command_n = doc.CreateElement("SEND_CONFIG");
                mount_command_n.InnerText = "Envío de la configuración ha fallado. Inténtelo de nuevo favor.Se el problema persiste, contacte con su distribuidor.";
                Root.AppendChild(mount_command_n);

                XmlNode answer_error_n = doc.CreateElement("COMUNICATION_ERROR");
                answer_error_n.InnerText = "Error de Comunicacion";
                Root.AppendChild(answer_error_n);
                #endregion MESSAGE_BOX

                #region BUTTONS

                XmlNode Btn_Connect_n = doc.CreateElement("BTN_CONNECT");
                Btn_Connect_n.InnerText = "Conectarse";
                Root.AppendChild(Btn_Connect_n);

                XmlNode Btn_Read_n = doc.CreateElement("BTN_READ");
                Btn_Read_n.InnerText = "Leer";
                Root.AppendChild(Btn_Read_n);

                XmlNode Btn_Write_n = doc.CreateElement("BTN_WRITE");
                Btn_Write_n.InnerText = "Escribir";
                Root.AppendChild(Btn_Write_n);

                XmlNode Btn_PDF_n = doc.CreateElement("BTN_PDF");
                Btn_PDF_n.InnerText = "Informe";
                Root.AppendChild(Btn_PDF_n);

                XmlNode Btn_LoadDef_n = doc.CreateElement("BTN_LOAD_DEF");
                Btn_LoadDef_n.InnerText = "Definiciones Originales";
                Root.AppendChild(Btn_LoadDef_n);

                XmlNode Btn_Calib = doc.CreateElement("BTN_CALIB");
                Btn_Calib.InnerText = "Calibracion";
                Root.AppendChild(Btn_Calib);

                #endregion BUTTONS

                #region TOOLTIPS

                XmlNode limits = doc.CreateElement("PARAMETER");
                limits.InnerText = "Limites: ";
                Root.AppendChild(limits);

                XmlNode max = doc.CreateElement("MAXIMUM");
                max.InnerText = "Máximo: ";
                Root.AppendChild(max);

                XmlNode max_A = doc.CreateElement("MAXIMUM_A");
                max_A.InnerText = "Máxima: ";
                Root.AppendChild(max_A);

                XmlNode min = doc.CreateElement("MINIMUM");
                min.InnerText = "Mínimo: ";
                Root.AppendChild(min);

                XmlNode min_A = doc.CreateElement("MINIMUM_A");
                min_A.InnerText = "Mínima: ";
                Root.AppendChild(min_A);

                XmlNode tip_open = doc.CreateElement("TOOLTIP_OPEN");
                tip_open.InnerText = "Abrir una configuración guardada";
                Root.AppendChild(tip_open);

                XmlNode tip_save = doc.CreateElement("TOOLTIP_SAVE");
                tip_save.InnerText = "Guardar la configuración actual";
                Root.AppendChild(tip_save);

                XmlNode tip_save_as = doc.CreateElement("TOOLTIP_SAVE_AS");
                tip_save_as.InnerText = "Guardar la configuración actual en otro archivo";
                Root.AppendChild(tip_save_as);

                XmlNode tips_read_config = doc.CreateElement("TOOLTIP_READ");
                tips_read_config.InnerText = "Leer la configuración del dispositivo";
                Root.AppendChild(tips_read_config);

                XmlNode tips_write_config = doc.CreateElement("TOOLTIP_WRITE");
                tips_write_config.InnerText = "Escribir la configuración del dispositivo";
                Root.AppendChild(tips_write_config);

                XmlNode tips_PDF = doc.CreateElement("TOOLTIP_PDF");
                tips_PDF.InnerText = "Generar un informe de configuración en formato PDF";
                Root.AppendChild(tips_PDF);

                XmlNode tips_Load_Default = doc.CreateElement("TOOLTIP_LOAD_DEFAULT");
                tips_Load_Default.InnerText = "Escribir las configuraciones de fábrica";
                Root.AppendChild(tips_Load_Default);

                XmlNode tip_user_id = doc.CreateElement("TOOLTIP_DESC");
                tip_user_id.InnerText = "Frase descriptiva del transmisor";
                Root.AppendChild(tip_user_id);

                XmlNode tip_refresh_time = doc.CreateElement("TOOLTIP_REFRESH");
                tip_refresh_time.InnerText = "Periodo de actualización de salida en milisegundos";
                Root.AppendChild(tip_refresh_time);

                XmlNode tip_sensor = doc.CreateElement("TOOLTIP_SENSOR");
                tip_sensor.InnerText = "Tipo de sensor conectado al transmisor";
                Root.AppendChild(tip_sensor);

                XmlNode tips_Temperature = doc.CreateElement("TOOLTIP_TEMPERATURE");
                tips_Temperature.InnerText = "Rango de temperatura de operation del sensor";
                Root.AppendChild(tips_Temperature);

                XmlNode tips_milivolts = doc.CreateElement("TOOLTIP_MILIVOLTS");
                tips_milivolts.InnerText = "Rango de operation en milivolts";
                Root.AppendChild(tips_milivolts);

                XmlNode tips_ohms = doc.CreateElement("TOOLTIP_RESISTANCE");
                tips_ohms.InnerText = "Rango de operation en ohms";
                Root.AppendChild(tips_ohms);

                XmlNode tips_ohms_cable = doc.CreateElement("TOOLTIP_OHMS");
                tips_ohms_cable.InnerText = "Haga clic en el botón Medir para medir la resistencia conectada al transmisor";
                Root.AppendChild(tips_ohms_cable);

                XmlNode tips_ohms_btn_measure = doc.CreateElement("TOOLTIP_BTN_MEASURE_OHMS");
                tips_ohms_btn_measure.InnerText = "Medir la resistencia conectada al transmisor";
                Root.AppendChild(tips_ohms_btn_measure);

                XmlNode tips_temperature_btn_measure = doc.CreateElement("TOOLTIP_BTN_MEASURE_TEMP");
                tips_temperature_btn_measure.InnerText = "Medir la temperatura de sensor";
                Root.AppendChild(tips_temperature_btn_measure);

                XmlNode tips_temperature_txt_measure = doc.CreateElement("TOOLTIP_TXT_TEMP");
                tips_temperature_txt_measure.InnerText = "Clic en el botão \"Leer Temperatura\" para medir la temperatura del sensor";
                Root.AppendChild(tips_temperature_txt_measure);

                XmlNode tip_current = doc.CreateElement("TOOLTIP_CURR");
                tip_current.InnerText = "Rango de corriente de salida en miliamperes";
                Root.AppendChild(tip_current);

                XmlNode tip_invert = doc.CreateElement("TOOLTIP_INVERT");
                tip_invert.InnerText = "Invertir la corriente de salida";
                Root.AppendChild(tip_invert);

                XmlNode tip_offset = doc.CreateElement("TOOLTIP_CURR_OFFSET");
                tip_offset.InnerText = "Offset de corriente de salida en miliamperes";
                Root.AppendChild(tip_offset);

                XmlNode tip_current_error = doc.CreateElement("TOOLTIP_ERROR");
                tip_current_error.InnerText = "Corriente de salida quando el sensor está abajo del rango de operacion";
                Root.AppendChild(tip_current_error);

                XmlNode tip_current_error_up = doc.CreateElement("TOOLTIP_ERROR_UP");
                tip_current_error_up.InnerText = "Corriente de salida quando el sensor está por encima del rango de operacion";
                Root.AppendChild(tip_current_error_up);

                XmlNode tip_current_range = doc.CreateElement("TOOLTIP_CURRENT_LIMIT");
                tip_current_range.InnerText = "Limite da corriente de salida. Estándar Namur NE43 o definido por el usuario.";
                Root.AppendChild(tip_current_range);

                XmlNode tip_NAMUR = doc.CreateElement("TOOLTIP_NAMUR");
                tip_NAMUR.InnerText = "Corriente de salida de acuerdo con NAMUR NE43 o definido por el usuario.";
                Root.AppendChild(tip_NAMUR);

                XmlNode tip_current_error_downscale = doc.CreateElement("TOOLTIP_DOWNSCALE_ERROR");
                tip_current_error_downscale.InnerText = "Corriente de salida en caso de fallo del sensor. Fim escala menor.";
                Root.AppendChild(tip_current_error_downscale);

                XmlNode tip_current_error_upscale = doc.CreateElement("TOOLTIP_UPSCALE_ERROR");
                tip_current_error_upscale.InnerText = "Corriente de salida en caso de fallo del sensor. Fim escala menor.";
                Root.AppendChild(tip_current_error_upscale);

                #endregion TOOLTIPS
                #region TAB_TOOLS
                XmlNode TOOL_Load_Default = doc.CreateElement("LOAD_DEFAULT");
                TOOL_Load_Default.InnerText = "Ajustes de Fábrica";
                Root.AppendChild(TOOL_Load_Default);

                XmlNode TOOLTIPS_TAB_CALIBRATION = doc.CreateElement("TOOLTIP_CALIB");
                TOOLTIPS_TAB_CALIBRATION.InnerText = "Calibrar el transmisor";
                Root.AppendChild(TOOLTIPS_TAB_CALIBRATION);
                #endregion TAB_TOOLS
                #region TAB_CALIBRATION

                XmlNode tag_temperature = doc.CreateElement("TEMPERATURE");
                tag_temperature.InnerText = "Temperatura";
                Root.AppendChild(tag_temperature);

                XmlNode tag_resistance = doc.CreateElement("RESISTANCE");
                tag_resistance.InnerText = "Resistencia";
                Root.AppendChild(tag_resistance);

                XmlNode tag_tension = doc.CreateElement("TENSION");
                tag_tension.InnerText = "Tension";
                Root.AppendChild(tag_tension);

                XmlNode tag_current = doc.CreateElement("CURRENT");
                tag_current.InnerText = "Corriente";
                Root.AppendChild(tag_current);

                XmlNode tag_continuous = doc.CreateElement("CONTINUOS");
                tag_continuous.InnerText = "Continuo";
                Root.AppendChild(tag_continuous);

                XmlNode tag_namur_error = doc.CreateElement("ERROR_LIMITS");
                tag_namur_error.InnerText = "Limites de error";
                Root.AppendChild(tag_namur_error);

                XmlNode tag_Namur_UpScale = doc.CreateElement("UPSCALE");
                tag_Namur_UpScale.InnerText = "Error de circuito abierto";
                Root.AppendChild(tag_Namur_UpScale);

                XmlNode tag_Namur_DownScale = doc.CreateElement("DOWNSCALE");
                tag_Namur_DownScale.InnerText = "fallo en el sensor";
                Root.AppendChild(tag_Namur_DownScale);

                XmlNode tag_current_limit = doc.CreateElement("CURR_LIMITS");
                tag_current_limit.InnerText = "Limites de Corriente";
                Root.AppendChild(tag_current_limit);
                #endregion TAB_CALIBRATION

                #region FILE RELATED
                XmlNode invalid_config = doc.CreateElement("INVALID_CONFIG");
                invalid_config.InnerText = "El archivo seleccionado no es válido para este modelo de transmisor.";
                Root.AppendChild(invalid_config);

                XmlNode corrupt_file = doc.CreateElement("CORRUPT_FILE");
                corrupt_file.InnerText = "El archivo seleccionado no es válido para este modelo de transmisor o dañado.";
                Root.AppendChild(corrupt_file);

                XmlNode wrong_device = doc.CreateElement("WRONG_DEVICE");
                wrong_device.InnerText = "Está tratando de leer el dispositivo equivocado. Utilice el botón Buscar y Conectarse, por favor ...";
                Root.AppendChild(wrong_device);
                #endregion FILE RELATED

                #region REPORT

                XmlNode report_title = doc.CreateElement("REPORT_TITLE");
                report_title.InnerText = "Transmisor de Temperatura Termopar";
                Root.AppendChild(report_title);

                XmlNode unsaved_question = doc.CreateElement("UNSAVED_QUESTION");
                unsaved_question.InnerText = "¿Desea guardar los cambios realizados en el archivo ";
                Root.AppendChild(unsaved_question);
                #endregion REPORT

                #region UI_OPTIONS

                XmlNode btn_adv_opt = doc.CreateElement("BTN_ADVANCED_OPTIONS");
                btn_adv_opt.InnerText = "Opciones Avanzadas";
                Root.AppendChild(btn_adv_opt);

                XmlNode tip_adv_options = doc.CreateElement("TOOLTIP_AVANCADAS");
                tip_adv_options.InnerText = "Mostrar/Ocultar opciones avanzadas";
                Root.AppendChild(tip_adv_options);

                XmlNode btn_bas_opt = doc.CreateElement("BTN_BASIC_OPTIONS");
                btn_bas_opt.InnerText = "Opciones Básicas";
                Root.AppendChild(btn_bas_opt);

                XmlNode tip_bas_options = doc.CreateElement("TOOLTIP_BASIC_OPTIONS");
                tip_bas_options.InnerText = "Mostrar opciones básicas";
                Root.AppendChild(tip_bas_options);

                #endregion UI_OPTIONS

                doc.Save(FileName);
            }
            catch (Exception erro)
            {
                MessageBox.Show(erro.Message, "Creating Spanish Language File", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Reads the VERSION text of a generated XML file. It returns NONE when ROOT has no VERSION
        /// child and ERROR on any exception, such as a missing or malformed file. Both results make
        /// the calling builder rebuild the file.
        /// </summary>
        private string Get_Version_File(string filePath)
        {
            try
            {
                string ret_val = "NONE";

                XmlDocument doc = new XmlDocument();
                doc.Load(filePath);
                XmlElement root = doc.DocumentElement;

                // Casting each child to XmlElement throws on a comment or other non-element node
                // directly under ROOT. That lands in the catch and yields ERROR.
                foreach (XmlElement node in root)
                {
                    if (node.Name == "VERSION")
                    {
                        ret_val = node.InnerText;
                        break;
                    }
                }

                return ret_val;

            }
            catch
            {
                return "ERROR";
            }
        }

        #region GET_SET_VALUES

        /// <summary>
        /// Copies the serial settings from this program's settings file into the serial wrapper's
        /// own settings file and reloads the port with them. It starts from the wrapper's current
        /// settings, so fields not listed here, including the port name, keep their values. Any
        /// failure is swallowed without a message.
        /// </summary>
        public void Copy_Serial_Settings()
        {
            try
            {
                #region LOAD_COMMUNICATION_SERIAL_PORT_CONFIG

                string baudrate = "";
                string databits = "";
                string parity = "";
                string stopbits = "";
                string timeout_writes = "";
                string timeout_reads = "";
                string handshaking = "";

                XmlDocument doc = new XmlDocument();
                doc.Load(Settings_File_path);
                XmlElement root = doc.DocumentElement;

                // Children are matched by name, so their order under SERIAL_PORT does not matter.
                // A missing child leaves its string empty.
                foreach (XmlElement node in root)
                {
                    if (node.Name == "SERIAL_PORT")
                    {
                        foreach (XmlElement node2 in node)
                        {
                            if (node2.Name == "DATABITS")
                            {
                                databits = node2.InnerText;
                            }
                            else if (node2.Name == "BAUDRATE")
                            {
                                baudrate = node2.InnerText;
                            }
                            else if (node2.Name == "PARITY")
                            {
                                parity = node2.InnerText;
                            }
                            else if (node2.Name == "STOP_BITS")
                            {
                                stopbits = node2.InnerText;
                            }
                            else if (node2.Name == "WRITETIMEOUT")
                            {
                                timeout_writes = node2.InnerText;
                            }
                            else if (node2.Name == "READTIMEOUT")
                            {
                                timeout_reads = node2.InnerText;
                            }
                            else if (node2.Name == "HANDSHAKE")
                            {
                                handshaking = node2.InnerText;
                            }
                        }
                    }
                }

                My_Serial_Port.My_Serial_Port_conf.Serial_Settings settings_serial_conf;

                // Taking the wrapper's current settings as the base is what preserves the fields
                // this method does not set.
                settings_serial_conf = Serial_Port.Read_Settings_File();
                // An empty or non-numeric value throws FormatException here, before anything is
                // written. One bad entry therefore cancels the whole copy silently.
                settings_serial_conf.Baudrate = Convert.ToInt32(baudrate);
                settings_serial_conf.Parity = parity;
                settings_serial_conf.DataBits = Convert.ToInt32(databits);
                settings_serial_conf.StopBits = stopbits;

                settings_serial_conf.WriteTimeout = Convert.ToInt32(timeout_writes);
                settings_serial_conf.ReadTimeout = Convert.ToInt32(timeout_reads);
                settings_serial_conf.Handshaking = handshaking;

                // Send_Command_to_Device reloads from Read_Settings_File before every command, so
                // only values written to the wrapper's file here persist into later sends.
                Serial_Port.Write_Settings_file(settings_serial_conf);

                Serial_Port.Reload_Serial_Configs(settings_serial_conf);
                #endregion LOAD_COMMUNICATION_SERIAL_PORT_CONFIG
            }
            catch
            {

            }
        }

        /// <summary>
        /// Loads the settings file on every call and returns the bytes, timeout and retries stored
        /// under COMMANDS for the given command. A missing element gives the default struct, with
        /// null bytes and zero retries, and no message. A read or parse failure shows a message box
        /// and returns whatever was filled in before the failure.
        /// </summary>
        public Command_struct Get_Command_Info(Command_Names Name)
        {
            Command_struct tmp = new Command_struct();

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(Settings_File_path);
                XmlElement root = doc.DocumentElement;

                foreach (XmlElement node in root)
                {
                    if (node.Name == "COMMANDS")
                    {
                        foreach (XmlElement node2 in node)
                        {
                            // Name.ToString() gives the member name, so Command_Names.GET_TEMP
                            // looks for the element GET_TEMP.
                            if (node2.Name == Name.ToString())
                            {
                                // The three values are taken by position: index 0 must be COMMAND,
                                // 1 TIMEOUT and 2 RETRIES. A comment inserted among them would
                                // shift these indexes.
                                tmp.Command_bytes = ConvertCommand2ByteArray(node2.ChildNodes[0].InnerText);
                                tmp.Timeout = Convert.ToInt32(node2.ChildNodes[1].InnerText);
                                tmp.Retries = Convert.ToInt32(node2.ChildNodes[2].InnerText);

                                break;
                            }
                        }
                        // Stops after the first COMMANDS element, whether or not the command was
                        // found there.
                        break;
                    }
                }
            }
            catch (Exception erro)
            {
                MessageBox.Show(erro.Message, "Getting Command", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return tmp;
        }

        #region REFRESH_TIMES

        /// <summary>
        /// Returns the refresh period default and bounds. All three stay 0 if the file or
        /// REFRESH_TIME cannot be read.
        /// </summary>
        public Refresh_Time_Struct Get_Time_Refresh_Values()
        {
            Refresh_Time_Struct refresh_time;

            refresh_time.Default = refresh_time.Maximum = refresh_time.Minimum = 0;

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(Settings_File_path);
                XmlElement root = doc.DocumentElement;

                foreach (XmlElement node in root)
                {
                    if (node.Name == "REFRESH_TIME")
                    {
                        // The first three children of REFRESH_TIME are taken as Default, Maximum
                        // and Minimum regardless of their names. The generated file gives 1000,
                        // 10000 and 500.
                        refresh_time.Default = Convert.ToDecimal(node.ChildNodes[0].InnerText);
                        refresh_time.Maximum = Convert.ToDecimal(node.ChildNodes[1].InnerText);
                        refresh_time.Minimum = Convert.ToDecimal(node.ChildNodes[2].InnerText);

                        break;
                    }
                }
            }
            catch (Exception erro)
            {
                MessageBox.Show(erro.Message, "Getting Resfresh Time", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return refresh_time;
        }

        #endregion REFRESH_TIMES

        #region LANGUAGE

        /// <summary>
        /// Returns the text of the first direct child of ROOT in the selected language file whose
        /// element name equals the key, or an empty string if there is none. The file is loaded
        /// from disk on every call.
        /// </summary>
        public string Get_Translation_Phrase(string word2Translate)
        {
            string ret_val = "";

            try
            {
                XmlDocument doc = new XmlDocument();
                // With Language_Selected set to ENGLISH this loads SPT_88TC_ENGLISH.xml from
                // appPath. A missing file shows a message box naming it and returns an empty
                // string.
                doc.Load(appPath + "\\" + Model + "_" + Language_Selected.ToUpper() + ".xml");
                XmlNode root = doc.DocumentElement;

                foreach (XmlNode node in root)
                {
                    // Exact, case-sensitive comparison of element names; the loop stops at the
                    // first match.
                    if (node.Name == word2Translate)
                    {
                        ret_val = node.InnerText;
                        break;
                    }
                }
            }
            catch (Exception erro)
            {
                MessageBox.Show(erro.Message, "Loading Translation File " + Language_Selected.ToUpper() + ".xml", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return ret_val;
        }

        /// <summary>
        /// Reads LANG_CHOSEN from the settings file. It returns English when the element is missing
        /// or the file cannot be read, the latter also with a message box.
        /// </summary>
        public string Get_Language_Selected()
        {
            string ret_val = "English";

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(Settings_File_path);
                XmlNode root = doc.DocumentElement;

                foreach (XmlNode node in root)
                {
                    if (node.Name == "LANG_CHOSEN")
                    {
                        ret_val = node.InnerText;
                        break;
                    }
                }
            }
            catch (Exception erro)
            {
                MessageBox.Show(erro.Message, "Getting Language Selected", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return ret_val;
        }

        /// <summary>
        /// Stores the language in upper case, both in LANG_CHOSEN and in Language_Selected; Español
        /// becomes ESPAÑOL, which matches the file suffix Get_Translation_Phrase builds. The field
        /// changes only after the file has been saved, so a failed save leaves both unchanged. If
        /// LANG_CHOSEN is absent, the file is saved without it but the field is still updated.
        /// </summary>
        public void Set_Language_Selected(string Language)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(Settings_File_path);
                XmlNode root = doc.DocumentElement;

                foreach (XmlNode node in root)
                {
                    if (node.Name == "LANG_CHOSEN")
                    {
                        node.InnerText = Language.ToUpper();
                        break;
                    }
                }

                doc.Save(Settings_File_path);

                Language_Selected = Language.ToUpper();

            }

            catch (Exception erro)
            {
                MessageBox.Show(erro.Message, "Setting Language Selected", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        #endregion LANGUAGE

        #region TEMPERATURE_RELATED

        /// <summary>
        /// Maps a sensor's display text to its range in two steps. First it finds, in the selected
        /// language file, the first ROOT child whose text equals Sensor_Type and takes that child's
        /// element name. Then it reads MINIMUM and MAXIMUM under that name in SENSORS of the
        /// settings file. Under Portuguese, Termopar B gives THERMOCOUPLE_B and the range 400 to
        /// 1820. Unknown text leaves Type empty, so both limits stay 0 without any message.
        /// </summary>
        public Temperature_limits_struct Get_Temperature_Limits(string Sensor_Type)
        {
            string Type = "";
            
            Temperature_limits_struct limits;
            limits.Maximum = limits.Minimum = 0;

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(appPath + "\\" + Model + "_" + Language_Selected.ToUpper()  + ".xml");
                XmlNode root = doc.DocumentElement;

                foreach (XmlNode node in root)
                {
                    // Compares the whole InnerText, so Thermocouple K matches but Thermocouple K
                    // with a trailing space does not.
                    if (node.InnerText == Sensor_Type)
                    {
                        Type = node.Name;
                        break;
                    }
                }

                // The same XmlDocument is reloaded with the settings file, which replaces the
                // language tree.
                doc.Load(Settings_File_path);
                root = doc.DocumentElement;

                foreach (XmlNode node in root)
                {
                    if (node.Name == "SENSORS")
                    {
                        foreach (XmlNode node2 in node)
                        {
                            if (node2.Name == Type)
                            {
                                foreach (XmlNode node3 in node2)
                                {
                                    if (node3.Name == "TEMPERATURE")
                                    {
                                        foreach (XmlNode node4 in node3)
                                        {
                                            if (node4.Name == "MAXIMUM")
                                            {
                                                // Parsed with Convert.ToInt32, giving -270 and 1372
                                                // for THERMOCOUPLE_K with the generated file.
                                                limits.Maximum = Convert.ToInt32(node4.InnerText);
                                            }
                                            else if(node4.Name == "MINIMUM")
                                            {
                                                limits.Minimum = Convert.ToInt32(node4.InnerText);
                                            }
                                        }
                                    }
                                }
                                // Ends the scan of SENSORS once the matching sensor has been read.
                                // The outer loop still visits the remaining ROOT children, without
                                // effect.
                                break;
                            }
                        }
                    }
                }
            }

            catch (Exception erro)
            {
                MessageBox.Show(erro.Message, "Getting Temperature Limits", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);    
            }

            return limits;
        }

        #endregion TEMPERATURE_RELATED

        #region NAMUR_RELATED

        /// <summary>
        /// Reads the four NAMUR_* values from OUTPUT_CURRENT and converts tenths to mA. Any value
        /// not found stays 0.
        /// </summary>
        public NAMUR_Limits_struct Get_Namur_Limits()
        {
            NAMUR_Limits_struct limits;

            limits.Current_DOWN = limits.Current_UP = limits.Error_DownScale = limits.Error_UpScale = 0;

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(Settings_File_path);
                XmlNode root = doc.DocumentElement;

                foreach (XmlNode node in root)
                {
                    if (node.Name == "OUTPUT_CURRENT")
                    {
                        foreach (XmlNode node2 in node)
                        {
                            if (node2.Name == "NAMUR_UP_SCALE")
                            {
                                // Decimal division keeps the fraction, so 205 / 10 = 20.5.
                                limits.Current_UP = Convert.ToDecimal(node2.InnerText) / 10;
                            }
                            else if (node2.Name == "NAMUR_DOWN_SCALE")
                            {
                                limits.Current_DOWN = Convert.ToDecimal(node2.InnerText) / 10;
                            }
                            else if (node2.Name == "NAMUR_UP_SCALE_ERROR")
                            {
                                limits.Error_UpScale = Convert.ToDecimal(node2.InnerText) / 10;
                            }
                            else if (node2.Name == "NAMUR_DOWN_SCALE_ERROR")
                            {
                                limits.Error_DownScale = Convert.ToDecimal(node2.InnerText) / 10;
                            }
                        }
                        break;
                    }
                }
            }
            catch (Exception erro)
            {
                MessageBox.Show(erro.Message, "Getting Namur Standard", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return limits;
        }

        #endregion NAMUR_RELATED

        #region I_ERROR

        /// <summary>
        /// Follows the same pattern as Get_Namur_Limits for the ERROR_UP_* and ERROR_DOWN_* bounds,
        /// returning zeros for anything missing.
        /// </summary>
        public Error_Limits_struct Get_Error_Limits()
        {
            Error_Limits_struct I_limits;

            I_limits.error_Down_maximum = I_limits.error_Down_minimum = I_limits.error_Up_maximum = I_limits.error_Up_minimum = 0;

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(Settings_File_path);
                XmlNode root = doc.DocumentElement;

                foreach (XmlNode node in root)
                {
                    if (node.Name == "OUTPUT_CURRENT")
                    {
                        foreach (XmlNode node2 in node)
                        {
                            if (node2.Name == "ERROR_UP_MAX")
                            {
                                I_limits.error_Up_maximum = Convert.ToDecimal(node2.InnerText) / 10;
                            }
                            else if (node2.Name == "ERROR_UP_MIN")
                            {
                                I_limits.error_Up_minimum = Convert.ToDecimal(node2.InnerText) / 10;
                            }
                            else if (node2.Name == "ERROR_DOWN_MAX")
                            {
                                I_limits.error_Down_maximum = Convert.ToDecimal(node2.InnerText) / 10;
                            }
                            else if (node2.Name == "ERROR_DOWN_MIN")
                            {
                                I_limits.error_Down_minimum = Convert.ToDecimal(node2.InnerText) / 10;
                            }
                        }
                        break;
                    }
                }
            }
            catch (Exception erro)
            {
                MessageBox.Show(erro.Message, "Getting Current Error Limits", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return I_limits;
        }

        #endregion I_ERROR

        #region CURRENT

        /// <summary>
        /// Returns the output range in whole mA; both values stay 0 if the file cannot be read.
        /// </summary>
        public Current_Limits_struct Get_Current_Limits()
        {
            Current_Limits_struct current_range;

            current_range.current_max = current_range.current_min = 0;

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(Settings_File_path);
                XmlNode root = doc.DocumentElement;

                foreach (XmlNode node in root)
                {
                    if (node.Name == "OUTPUT_CURRENT")
                    {
                        foreach (XmlNode node2 in node)
                        {
                            if (node2.Name == "CURRENT_MAX")
                            {
                                // Integer division truncates: 200 gives 20, but a stored 195 would
                                // give 19 rather than 19.5.
                                current_range.current_max = Convert.ToInt32(node2.InnerText) / 10;
                            }
                            else if (node2.Name == "CURRENT_MIN")
                            {
                                current_range.current_min = Convert.ToInt32(node2.InnerText) / 10;
                            }
                        }
                        break;
                    }
                }
            }
            catch (Exception erro)
            {
                MessageBox.Show(erro.Message, "Getting Current Limits", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return current_range;
        }

        #endregion CURRENT

        #region CURRENT_IOFFSET

        /// <summary>
        /// Offset bounds with decimal division, so -10 gives -1.0 and a stored 5 would give 0.5.
        /// </summary>
        public Offset_Current_struct Get_Offset_Limits()
        {
            Offset_Current_struct current_range;

            current_range.offset_max = current_range.offset_min = 0;

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(Settings_File_path);
                XmlNode root = doc.DocumentElement;

                foreach (XmlNode node in root)
                {
                    if (node.Name == "OUTPUT_CURRENT")
                    {
                        foreach (XmlNode node2 in node)
                        {
                            if (node2.Name == "OFFSET_MAX")
                            {
                                current_range.offset_max = Convert.ToDecimal(node2.InnerText) / 10;
                            }
                            else if (node2.Name == "OFFSET_MIN")
                            {
                                current_range.offset_min = Convert.ToDecimal(node2.InnerText) / 10;
                            }
                        }
                        break;
                    }
                }
            }
            catch (Exception erro)
            {
                MessageBox.Show(erro.Message, "Getting Current Offset Limits", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return current_range;
        }

        #endregion CURRENT_IOFFSET

        /// <summary>
        /// Returns the display names of the supported probes in PROBES order, translated into the
        /// current language. These texts are the ones Get_Temperature_Limits maps back to sensor
        /// keys. It returns null if PROBES is missing, and a missing translation leaves an empty
        /// entry.
        /// </summary>
        public string[] Get_Sensor_Probes()
        {
            string[] Sensors = null;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(Settings_File_path);
                XmlElement root = doc.DocumentElement;

                foreach (XmlNode node in root)
                {
                    if (node.Name == "PROBES")
                    {
                        string sensors_read = node.InnerText;
                        // With the default list this gives eight entries, from THERMOCOUPLE_J to
                        // THERMOCOUPLE_T.
                        string[] english_sensors = sensors_read.Split(';');

                        Sensors = new string[english_sensors.Count()];

                        for (int i = 0; i < Sensors.Count(); i++)
                        {
                            // Each call reloads the language file. If that file is missing,
                            // Get_Translation_Phrase shows its own message box once per probe,
                            // eight times with the default list, and every entry is empty.
                            Sensors[i] = Get_Translation_Phrase(english_sensors[i]);
                        }

                        break;
                    }
                }
            }
            catch (Exception erro)
            {
                MessageBox.Show(erro.Message, "Getting Sensor Probes", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return Sensors;
        }
        
        #endregion GET_SET_VALUES

        /// <summary>
        /// Parses text such as 3A;01;00;3B into the bytes 0x3A, 0x01, 0x00, 0x3B, one byte per
        /// token. If a token is not valid hex, a message box appears and that byte and all bytes
        /// after it stay 0.
        /// </summary>
        private byte[] ConvertCommand2ByteArray(string Command)
        {
            string[] split = Command.Split(';');
            byte[] result = new byte[split.Length];

            try
            {
                for (int i = 0; i < split.Length; i++)
                {
                    result[i] = Convert.ToByte(split[i], 16);
                }
            }
            catch (Exception erro)
            {
                MessageBox.Show(erro.Message, "Converting Command", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return result;
        }


        /// <summary>
        /// Attaches a WPF tooltip with the given text to the control, using ToolTip_delay and
        /// ToolTip_duration for timing. Calling it again on the same control replaces the earlier
        /// tooltip.
        /// </summary>
        public void Add_ToolTip(System.Windows.Controls.Control Cont, string TooltipContent)
        {
            System.Windows.Controls.ToolTip tool_tip = new System.Windows.Controls.ToolTip();
            tool_tip.Content = TooltipContent;

            System.Windows.Controls.ToolTipService.SetShowDuration(Cont, ToolTip_duration);
            System.Windows.Controls.ToolTipService.SetInitialShowDelay(Cont, ToolTip_delay);

            Cont.ToolTip = tool_tip;
        }

        /// <summary>
        /// Loads any image System.Drawing can read, re-encodes it as PNG in memory and wraps it in
        /// a WPF BitmapImage.
        /// </summary>
        public BitmapImage LoadImageFromFile(string imgPath)
        {
            Image img = Image.FromFile(imgPath);
            BitmapImage source = new BitmapImage();
            source.BeginInit();
            MemoryStream stream = new MemoryStream();
            img.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            // Disposing the System.Drawing image right after the PNG copy releases the source
            // file, which Image.FromFile keeps open until disposal.
            img.Dispose();
            // Rewinds the stream so the decoder starts at the beginning of the PNG data rather
            // than at its end.
            stream.Seek(0, SeekOrigin.Begin);
            // The stream is not disposed because, with the default cache option, BitmapImage may
            // still read from it after EndInit.
            source.StreamSource = stream;
            source.EndInit();
            return source;
        }

        /// <summary>
        /// Joins bytes as two-digit upper-case hex separated by semicolons, with no trailing
        /// separator. The bytes 0x3A and 0x0A give 3A;0A, and an empty array gives an empty string.
        /// </summary>
        private string Convert_ByteArray2String(byte[] array)
        {
            string str = "";

            for (int i = 0; i < array.Length; i++)
            {
                str += array[i].ToString("X2");
                if (i < array.Length - 1)
                {
                    str += ';';
                }
            }
            return str;
        }

        /// <summary>
        /// Copies each character's code into one byte, so the text :A gives 0x3A, 0x41. A character
        /// above 255 throws on conversion; a message box then appears, and that byte and the rest
        /// stay 0.
        /// </summary>
        public byte[] ConvertString2ByteArray(string str)
        {
            byte[] result = new byte[str.Length];

            try
            {
                for (int i = 0; i < str.Length; i++)
                {
                    result[i] = Convert.ToByte(str[i]);
                }
            }
            catch (Exception erro)
            {
                MessageBox.Show(erro.Message, "Converting Answer", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return result;
        }

        /// <summary>
        /// Shortcut to Get_Sensor_Temperature, passing this class's own model name.
        /// </summary>
        public double Read_Temperature()
        {
            return Get_Sensor_Temperature(Model);
        }

        /// <summary>
        /// Sends GET_TEMP and decodes a signed 32-bit value in hundredths from reply bytes 3 to 6.
        /// It returns 65535 when the exchange fails. An exception also returns 65535, after showing
        /// a message box.
        /// </summary>
        public double Get_Sensor_Temperature(string Transmitter_Model)
        {
            // Value returned whenever no temperature is decoded. A real reading equals it only if
            // the device reports 6553500.
            double temp_Sensor = 65535;

            try
            {

                command = Get_Command_Info(Command_Names.GET_TEMP);
                byte[] answer = Send_Command_to_Device(command);

                // answer[0] is 0 only for the failure array from Send_Command_to_Device; a valid
                // reply starts with the start byte 0x3A.
                if (answer[0] != 0)
                {

                    int cnt = 3;

                    // Most significant byte first: 00 00 09 C4 is 2500, giving 25.00, and FF FF FF
                    // 38 is -200, giving -2.00.
                    int temp = answer[cnt++] << 24;
                    temp |= answer[cnt++] << 16;
                    temp |= answer[cnt++] << 8;
                    temp |= answer[cnt++];

                    temp_Sensor = ((double)temp / 100);
                }

                Serial_Port.Close();

            }

            catch (Exception erro)
            {
                MessageBox.Show(erro.Message, "Getting Temperature Sensor", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return temp_Sensor;
        }

        /// <summary>
        /// Sends CONFIG_ENTER and returns true only for a validated reply. A failed exchange
        /// returns false, and an exception returns false after a message box.
        /// </summary>
        public bool Enter_Configuration_Mode()
        {
            try
            {
                command = Get_Command_Info(Command_Names.CONFIG_ENTER);
                byte[] answer = Send_Command_to_Device(command);

                if (answer[0] != 0)
                    return true;

            }
            catch (Exception erro)
            {
                MessageBox.Show(erro.Message, "Enter Configuration Mode", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return false;
        }

        /// <summary>
        /// Sends one command and waits for a checksummed reply, trying up to cmd.Retries times. The
        /// port is opened here and closed on every return path. On success the whole reply is
        /// returned as bytes, header and checksum included. On any failure the result is the
        /// single-byte array {0}, which callers detect with answer[0] == 0.
        /// </summary>
        public byte[] Send_Command_to_Device(Command_struct cmd)
        {
            byte[] message_received_Byte_array;
            int cnt_retries = 0;
            int contador = 0;
            // Starts as {0}; every failure path returns this one-byte array.
            byte[] ret = new byte[1];

            // Reloads the wrapper's stored settings before opening, so values written by
            // Copy_Serial_Settings take effect on this call.
            Serial_Port.Reload_Serial_Configs(Serial_Port.Read_Settings_File());
            Serial_Port.Open();

            int cnt = 0;
            // Gives the port ten 1 ms sleeps to report open. Thread.Sleep(1) can last longer, so
            // this is a wait of at least about 10 ms before giving up with failure.
            while (!Serial_Port.IsOpen())
            {
                Thread.Sleep(1);
                cnt++;
                if (cnt >= 10)
                {
                    Serial_Port.Close();
                    return ret;
                }
            }

            // With Retries 0 this loop never runs, and the method reports failure without sending
            // anything.
            for (; cnt_retries < cmd.Retries; cnt_retries++)
            {
                contador = 0;

                // Cleared before each attempt so text from an earlier attempt cannot be read as
                // part of the new reply.
                message_received = "";

                Serial_Port.ClearInBuffer();
                Serial_Port.SendMessage(cmd.Command_bytes, 0, cmd.Command_bytes.Length);



                // Polls every 10 ms until the frame is complete: at least 3 characters, first
                // character ':', and a total length equal to the length byte at index 2 plus 4,
                // for start, command, length and checksum. A GET_TEMP reply with four data bytes
                // therefore needs 8 characters. When the timeout is passed, the loop is left and
                // whatever arrived is still checked below.
                do
                {
                    Thread.Sleep(10);

                    contador++;
                    // With Timeout 500 this trips on the 51st poll, when 510 > 500.
                    if ((contador * 10) > cmd.Timeout)
                    {
                        contador = 0;
                        break;
                    }

                    // A reply whose second character is 0xFE ends the call at once as a failure,
                    // without using the remaining retries.
                    if ((message_received.Length >= 2) && (message_received[1] == 0xFE))
                    {
                        Serial_Port.Close();
                        ret[0] = 0;
                        return ret;
                    }



                } while ((message_received.Length < 3) || ((message_received.Length != (message_received[2] + 4)) || (message_received[0] != ':')));



                // Short or partial text fails Validate_Answer, which moves control on to the next
                // attempt.
                message_received_Byte_array = ConvertString2ByteArray(message_received);

                // A valid reply closes the port and is returned whole, which is why callers start
                // decoding at index 3.
                if (Validate_Answer(message_received_Byte_array))
                {
                    Serial_Port.Close();
                    return message_received_Byte_array;
                }
                else
                    ret[0] = 0;
            }

            // All attempts are used up, so the port is closed and failure is reported.
            Serial_Port.Close();
            ret[0] = 0;
            return ret;
        }

        /// <summary>
        /// Checks that the last byte equals the low 8 bits of the sum of all the others. Arrays
        /// shorter than 4 bytes, including the failure array {0}, are rejected.
        /// </summary>
        public bool Validate_Answer(byte[] answer)
        {
            bool ret_val;

            UInt16 Checksum = 0;

            if (answer.Length >= 4)
            {
                ret_val = true;

                uint i = 0;
                for (; i < (answer.Length - 1); i++)
                {
                    // Keeps the running sum within 0 to 255 by subtracting 256 after each
                    // overflow: 0x3A + 0xF0 = 298 becomes 42 (0x2A).
                    Checksum += answer[i];
                    if (Checksum > 255)
                        Checksum -= 256;
                }

                // After the loop, i equals answer.Length - 1, the index of the checksum byte.
                if (Checksum != answer[i])
                    ret_val = false;
                else
                    ret_val = true;

            }
            else
                ret_val = false;

            return ret_val;
        }

        /// <summary>
        /// Sends MEASURE_RES_CABLE and decodes the reply the same way as Get_Sensor_Temperature:
        /// four bytes from index 3, most significant first, divided by 100. For example, 00 00 04
        /// D2 gives 12.34. It returns 65535 when nothing is decoded.
        /// </summary>
        public double Get_Cable_Resistance()
        {
            double cable_Resistance = 65535;

            try
            {

                command = Get_Command_Info(Command_Names.MEASURE_RES_CABLE);
                byte[] answer = Send_Command_to_Device(command);

                if (answer[0] != 0)
                {

                    int cnt = 3;

                    int res = answer[cnt++] << 24;
                    res |= answer[cnt++] << 16;
                    res |= answer[cnt++] << 8;
                    res |= answer[cnt++];
                    
                    cable_Resistance = ((double)res / 100);
                }

                Serial_Port.Close();

            }

            catch (Exception erro)
            {
                MessageBox.Show(erro.Message, "Getting Temperature Sensor", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return cable_Resistance;
        }

        #region STRUCTURES
        #region DEVICE

        /// <summary>
        /// Three-part version number, one byte per part, filled from three consecutive reply bytes.
        /// </summary>
        public struct Version_struct
        {
            public byte Major;
            public byte Midle;
            public byte Minor;
        }

        /// <summary>
        /// Identity data from GET_DEVICE_INFO. Model is the raw 16-bit code and Model_String the
        /// enum it maps to. The remaining fields are filled only when the model is recognised.
        /// </summary>
        public struct Device_Info_struct
        {
            public UInt16 Model;
            public Device_Models Model_String;
            public UInt64 Serial_Number;
            public Version_struct Firmware_Version;
            public Version_struct Harware_Version;
        }

        #endregion DEVICE

        /// <summary>
        /// Device configuration exchanged by Get_Configurations_From_Device and
        /// Send_Configuration_to_Device. The field order here does not affect the wire layout,
        /// because both methods read and write each field by hand at fixed offsets. InvertOutput
        /// and NAMUR_Activate are derived from Calibration_byte when reading.
        /// </summary>
        public struct Transmitter_struct
        {
            public UInt16 Transmitter_Type;
            public string Descriptor;
            public Int16 Temp_Max;
            public Int16 Temp_Min;
            public byte Curr_Max;
            public byte Curr_Min;
            public byte Curr_Out_Upper_Limit;
            public byte Curr_Out_Lower_Limit;
            public byte Curr_Fault_Error;
            public Sensor_Family Sensor_Family;
            public Sensor_Types Sensor_Type;
            public UInt16 Refresh_Time;
            /// <summary>
            /// Carries the INVERT_OUTPUT_MASK and NAMUR_STANDARD_MASK bits on the wire.
            /// </summary>
            public byte Calibration_byte;

            public UInt16 PWM_4mA;
            public UInt16 PWM_20mA;
            public sbyte Current_Offset;

            public float gain_1;
            public float offset_1;

            public float gain_2;
            public float offset_2;

            public int ADC_set_point;
            public UInt16 VoltageRef;

            public Version_struct Firmware_Version;
            public Version_struct Hardware_Version;

            public byte CHK;

            public bool InvertOutput;

            public bool NAMUR_Activate;
        }

        public struct Date_Struct
        {
            public byte Day;
            public byte Month;
            public byte Year;
        }

        public struct Linear_Sensor_Struct
        {
            public float Maximum;
            public float Minimum;
            public float M;
            public float B;
            public float Cable_Resistance;
            public Number_Wires Number_Wires;
        }

        public struct RTD_Sensor_Struct
        {
            public float[] Coeficients;
            public Number_Wires Wires_Number;
        }

        #endregion STRUCTURES

        /// <summary>
        /// Sends GET_DEVICE_INFO and decodes the model code, plus the serial number and versions
        /// for a recognised model. Every exception is swallowed, so a short reply yields a partly
        /// filled struct.
        /// </summary>
        public Device_Info_struct Get_Device_Info()
        {
            Device_Info_struct deviceInfo = new Device_Info_struct();

            try
            {
                command = Get_Command_Info(Command_Names.GET_DEVICE_INFO);
                byte[] answer = Send_Command_to_Device(command);

                if (answer[0] != 0)
                {
                    int cnt = 3;
                    try
                    {
                        // The model is big-endian at bytes 3 and 4, so 0x12 then 0x34 gives
                        // 0x1234. A minimal 4-byte reply has no byte 4, and the catch then sets
                        // Model to 0, which counts as unknown.
                        deviceInfo.Model = answer[cnt++];
                        deviceInfo.Model <<= 8;
                        deviceInfo.Model |= answer[cnt++];
                    }
                    catch
                    {
                        deviceInfo.Model = 0;
                    }

                    // Only the SPT_88TC code is recognised. Any other code sets NONE, and the rest
                    // of the reply is skipped.
                    switch (deviceInfo.Model)
                    {
                        case ((UInt16)Device_Models.SPT_88TC):
                            deviceInfo.Model_String = Device_Models.SPT_88TC;
                            break;

                        default:
                            deviceInfo.Model_String = Device_Models.NONE; 
                            break;
                    }

                    if (deviceInfo.Model_String != Device_Models.NONE)
                    {
                        // Four bytes from index 5, most significant first, so 00 01 E2 40 gives
                        // 123456.
                        deviceInfo.Serial_Number = answer[cnt++];
                        deviceInfo.Serial_Number = deviceInfo.Serial_Number << 8;
                        deviceInfo.Serial_Number = deviceInfo.Serial_Number | answer[cnt++];
                        deviceInfo.Serial_Number = deviceInfo.Serial_Number << 8;
                        deviceInfo.Serial_Number = deviceInfo.Serial_Number | answer[cnt++];
                        deviceInfo.Serial_Number = deviceInfo.Serial_Number << 8;
                        deviceInfo.Serial_Number = deviceInfo.Serial_Number | answer[cnt++];

                        // Firmware version is at bytes 9 to 11 and hardware version at 12 to 14. A
                        // complete reply is therefore at least 16 bytes with its checksum.
                        deviceInfo.Firmware_Version.Major = answer[cnt++];
                        deviceInfo.Firmware_Version.Midle = answer[cnt++];
                        deviceInfo.Firmware_Version.Minor = answer[cnt++];

                        deviceInfo.Harware_Version.Major = answer[cnt++];
                        deviceInfo.Harware_Version.Midle = answer[cnt++];
                        deviceInfo.Harware_Version.Minor = answer[cnt++];
                    }
                }
                else
                {
                    // No valid reply, so the model is marked NONE to show that no device answered.
                    deviceInfo.Model_String = Device_Models.NONE;
                }
            }
            catch
            {
            }

            return deviceInfo;
        }

        /// <summary>
        /// Reads the whole configuration: it enters configuration mode, sends GET_TOTAL_INFO and
        /// decodes 66 payload bytes starting at index 3. If either exchange fails or anything
        /// throws, the returned struct is left at its defaults or partly filled, and no message is
        /// shown.
        /// </summary>
        public Transmitter_struct Get_Configurations_From_Device(string Device_Model)
        {
            Transmitter_struct configurations = new Transmitter_struct();

            try
            {
                if (Enter_Configuration_Mode())
                {
                    command = Get_Command_Info(Command_Names.GET_TOTAL_INFO);

                    byte[] answer = Send_Command_to_Device(command);

                    // Scratch buffer for the four float fields.
                    byte[] temp4 = new byte[4];

                    if (answer[0] != 0)
                    {
                        int cnt = 3;

                        // Multi-byte fields in this reply are low byte first, unlike the
                        // temperature and device-info replies.
                        configurations.Transmitter_Type = answer[cnt++];
                        configurations.Transmitter_Type |= (UInt16)(answer[cnt++] << 8);

                        // Reads exactly 16 bytes, skipping each 0xFF and appending every other
                        // byte as a character. Descriptor starts as null, so if all 16 bytes are
                        // 0xFF it stays null.
                        for (int j = 0; j < NUM_BYTES_DESCRIPTOR; j++)
                        {
                            if (answer[cnt] != 0xFF)
                                configurations.Descriptor += Convert.ToChar(answer[cnt++]);
                            else
                            {
                                cnt++;
                            }
                        }

                        // Signed 16-bit value, low byte first: 0x2E then 0xFB gives 0xFB2E, which
                        // is -1234.
                        configurations.Temp_Max = answer[cnt++];
                        configurations.Temp_Max |= (short)(answer[cnt++] << 8);

                        configurations.Temp_Min = answer[cnt++];
                        configurations.Temp_Min |= (short)(answer[cnt++] << 8);

                        configurations.Curr_Max = answer[cnt++];
                        configurations.Curr_Min = answer[cnt++];

                        configurations.Curr_Out_Upper_Limit = answer[cnt++];
                        configurations.Curr_Out_Lower_Limit = answer[cnt++];

                        configurations.Curr_Fault_Error = answer[cnt++];

                        // The family and type bytes are mapped to enums; unknown values become
                        // NONE.
                        configurations.Sensor_Family = Define_Sensor_Family(answer[cnt++]);
                        configurations.Sensor_Type = Define_Sensor_Type(answer[cnt++]);

                        configurations.Refresh_Time = answer[cnt++];
                        configurations.Refresh_Time |= (UInt16)(answer[cnt++] << 8);

                        // Calibration_byte is kept whole, and its two flag bits are also exposed
                        // as booleans.
                        configurations.Calibration_byte = answer[cnt++];

                        if ((configurations.Calibration_byte & INVERT_OUTPUT_MASK) != 0)
                            configurations.InvertOutput = true;
                        else
                            configurations.InvertOutput = false;

                        if ((configurations.Calibration_byte & NAMUR_STANDARD_MASK) != 0)
                            configurations.NAMUR_Activate = true;
                        else
                            configurations.NAMUR_Activate = false;

                        configurations.PWM_4mA = answer[cnt++];
                        configurations.PWM_4mA |= (UInt16)(answer[cnt++] << 8);

                        configurations.PWM_20mA = answer[cnt++];
                        configurations.PWM_20mA |= (UInt16)(answer[cnt++] << 8);

                        // Reinterpreted as signed, so 0xFF reads as -1.
                        configurations.Current_Offset = (sbyte)answer[cnt++];

                        temp4[0] = answer[cnt++];
                        temp4[1] = answer[cnt++];
                        temp4[2] = answer[cnt++];
                        temp4[3] = answer[cnt++];
                        // BitConverter.ToSingle uses the host's byte order. On little-endian hosts
                        // this matches the low-byte-first order of the other fields.
                        configurations.gain_1 = System.BitConverter.ToSingle(temp4, 0);

                        temp4[0] = answer[cnt++];
                        temp4[1] = answer[cnt++];
                        temp4[2] = answer[cnt++];
                        temp4[3] = answer[cnt++];
                        configurations.offset_1 = System.BitConverter.ToSingle(temp4, 0);

                        temp4[0] = answer[cnt++];
                        temp4[1] = answer[cnt++];
                        temp4[2] = answer[cnt++];
                        temp4[3] = answer[cnt++];
                        configurations.gain_2 = System.BitConverter.ToSingle(temp4, 0);

                        temp4[0] = answer[cnt++];
                        temp4[1] = answer[cnt++];
                        temp4[2] = answer[cnt++];
                        temp4[3] = answer[cnt++];
                        configurations.offset_2 = System.BitConverter.ToSingle(temp4, 0);

                        // Assembled low byte first into a signed 32-bit value.
                        configurations.ADC_set_point = answer[cnt++];
                        configurations.ADC_set_point |= answer[cnt++] << 8;
                        configurations.ADC_set_point |= answer[cnt++] << 16;
                        configurations.ADC_set_point |= answer[cnt++] << 24;

                        configurations.VoltageRef = answer[cnt++];
                        configurations.VoltageRef |= (UInt16)(answer[cnt++] << 8);

                        configurations.Firmware_Version.Major = answer[cnt++];
                        configurations.Firmware_Version.Midle = answer[cnt++];
                        configurations.Firmware_Version.Minor = answer[cnt++];

                        configurations.Hardware_Version.Major = answer[cnt++];
                        configurations.Hardware_Version.Midle = answer[cnt++];
                        configurations.Hardware_Version.Minor = answer[cnt++];

                        // The 66th payload byte, after the hardware version. The frame's outer
                        // checksum, already checked by Validate_Answer, follows it.
                        configurations.CHK = answer[cnt++];
                    }
                }
            }
            catch
            {
            }

            return configurations;
        }

        /// <summary>
        /// Maps a wire code to Sensor_Types. Codes not listed give NONE, as does the code for NONE
        /// itself.
        /// </summary>
        private Sensor_Types Define_Sensor_Type(byte Value)
        {
            Sensor_Types type = Sensor_Types.NONE;

            switch (Value)
            {
                case ((byte)Enum_Sensors.NONE):
                    type = Sensor_Types.NONE;
                    break;

                case ((byte)Enum_Sensors.THERMOCOUPLE_K):
                    type = Sensor_Types.THERMOCOUPLE_K;
                    break;

                case ((byte)Enum_Sensors.THERMOCOUPLE_J):
                    type = Sensor_Types.THERMOCOUPLE_J;
                    break;

                case ((byte)Enum_Sensors.THERMOCOUPLE_B):
                    type = Sensor_Types.THERMOCOUPLE_B;
                    break;

                case ((byte)Enum_Sensors.THERMOCOUPLE_E):
                    type = Sensor_Types.THERMOCOUPLE_E;
                    break;

                case ((byte)Enum_Sensors.THERMOCOUPLE_N):
                    type = Sensor_Types.THERMOCOUPLE_N;
                    break;

                case ((byte)Enum_Sensors.THERMOCOUPLE_R):
                    type = Sensor_Types.THERMOCOUPLE_R;
                    break;

                case ((byte)Enum_Sensors.THERMOCOUPLE_S):
                    type = Sensor_Types.THERMOCOUPLE_S;
                    break;

                case ((byte)Enum_Sensors.THERMOCOUPLE_T):
                    type = Sensor_Types.THERMOCOUPLE_T;
                    break;

                default:
                    type = Sensor_Types.NONE;
                    break;
            }

            return type;

        }

        /// <summary>
        /// Maps a wire code to Sensor_Family. Only the THERMOCOUPLE code is recognised; anything
        /// else gives NONE.
        /// </summary>
        private Sensor_Family Define_Sensor_Family(byte Value)
        {
            Sensor_Family type = Sensor_Family.THERMOCOUPLE;

            switch (Value)
            {
                case ((byte)Enum_Families.THERMOCOUPLE):
                    type = Sensor_Family.THERMOCOUPLE;
                    break;

                default:
                    type = Sensor_Family.NONE;
                    break;
            }

            return type;
        }

        /// <summary>
        /// Reverse mapping for sending: THERMOCOUPLE gives its wire code, and any other family
        /// gives 0xFF.
        /// </summary>
        private byte Define_Sensor_Family(Sensor_Family Value)
        {
            byte type = 0xFF;

            switch (Value)
            {
                case (Sensor_Family.THERMOCOUPLE):
                    type = (byte)Enum_Families.THERMOCOUPLE;
                    break;

                default:
                    type = 0xFF;
                    break;
            }

            return type;
        }

        /// <summary>
        /// Reverse mapping for sending. An unlisted type sends the NONE code rather than 0xFF,
        /// unlike the family mapping.
        /// </summary>
        private byte Define_Sensor_Type(Sensor_Types Value)
        {
            byte type = 0xFF;

            switch (Value)
            {
                case (Sensor_Types.NONE):
                    type = (byte)Enum_Sensors.NONE;
                    break;
                case (Sensor_Types.THERMOCOUPLE_K):
                    type = (byte)Enum_Sensors.THERMOCOUPLE_K;
                    break;

                case (Sensor_Types.THERMOCOUPLE_J):
                    type = (byte)Enum_Sensors.THERMOCOUPLE_J;
                    break;

                case (Sensor_Types.THERMOCOUPLE_B):
                    type = (byte)Enum_Sensors.THERMOCOUPLE_B;
                    break;

                case (Sensor_Types.THERMOCOUPLE_E):
                    type = (byte)Enum_Sensors.THERMOCOUPLE_E;
                    break;

                case (Sensor_Types.THERMOCOUPLE_N):
                    type = (byte)Enum_Sensors.THERMOCOUPLE_N;
                    break;

                case (Sensor_Types.THERMOCOUPLE_R):
                    type = (byte)Enum_Sensors.THERMOCOUPLE_R;
                    break;

                case (Sensor_Types.THERMOCOUPLE_S):
                    type = (byte)Enum_Sensors.THERMOCOUPLE_S;
                    break;

                case (Sensor_Types.THERMOCOUPLE_T):
                    type = (byte)Enum_Sensors.THERMOCOUPLE_T;
                    break;

                default:
                    type = (byte)Enum_Sensors.NONE;
                    break;
            }

            return type;

        }

        /// <summary>
        /// Sends the configuration as a 70-byte frame. It first checks that a device answers
        /// GET_DEVICE_INFO, then builds the frame from several parts. Start and command bytes come
        /// from the SEND_CONFIG entry, followed by a length byte of 66. Then come the payload, in
        /// the order Get_Configurations_From_Device reads it, an inner payload checksum and an
        /// outer frame checksum. It returns NO_ERROR, COMM_ERROR when either exchange fails, or
        /// EXCEPTION after showing two message boxes.
        /// </summary>
        public Func_Return Send_Configuration_to_Device(Transmitter_struct Transmitter)
        {
            Func_Return ret_val;
            ret_val = Func_Return.NO_ERROR;

            try
            {
                command = Get_Command_Info(Command_Names.GET_DEVICE_INFO);
                byte[] answer = Send_Command_to_Device(command);

                if (answer[0] != 0)
                {
                    int n_bytes = 0;

                    n_bytes = NUM_BYTES_STRUCT_TRANS;

                    // 1 + 1 + 1 + 66 + 1 = 70 bytes, all of which are filled below.
                    byte[] trama = new byte[NUM_BYTES_START + NUM_BYTES_CMD + NUM_BYTES_PAYLOAD + n_bytes + NUM_BYTES_CHK];

                    int cnt = 0;

                    // Reassigning command keeps SEND_CONFIG's timeout and retries; only its bytes
                    // are replaced by the frame further down.
                    command = Get_Command_Info(Command_Names.SEND_CONFIG);

                    // The stored SEND_CONFIG entry holds exactly these two header bytes.
                    trama[cnt++] = command.Command_bytes[0];
                    trama[cnt++] = command.Command_bytes[1];
                    // Length byte of 66, which Send_Command_to_Device also uses when it frames the
                    // device's reply to this command.
                    trama[cnt++] = Convert.ToByte(n_bytes);

                    // BitConverter.GetBytes follows host byte order. On little-endian hosts
                    // element 0 is the low byte, matching the order the read side expects.
                    byte[] ret_val_b = System.BitConverter.GetBytes(Transmitter.Transmitter_Type);
                    trama[cnt++] = ret_val_b[0];
                    trama[cnt++] = ret_val_b[1];

                    // Only the first 16 characters are sent. A null Descriptor throws here, and
                    // the method returns EXCEPTION.
                    if (Transmitter.Descriptor.Length >= NUM_BYTES_DESCRIPTOR)
                        ret_val_b = ConvertString2ByteArray(Transmitter.Descriptor.Substring(0, NUM_BYTES_DESCRIPTOR));
                    else
                        ret_val_b = ConvertString2ByteArray(Transmitter.Descriptor);

                    int cnt2;

                    cnt2 = 0;
                    for (; cnt2 < ret_val_b.Length; cnt2++)
                        trama[cnt++] = ret_val_b[cnt2];

                    // Pads with 0xFF up to 16 bytes, so a 10-character descriptor gets 6 pad
                    // bytes; the read side drops them again.
                    if (cnt2 < NUM_BYTES_DESCRIPTOR)
                    {
                        for (; cnt2 < NUM_BYTES_DESCRIPTOR; cnt2++)
                            trama[cnt++] = 0xFF;
                    }

                    ret_val_b = System.BitConverter.GetBytes(Transmitter.Temp_Max);
                    trama[cnt++] = ret_val_b[0];
                    trama[cnt++] = ret_val_b[1];

                    ret_val_b = System.BitConverter.GetBytes(Transmitter.Temp_Min);
                    trama[cnt++] = ret_val_b[0];
                    trama[cnt++] = ret_val_b[1];

                    trama[cnt++] = Transmitter.Curr_Max;
                    trama[cnt++] = Transmitter.Curr_Min;

                    trama[cnt++] = Transmitter.Curr_Out_Upper_Limit;
                    trama[cnt++] = Transmitter.Curr_Out_Lower_Limit;

                    trama[cnt++] = Transmitter.Curr_Fault_Error;

                    trama[cnt++] = Define_Sensor_Family(Transmitter.Sensor_Family);

                    trama[cnt++] = Define_Sensor_Type(Transmitter.Sensor_Type);

                    ret_val_b = System.BitConverter.GetBytes(Transmitter.Refresh_Time);
                    trama[cnt++] = ret_val_b[0];
                    trama[cnt++] = ret_val_b[1];

                    // Copied unchanged; InvertOutput and NAMUR_Activate are not read when sending.
                    trama[cnt++] = Transmitter.Calibration_byte;

                    ret_val_b = System.BitConverter.GetBytes(Transmitter.PWM_4mA);
                    trama[cnt++] = ret_val_b[0];
                    trama[cnt++] = ret_val_b[1];

                    ret_val_b = System.BitConverter.GetBytes(Transmitter.PWM_20mA);
                    trama[cnt++] = ret_val_b[0];
                    trama[cnt++] = ret_val_b[1];

                    // Two's-complement byte, so an offset of -1 is sent as 0xFF.
                    trama[cnt++] = (byte)Transmitter.Current_Offset;

                    ret_val_b = System.BitConverter.GetBytes(Transmitter.gain_1);
                    trama[cnt++] = ret_val_b[0];
                    trama[cnt++] = ret_val_b[1];
                    trama[cnt++] = ret_val_b[2];
                    trama[cnt++] = ret_val_b[3];

                    ret_val_b = System.BitConverter.GetBytes(Transmitter.offset_1);
                    trama[cnt++] = ret_val_b[0];
                    trama[cnt++] = ret_val_b[1];
                    trama[cnt++] = ret_val_b[2];
                    trama[cnt++] = ret_val_b[3];

                    ret_val_b = System.BitConverter.GetBytes(Transmitter.gain_2);
                    trama[cnt++] = ret_val_b[0];
                    trama[cnt++] = ret_val_b[1];
                    trama[cnt++] = ret_val_b[2];
                    trama[cnt++] = ret_val_b[3];

                    ret_val_b = System.BitConverter.GetBytes(Transmitter.offset_2);
                    trama[cnt++] = ret_val_b[0];
                    trama[cnt++] = ret_val_b[1];
                    trama[cnt++] = ret_val_b[2];
                    trama[cnt++] = ret_val_b[3];

                    ret_val_b = System.BitConverter.GetBytes(Transmitter.ADC_set_point);
                    trama[cnt++] = ret_val_b[0];
                    trama[cnt++] = ret_val_b[1];
                    trama[cnt++] = ret_val_b[2];
                    trama[cnt++] = ret_val_b[3];

                    ret_val_b = System.BitConverter.GetBytes(Transmitter.VoltageRef);
                    trama[cnt++] = ret_val_b[0];
                    trama[cnt++] = ret_val_b[1];

                    trama[cnt++] = Transmitter.Firmware_Version.Major;
                    trama[cnt++] = Transmitter.Firmware_Version.Midle;
                    trama[cnt++] = Transmitter.Firmware_Version.Minor;

                    trama[cnt++] = Transmitter.Hardware_Version.Major;
                    trama[cnt++] = Transmitter.Hardware_Version.Midle;
                    trama[cnt++] = Transmitter.Hardware_Version.Minor;

                    // Inner checksum: byte addition wraps modulo 256 and sums 65 bytes starting at
                    // trama[2], the length byte. It is placed after the hardware version as the
                    // last payload byte.
                    byte Checksum = 0;
                    for (cnt2 = 0; cnt2 < (NUM_BYTES_STRUCT_TRANS - 1); cnt2++)
                        Checksum += trama[2 + cnt2];

                    trama[cnt++] = Checksum;

                    // Outer checksum over every byte before it, indices 0 to 68, using the same
                    // rule Validate_Answer applies to replies.
                    Checksum = 0;
                    for (cnt2 = 0; cnt2 < (trama.Length - 1); cnt2++)
                        Checksum += trama[cnt2];

                    trama[cnt++] = Checksum;

                    command.Command_bytes = trama;

                    answer = Send_Command_to_Device(command);

                    // Success means the device returned a validated reply; the content of that
                    // reply is not inspected.
                    if (answer[0] != 0)
                        ret_val = Func_Return.NO_ERROR;
                    else
                        ret_val = Func_Return.COMM_ERROR;
                }
                else
                    ret_val = Func_Return.COMM_ERROR;
            }
            catch (Exception erro)
            {
                // Shows the translated SEND_CONFIG text first, then the exception message.
                MessageBox.Show(Get_Translation_Phrase("SEND_CONFIG"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);    
                MessageBox.Show(erro.Message, "Sending configuration to device", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                ret_val = Func_Return.EXCEPTION;
            }

            return ret_val;
        }

        /// <summary>
        /// Sends LOAD_DEFAULT. It returns NO_ERROR for a validated reply and COMM_ERROR otherwise,
        /// or EXCEPTION without any message box if something throws.
        /// </summary>
        public Func_Return Load_default_settings()
        {
            Func_Return ret_val = Func_Return.NO_ERROR;

            try
            {
                command = Get_Command_Info(Command_Names.LOAD_DEFAULT);
                byte[] answer = Send_Command_to_Device(command);

                if (answer[0] != 0)
                    ret_val = Func_Return.NO_ERROR;
                else
                    ret_val = Func_Return.COMM_ERROR;
            }

            catch
            {
                ret_val = Func_Return.EXCEPTION;
            }

            return ret_val;
        }

        /// <summary>
        /// Writes the user-editable part of a configuration to an XML file, overwriting any file
        /// already there. Transmitter_Type, Sensor_Family, Calibration_byte, the PWM, gain, offset,
        /// ADC and voltage reference fields, and both versions are not saved. Open_Configuration
        /// reads back exactly the elements written here.
        /// </summary>
        public Func_Return Save_Configuration(Transmitter_struct Transmitter, string filePath, Device_Models DeviceModel)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlNode node = doc.CreateXmlDeclaration("1.0", "UTF-16", null);
                doc.AppendChild(node);

                XmlNode Root = doc.CreateElement("ROOT");
                doc.AppendChild(Root);

                #region MODEL_RELATED

                // MODEL is written first, and Open_Configuration rejects a file whose first
                // element is not a matching MODEL.
                XmlNode Model_node = doc.CreateElement("MODEL");
                Model_node.InnerText = DeviceModel.ToString();
                Root.AppendChild(Model_node);

                #endregion MODEL_RELATED

                #region 01-TRANSMITTER_DESCRIPTOR

                XmlNode Descriptor_node = doc.CreateElement("DESCRIPTOR");
                Descriptor_node.InnerText = Transmitter.Descriptor;
                Root.AppendChild(Descriptor_node);

                #endregion 01-TRANSMITTER_DESCRIPTOR

                #region 02-TIME_REFRESH

                XmlNode timeRefresh_node = doc.CreateElement("TIMEREFRESH");
                timeRefresh_node.InnerText = Transmitter.Refresh_Time.ToString();
                Root.AppendChild(timeRefresh_node);

                #endregion 02-TIME_REFRESH

                #region 03-SENSOR_TYPE

                XmlNode SensorType_node = doc.CreateElement("SENSORTYPE");
                // Enum name such as THERMOCOUPLE_K, which Open_Configuration compares against
                // Enum.GetNames.
                SensorType_node.InnerText = Transmitter.Sensor_Type.ToString();
                Root.AppendChild(SensorType_node);

                #endregion 03-SENSOR_TYPE

                #region 05-TEMPERATURE_LIMITS

                XmlNode Temp_max_node = doc.CreateElement("TEMPMAX");
                Temp_max_node.InnerText = Transmitter.Temp_Max.ToString();
                Root.AppendChild(Temp_max_node);

                XmlNode Temp_min_node = doc.CreateElement("TEMPMIN");
                Temp_min_node.InnerText = Transmitter.Temp_Min.ToString();
                Root.AppendChild(Temp_min_node);

                #endregion 05-TEMPERATURE_LIMITS

                #region 06-OUTPUT_CURRENT

                XmlNode Curr_min_node = doc.CreateElement("CURRMIN");
                Curr_min_node.InnerText = Transmitter.Curr_Min.ToString();
                Root.AppendChild(Curr_min_node);

                XmlNode Curr_max_node = doc.CreateElement("CURRMAX");
                Curr_max_node.InnerText = Transmitter.Curr_Max.ToString();
                Root.AppendChild(Curr_max_node);

                XmlNode Curr_offset_node = doc.CreateElement("CURROFFSET");
                Curr_offset_node.InnerText = Transmitter.Current_Offset.ToString();
                Root.AppendChild(Curr_offset_node);

                #endregion 06-OUTPUT_CURRENT

                #region 07-INVERT_OUTPUT

                XmlNode Invert_Output_node = doc.CreateElement("INVERTOUT");
                // bool.ToString gives True or False, which is upper-cased to TRUE or FALSE and
                // read back case-insensitively.
                Invert_Output_node.InnerText = Transmitter.InvertOutput.ToString().ToUpper();
                Root.AppendChild(Invert_Output_node);

                #endregion 07-INVERT_OUTPUT

                #region 08-OUTPUT_CURRENT_UPLOWLIMIT_AND_ERROR

                XmlNode Curr_limit_max_node = doc.CreateElement("CURRLIMITUP");
                Curr_limit_max_node.InnerText = Transmitter.Curr_Out_Upper_Limit.ToString();
                Root.AppendChild(Curr_limit_max_node);

                XmlNode Curr_limit_min_node = doc.CreateElement("CURRLIMITDOWN");
                Curr_limit_min_node.InnerText = Transmitter.Curr_Out_Lower_Limit.ToString();
                Root.AppendChild(Curr_limit_min_node);

                XmlNode Curr_error_node = doc.CreateElement("CURRERRORUP");
                Curr_error_node.InnerText = Transmitter.Curr_Fault_Error.ToString();
                Root.AppendChild(Curr_error_node);

                #endregion 08-OUTPUT_CURRENT_UPLOWLIMIT_AND_ERROR

                #region 09-NAMUR_ACTIVATE

                XmlNode NAMUR_node = doc.CreateElement("NAMUR");
                NAMUR_node.InnerText = Transmitter.NAMUR_Activate.ToString().ToUpper();
                Root.AppendChild(NAMUR_node);

                #endregion 09-NAMUR_ACTIVATE

                // Returns FILE_SAVED only after a successful save. An exception shows the full
                // exception text and returns EXCEPTION.
                doc.Save(filePath);
                return Func_Return.FILE_SAVED;
            }
            catch (Exception erro)
            {
                MessageBox.Show(erro.ToString(), "Exception", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return Func_Return.EXCEPTION;
            }
        }

        /// <summary>
        /// Loads a saved configuration into Transmitter. It is passed by ref, so fields absent from
        /// the file keep their current values. Returns FILE_OPENED, MODEL_NOT_SUPPORTED or
        /// EXCEPTION.
        /// </summary>
        public Func_Return Open_Configuration(ref Transmitter_struct Transmitter, string filePath, Device_Models DeviceModel)
        {

            try
            {
                bool right_model_selected = false;

                XmlDocument doc = new XmlDocument();
                doc.Load(filePath);
                XmlElement root = doc.DocumentElement;

                // The check sits inside the loop, so the first child element decides. A matching
                // MODEL breaks out, and anything else returns MODEL_NOT_SUPPORTED. A ROOT with no
                // child elements skips both paths, and the method goes on to return FILE_OPENED
                // with nothing changed.
                foreach (XmlElement node in root)
                {
                    if (node.Name == "MODEL")
                    {
                        if (node.InnerText == DeviceModel.ToString())
                        {
                            right_model_selected = true;
                            break;
                        }
                    }

                    if (!right_model_selected)
                    {
                        return Func_Return.MODEL_NOT_SUPPORTED;
                    }
                }

                // Second pass, by element name. Unknown elements are ignored, and a conversion
                // failure stops the pass with earlier fields already written into Transmitter.
                foreach (XmlElement node in root)
                {
                    switch (node.Name)
                    {
                        case "DESCRIPTOR":
                            Transmitter.Descriptor = node.InnerText;
                            break;

                        case "TIMEREFRESH":
                            Transmitter.Refresh_Time = Convert.ToUInt16(node.InnerText);
                            break;

                        case "SENSORTYPE":
                            // Enum.GetNames lists names in order of their underlying values, so
                            // each index here must line up with the member assigned beside it. A
                            // name outside the list gives NONE.
                            string[] names = Enum.GetNames(typeof(Sensor_Types));

                            if (node.InnerText == names[0])
                            {
                                Transmitter.Sensor_Type = Sensor_Types.NONE;
                            }
                            else if (node.InnerText == names[1])
                            {
                                Transmitter.Sensor_Type = Sensor_Types.THERMOCOUPLE_K;
                            }
                            else if (node.InnerText == names[2])
                            {
                                Transmitter.Sensor_Type = Sensor_Types.THERMOCOUPLE_J;
                            }
                            else if (node.InnerText == names[3])
                            {
                                Transmitter.Sensor_Type = Sensor_Types.THERMOCOUPLE_B;
                            }
                            else if (node.InnerText == names[4])
                            {
                                Transmitter.Sensor_Type = Sensor_Types.THERMOCOUPLE_E;
                            }
                            else if (node.InnerText == names[5])
                            {
                                Transmitter.Sensor_Type = Sensor_Types.THERMOCOUPLE_N;
                            }
                            else if (node.InnerText == names[6])
                            {
                                Transmitter.Sensor_Type = Sensor_Types.THERMOCOUPLE_R;
                            }
                            else if (node.InnerText == names[7])
                            {
                                Transmitter.Sensor_Type = Sensor_Types.THERMOCOUPLE_S;
                            }
                            else if (node.InnerText == names[8])
                            {
                                Transmitter.Sensor_Type = Sensor_Types.THERMOCOUPLE_T;
                            }
                            else
                            {
                                Transmitter.Sensor_Type = Sensor_Types.NONE;
                            }
                            break;

                        case "TEMPMAX":
                            // Convert.ToInt16 and the byte conversions below throw
                            // OverflowException for out-of-range text, such as CURRMAX 300, which
                            // ends in the EXCEPTION return.
                            Transmitter.Temp_Max = Convert.ToInt16(node.InnerText);
                            break;

                        case "TEMPMIN":
                            Transmitter.Temp_Min = Convert.ToInt16(node.InnerText);
                            break;

                        case "CURRMIN":
                            Transmitter.Curr_Min = Convert.ToByte(node.InnerText);
                            break;

                        case "CURRMAX":
                            Transmitter.Curr_Max = Convert.ToByte(node.InnerText);
                            break;

                        case "CURROFFSET":
                            Transmitter.Current_Offset = Convert.ToSByte(node.InnerText);
                            break;

                        case "INVERTOUT":
                            // Any text other than TRUE, in any case, counts as false, including an
                            // empty element.
                            if (node.InnerText.ToUpper() == "TRUE")
                                Transmitter.InvertOutput = true;
                            else
                                Transmitter.InvertOutput = false;
                            break;

                        case "CURRLIMITUP":
                            Transmitter.Curr_Out_Upper_Limit = Convert.ToByte(node.InnerText);
                            break;

                        case "CURRLIMITDOWN":
                            Transmitter.Curr_Out_Lower_Limit = Convert.ToByte(node.InnerText);
                            break;

                        case "CURRERRORUP":
                            Transmitter.Curr_Fault_Error = Convert.ToByte(node.InnerText);
                            break;

                        case "NAMUR":
                            if (node.InnerText.ToUpper() == "TRUE")
                                Transmitter.NAMUR_Activate = true;
                            else
                                Transmitter.NAMUR_Activate = false;
                            break;
                    }
                }

                return Func_Return.FILE_OPENED;
            }
            catch (Exception erro)
            {
                // Shows the full exception text with no caption.
                MessageBox.Show(erro.ToString());
                return Func_Return.EXCEPTION;
            }
        }
    }
}
