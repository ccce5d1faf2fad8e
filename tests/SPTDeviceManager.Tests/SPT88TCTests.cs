/*
 * Exercises SPT88TC_Functions against the device on the selected port: reading identity and
 * configuration, writing and restoring settings, reading temperature, stepping the 4 mA
 * calibration, failed answers, configuration files, sensor limits and translations. xUnit builds a
 * new instance of the class for every test, so each test starts with the SPT88TC port selected and
 * a fresh functions object. Tests that change the device or the language put the defaults back in
 * finally blocks, so tests expecting the defaults still pass whatever order they run in. In raw
 * answers a nonzero first byte means the command was accepted, and the single byte 0 means it
 * failed.
 */
using System;
using System.IO;
using SPT88TC;
using Xunit;

namespace SPTDeviceManager.Tests
{
    /// <summary>
    /// The SPT-88TC module, through SPT88TC_Functions as the SPT88TC and Calibration controls call it.
    /// </summary>
    [Collection("Devices")]
    public class SPT88TCTests
    {
        private SPT88TC_Functions Functions;

        /// <summary>
        /// Runs before every test. The port is chosen before SPT88TC_Functions is constructed, so a
        /// test that switches to another port does not carry that choice into the next test.
        /// </summary>
        public SPT88TCTests()
        {
            DeviceStandIns.Select_Port(DeviceStandIns.SPT88TC_PORT);
            Functions = new SPT88TC_Functions();
        }

        private byte[] Send(SPT88TC_Functions.Command_Names name)
        {
            // Looks up the stored frame and settings for the named command and sends it. It
            // returns the raw answer bytes unparsed so a test can read fixed positions from them.
            return Functions.Send_Command_to_Device(Functions.Get_Command_Info(name));
        }

        [Fact]
        public void Read_Configuration_Gives_The_Device_Info_And_Its_Structure()
        {
            SPT88TC_Functions.Device_Info_struct info = Functions.Get_Device_Info();
            Assert.Equal(Device_Models.SPT_88TC, info.Model_String);
            Assert.Equal(DeviceStandIns.SERIAL_NUMBER, info.Serial_Number);
            // Both versions are packed into one six-byte array so a mismatch shows every byte at
            // once. The field names are used as the struct declares them.
            Assert.Equal(new byte[] { 1, 2, 3, 1, 0, 0 }, new byte[] { info.Firmware_Version.Major, info.Firmware_Version.Midle,
                info.Firmware_Version.Minor, info.Harware_Version.Major, info.Harware_Version.Midle, info.Harware_Version.Minor });

            // These values are the device defaults that Load_default_settings returns to, and
            // other tests rely on them.
            SPT88TC_Functions.Transmitter_struct transmitter = Functions.Get_Configurations_From_Device("SPT_88TC");
            Assert.Equal(1, transmitter.Transmitter_Type);
            Assert.Equal("SPT-88TC", transmitter.Descriptor);
            Assert.Equal(1000, transmitter.Temp_Max);
            Assert.Equal(Sensor_Family.THERMOCOUPLE, transmitter.Sensor_Family);
            Assert.Equal(Sensor_Types.THERMOCOUPLE_K, transmitter.Sensor_Type);
            Assert.Equal(1000, transmitter.Refresh_Time);
            Assert.True(transmitter.NAMUR_Activate);
            Assert.False(transmitter.InvertOutput);
            // The configuration carries the same firmware middle number, 2, that the device info
            // reported above.
            Assert.Equal(2, transmitter.Firmware_Version.Midle);
        }

        [Fact]
        public void Written_Configuration_Is_Read_Back()
        {
            SPT88TC_Functions.Transmitter_struct transmitter = Functions.Get_Configurations_From_Device("SPT_88TC");
            transmitter.Descriptor = "Boiler 7";
            transmitter.Temp_Max = 750;
            transmitter.Temp_Min = -20;
            transmitter.Curr_Out_Upper_Limit = 210;
            transmitter.Sensor_Type = Sensor_Types.THERMOCOUPLE_J;
            // The invert and NAMUR flags are set through the calibration byte rather than their
            // bool fields. The read-back below shows that both flags are derived from that byte.
            transmitter.Calibration_byte = SPT88TC_Functions.INVERT_OUTPUT_MASK;   // inverted, NAMUR off
            try
            {
                Assert.Equal(Func_Return.NO_ERROR, Functions.Send_Configuration_to_Device(transmitter));

                SPT88TC_Functions.Transmitter_struct read = Functions.Get_Configurations_From_Device("SPT_88TC");
                Assert.Equal("Boiler 7", read.Descriptor);
                Assert.Equal(750, read.Temp_Max);
                Assert.Equal(-20, read.Temp_Min);
                Assert.Equal(210, read.Curr_Out_Upper_Limit);
                Assert.Equal(Sensor_Types.THERMOCOUPLE_J, read.Sensor_Type);
                Assert.True(read.InvertOutput);
                Assert.False(read.NAMUR_Activate);
            }
            finally
            {
                // Restores the defaults even when an assertion fails, so tests that expect the
                // "SPT-88TC" descriptor are not left with "Boiler 7".
                Functions.Load_default_settings();
            }
        }

        [Fact]
        public void Load_Default_Settings_Restores_The_Device_Defaults()
        {
            SPT88TC_Functions.Transmitter_struct transmitter = Functions.Get_Configurations_From_Device("SPT_88TC");
            transmitter.Descriptor = "Changed";
            // The write result is not checked. The test only needs the descriptor to differ before
            // the defaults are loaded.
            Functions.Send_Configuration_to_Device(transmitter);

            Assert.Equal(Func_Return.NO_ERROR, Functions.Load_default_settings());
            Assert.Equal("SPT-88TC", Functions.Get_Configurations_From_Device("SPT_88TC").Descriptor);
        }

        [Fact]
        public void Read_Temperature_Gives_The_Sensor_Temperature()
        {
            // Compared to two decimal places so that float rounding in the conversion does not
            // fail the test.
            Assert.Equal(DeviceStandIns.TEMPERATURE, Functions.Read_Temperature(), 2);
        }

        [Fact]
        public void Calibration_Sequence_Saves_The_Adjusted_Current()
        {
            // Enters calibration mode. A zero first answer byte would mean the device did not
            // accept the command.
            Assert.NotEqual(0, Send(SPT88TC_Functions.Command_Names.CALIB_ENTER)[0]);

            byte[] first = Send(SPT88TC_Functions.Command_Names.INCREMENT_PWM4MA);
            byte[] second = Send(SPT88TC_Functions.Command_Names.INCREMENT_PWM4MA);
            byte[] third = Send(SPT88TC_Functions.Command_Names.DECREMENT_PWM4MA);
            // The PWM count is a big-endian 16-bit value in answer bytes 3 and 4; for example,
            // 0x01, 0xF4 gives 500. After two increments and one decrement, the second answer must
            // be one above the start and the third back at it.
            int count = (first[3] << 8) | first[4];
            Assert.Equal(count + 1, (second[3] << 8) | second[4]);
            Assert.Equal(count, (third[3] << 8) | third[4]);

            // Saving and then leaving calibration mode must both happen before the configuration
            // read, so that PWM_4mA holds the count reached above.
            Assert.NotEqual(0, Send(SPT88TC_Functions.Command_Names.SAVE_CALIB_4MA)[0]);
            Assert.NotEqual(0, Send(SPT88TC_Functions.Command_Names.CALIB_EXIT)[0]);
            SPT88TC_Functions.Transmitter_struct transmitter = Functions.Get_Configurations_From_Device("SPT_88TC");
            Assert.Equal(count, transmitter.PWM_4mA);

            byte[] point = Send(SPT88TC_Functions.Command_Names.CALIB_ADC_POINT_1);
            // Bytes 3 to 6 of the ADC point answer are read as a float in the machine's byte
            // order, and they must equal the offset_1 that the configuration reports.
            Assert.Equal(transmitter.offset_1, BitConverter.ToSingle(new byte[] { point[3], point[4], point[5], point[6] }, 0));
        }

        [Fact]
        public void A_Device_That_Does_Not_Answer_Gives_A_Failed_Answer()
        {
            // Switches to a port that never answers. Every call below must report failure instead
            // of throwing.
            DeviceStandIns.Select_Port(DeviceStandIns.SILENT_PORT);
            Assert.Equal(new byte[] { 0 }, Send(SPT88TC_Functions.Command_Names.CONFIG_EXIT));
            Assert.Equal(Device_Models.NONE, Functions.Get_Device_Info().Model_String);
            Assert.Equal(Func_Return.COMM_ERROR, Functions.Load_default_settings());
            // Even a default, empty configuration gets as far as the port and fails there with a
            // communication error.
            Assert.Equal(Func_Return.COMM_ERROR, Functions.Send_Configuration_to_Device(new SPT88TC_Functions.Transmitter_struct()));
        }

        [Fact]
        public void A_Rejected_Command_Fails_Without_Its_Retries()
        {
            // Copies the stored GET_DEVICE_INFO command and changes only its frame, so the real
            // timeout stays in place for the timing check.
            SPT88TC_Functions.Command_struct rejected = Functions.Get_Command_Info(SPT88TC_Functions.Command_Names.GET_DEVICE_INFO);
            rejected.Command_bytes = new byte[] { 0x3A, 0x01, 0x00, 0x00 };   // a wrong checksum: the device answers NACK

            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            Assert.Equal(new byte[] { 0 }, Functions.Send_Command_to_Device(rejected));
            // Retrying or waiting out the timeout would take at least one Timeout. Finishing under
            // it shows that the NACK ends the send at once.
            Assert.True(watch.ElapsedMilliseconds < rejected.Timeout);
        }

        [Fact]
        public void Saved_Configuration_File_Opens_With_The_Same_Values()
        {
            SPT88TC_Functions.Transmitter_struct saved = new SPT88TC_Functions.Transmitter_struct();
            saved.Descriptor = "Tank 3";
            saved.Refresh_Time = 2500;
            saved.Sensor_Type = Sensor_Types.THERMOCOUPLE_S;
            saved.Temp_Max = 1500;
            saved.Temp_Min = -40;
            saved.Curr_Max = 200;
            saved.Curr_Min = 40;
            saved.Current_Offset = -5;
            saved.InvertOutput = true;
            saved.Curr_Out_Upper_Limit = 205;
            saved.Curr_Out_Lower_Limit = 38;
            saved.Curr_Fault_Error = 216;
            saved.NAMUR_Activate = true;
            // GetTempFileName creates an empty file, which Save_Configuration then writes the
            // configuration into.
            string path = Path.GetTempFileName();

            Assert.Equal(Func_Return.FILE_SAVED, Functions.Save_Configuration(saved, path, Device_Models.SPT_88TC));
            SPT88TC_Functions.Transmitter_struct opened = new SPT88TC_Functions.Transmitter_struct();
            Assert.Equal(Func_Return.FILE_OPENED, Functions.Open_Configuration(ref opened, path, Device_Models.SPT_88TC));
            // The structs are compared field by field, so any field that the file drops or alters
            // makes this assertion fail.
            Assert.Equal(saved, opened);
        }

        [Fact]
        public void A_File_Of_Another_Model_Is_Not_Opened()
        {
            string path = Path.GetTempFileName();
            // The file is written by hand with a MODEL element that names another device. The
            // expected model is passed separately to Open_Configuration.
            File.WriteAllText(path, "<ROOT><MODEL>SPT_88PT</MODEL><DESCRIPTOR>Other</DESCRIPTOR></ROOT>");
            SPT88TC_Functions.Transmitter_struct opened = new SPT88TC_Functions.Transmitter_struct();

            Assert.Equal(Func_Return.MODEL_NOT_SUPPORTED, Functions.Open_Configuration(ref opened, path, Device_Models.SPT_88TC));
            // The struct passed by ref is left untouched when the model does not match, so
            // Descriptor keeps its default null even though the file contains one.
            Assert.Null(opened.Descriptor);
        }

        [Fact]
        public void Sensor_Type_Gives_Its_Temperature_Limits()
        {
            // Get_Temperature_Limits takes the translated sensor name, so the language must be set
            // first for the phrase lookup to match.
            Functions.Set_Language_Selected("ENGLISH");
            SPT88TC_Functions.Temperature_limits_struct j = Functions.Get_Temperature_Limits(Functions.Get_Translation_Phrase("THERMOCOUPLE_J"));
            SPT88TC_Functions.Temperature_limits_struct t = Functions.Get_Temperature_Limits(Functions.Get_Translation_Phrase("THERMOCOUPLE_T"));

            Assert.Equal(new[] { -210, 1200 }, new[] { j.Minimum, j.Maximum });
            Assert.Equal(new[] { -270, 400 }, new[] { t.Minimum, t.Maximum });
        }

        [Fact]
        public void Module_Translates_In_Each_Language()
        {
            try
            {
                Functions.Set_Language_Selected("PORTUGUÊS");
                Assert.Equal("Ler", Functions.Get_Translation_Phrase("BTN_READ"));
                // A newly built instance reports the language chosen through another instance,
                // which shows the selection is kept outside the object.
                Assert.Equal("PORTUGUÊS", new SPT88TC_Functions().Language_Selected);
                Functions.Set_Language_Selected("ESPAÑOL");
                Assert.Equal("Leer", Functions.Get_Translation_Phrase("BTN_READ"));
                Functions.Set_Language_Selected("ENGLISH");
                Assert.Equal("Read Device", Functions.Get_Translation_Phrase("BTN_READ"));
            }
            finally
            {
                // Puts English back even after a failure, since the selection outlives this
                // instance and other tests look up English phrases.
                Functions.Set_Language_Selected("ENGLISH");
            }
        }
    }
}
