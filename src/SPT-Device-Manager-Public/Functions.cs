/*
 * Sends framed commands to a serial-connected transmitter, gathers its reply text, checks the
 * reply's checksum and decodes the device-info fields. The port's ReceivedMessage event feeds
 * SerialPort_ReceivedMessage, which appends to message_received; Send_Command_to_Device clears
 * that buffer before each send and polls it until a whole frame is there. Get_Device_Info builds
 * on that call, and FindDevice rewrites the serial settings file for each "PORT;BAUDRATE" entry
 * before probing it with Get_Device_Info. The remaining members locate hardware through
 * HardwareSearch, run driver installers once (the installed flag is kept in the XML database),
 * read MODEL from a configuration XML and load images for WPF.
 */
using System;
using HardwareSearch;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Windows.Media.Imaging;

namespace Transmitter_Config
{
    class Functions
    {
        private Command_struct command = new Command_struct();
        private My_Serial_Port.My_Serial_Port_conf Serial_Port = new My_Serial_Port.My_Serial_Port_conf();
        /// <summary>
        /// Reply buffer shared by the event handler and Send_Command_to_Device; it only holds the
        /// reply to the current attempt because the sender resets it before every send.
        /// </summary>
        private string message_received;
        private const int NUM_BYTES_START = 1;
        private const int NUM_BYTES_PAYLOAD = 1;
        private HardwareSearch.HW_RET HardwareReturn;
        private Xml_DataBase DB = new Xml_DataBase();

        /// <summary>
        /// Folder holding the running executable; the driver installers are looked up in its
        /// Drivers subfolder.
        /// </summary>
        String appPath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
        private const String FTDI_Drivers_exec = @"CDM20824_Setup.exe";
        private const String MCP2200_Drivers_exec = @"MCP2200DRIVER.bat";

        //SARC DeviceSearch
        private HardwareSearch.HardwareSearch Hardware = new HardwareSearch.HardwareSearch();

        public Functions()
        {
            // Without this subscription message_received never grows, and every send waits out its
            // full timeout.
            Serial_Port.ReceivedMessage += new My_Serial_Port.My_Serial_Port_conf.ReceivedMessage_Serial(SerialPort_ReceivedMessage);
        }

        private void SerialPort_ReceivedMessage(string message)
        {
            // Appends rather than replaces, since one reply can arrive in several pieces.
            message_received += message;
        }

        /// <summary>
        /// Formats each byte as two uppercase hex digits joined by ';', e.g. {0x3A, 0x05} gives
        /// "3A;05"; an empty array gives "".
        /// </summary>
        private string Convert_ByteArray2String(byte[] array)
        {
            string temp = "";
            for (int i = 0; i < array.Length; i++)
            {
                temp += array[i].ToString("X2");
                if (i < array.Length - 1)
                {
                    temp += ';';
                }
            }
            return temp;

        }

        /// <summary>
        /// Maps each character to one byte, e.g. ':' becomes 0x3A. Convert.ToByte throws for a
        /// character above 255; the message box is shown, and the array keeps the string's length
        /// with the bytes not yet converted left at zero.
        /// </summary>
        public byte[] ConvertString2ByteArray(string str)
        {
            byte[] bytes = new byte[str.Length];
            try
            {
                for (int i = 0; i < str.Length; i++)
                    bytes[i] = Convert.ToByte(str[i]);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, "Converting Answer", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return bytes;
        }

        /// <summary>
        /// Reads model, serial number and firmware and hardware versions from a GET_DEVICE_INFO
        /// reply; a failed or unrecognised reply leaves the struct at its defaults.
        /// </summary>
        public Device_Info_struct Get_Device_Info()
        {
            Device_Info_struct Device_Info = new Device_Info_struct();

            // reload com_port configs 
            DB.Get_Serial_Port_Configs();

            try
            {
                command = DB.Get_Command_Info(Command_Names.GET_DEVICE_INFO);
                byte[] device_info_reply = Send_Command_to_Device(command);

                // On failure Send_Command_to_Device returns a single zero byte; a valid frame
                // starts with ':' (0x3A), so a nonzero first byte means a real reply.
                if (device_info_reply[0] != 0)
                {

                    int index = 3; // start + length + cmd_id
                    try
                    {
                        // Model is the big-endian pair at bytes 3 and 4, e.g. 0x01, 0x2C gives
                        // 0x012C = 300; a reply too short for it falls into the catch and gives
                        // model 0.
                        Device_Info.Model = device_info_reply[index++];
                        Device_Info.Model = (ushort)(Device_Info.Model << 8);
                        Device_Info.Model |= device_info_reply[index++];
                    }
                    catch
                    {
                        Device_Info.Model = 0;
                    }
                    // Only SPT_88PT and SPT_88TC get a model string; every other code, listed or
                    // not, reaches the default and becomes NONE, which FindDevice treats as no
                    // device found.
                    switch (Device_Info.Model)
                    {
                        case (ushort)Device_Models.SPT_88PT:
                            Device_Info.Model_String = Device_Models.SPT_88PT;
                            break;
                        case (ushort)Device_Models.SPT_88TC:
                            Device_Info.Model_String = Device_Models.SPT_88TC;
                            break;
                        case (ushort)Device_Models.SPT_70SR:
                        case (ushort)Device_Models.SPT_70HA:
                        case (ushort)Device_Models.SPT_70HB:
                        case (ushort)Device_Models.SPT_70HT:
                        case (ushort)Device_Models.SPT_70TH:
                        case (ushort)Device_Models.SPT_70RH_V2:
                        case (ushort)Device_Models.SPT_71HA:
                        case (ushort)Device_Models.SPT_77PT:
                        case (ushort)Device_Models.SPT_77RH:
                        case (ushort)Device_Models.SPT_77HA:
                        case (ushort)Device_Models.SPT_2400MV:
                        case (ushort)Device_Models.STT_7677HP:
                        case (ushort)Device_Models.STT_7677MB:
                        case (ushort)Device_Models.STT_7677LP:
                        case (ushort)Device_Models.SPT_88MV:
                        case (ushort)Device_Models.SPT_77MV:
                        default:
                            Device_Info.Model_String = Device_Models.NONE;
                            break;

                    }
                    // Serial number is bytes 5 to 8 big-endian, e.g. 00 00 01 02 gives 258;
                    // versions follow as three bytes each. A reply that is too short throws into
                    // the outer catch, leaving the struct partly filled.
                    if(Device_Info.Model_String != Device_Models.NONE)
                    {
                        Device_Info.Serial_Number = device_info_reply[index++];
                        Device_Info.Serial_Number <<= 8;
                        Device_Info.Serial_Number |= device_info_reply[index++];
                        Device_Info.Serial_Number <<= 8;
                        Device_Info.Serial_Number |= device_info_reply[index++];
                        Device_Info.Serial_Number <<= 8;
                        Device_Info.Serial_Number |= device_info_reply[index++];
                        Device_Info.Firmware_Version.Major = device_info_reply[index++];
                        Device_Info.Firmware_Version.Midle = device_info_reply[index++];
                        Device_Info.Firmware_Version.Minor = device_info_reply[index++];
                        Device_Info.Harware_Version.Major = device_info_reply[index++];
                        Device_Info.Harware_Version.Midle = device_info_reply[index++];
                        Device_Info.Harware_Version.Minor = device_info_reply[index++];
                    }
                }
            }
            catch (Exception exp)
            {
                System.Windows.Forms.MessageBox.Show(exp.Message, "Getting Device Info", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return Device_Info;
        }

        /// <summary>
        /// Opens the port, sends the command up to cmd.Retries times and returns the first reply
        /// that passes either checksum check. On failure it returns a single zero byte. The port is
        /// closed on every return path.
        /// </summary>
        public byte[] Send_Command_to_Device(Command_struct cmd)
        {
            byte[] answer;
            int retries = 0;
            int timeout_time = 0;

            byte[] answer_failed = new byte[1];

            // Reloaded on every call so settings written by setSerialPortSetting_SARC_TDU take
            // effect before the port opens.
            Serial_Port.Reload_Serial_Configs(Serial_Port.Read_Settings_File());

            Serial_Port.Open();

            int i = 0;
            // Gives the port about 10 ms (ten 1 ms sleeps) to report open before giving up.
            while (Serial_Port.IsOpen() == false)
            {
                Thread.Sleep(1);
                i++;
                if (i >= 10)
                {
                    Serial_Port.Close();
                    return answer_failed; // not ready to receive command
                }
            }
            // A Retries value of 0 sends nothing and falls straight through to the failure result.
            for (retries = 0; retries < cmd.Retries; retries++)
            {
                timeout_time = 0;

                // Cleared before sending so bytes left from an earlier attempt are not parsed as
                // this reply.
                message_received = "";

                Serial_Port.SendMessage(cmd.Command_bytes, 0, cmd.Command_bytes.Length);

                // Waits until the text starts with ':', has at least 3 characters and is exactly
                // third character + 4 long; e.g. a length byte of 5 needs 9 characters. On timeout
                // the partial text still goes on to validation.
                do
                {
                    Thread.Sleep(10);
                    timeout_time++;
                    // Polls every 10 ms, with Timeout in milliseconds: for Timeout 100 the loop
                    // breaks on the 11th poll, since 110 > 100.
                    if (timeout_time * 10 > cmd.Timeout)
                    {
                        break; // exit loop case timeout happens
                    }
                    if (message_received.Length >= 2)
                    {
                        // A second character of 0xFE ends the call at once, with no further
                        // retries.
                        if (message_received[1] == 0xFE) // NACK - command rejected
                        {
                            Serial_Port.Close();
                            answer_failed[0] = 0;
                            return answer_failed; // no retry on the closed port
                        }
                    }
                }
                while ((message_received.Length < 3) || (message_received.Length != message_received[2] + 4) || (message_received[0] != ':'));

                answer = ConvertString2ByteArray(message_received);

                // Accepts a reply ending either in an 8-bit sum or in a 16-bit sum.
                if (Validate_Answer(answer) ||
                    Validate_Answer_v2(answer))
                {
                    Serial_Port.Close();
                    return answer; // if TRUE return answer
                }
                else
                {
                    answer_failed[0] = 0;
                }

            }
            Serial_Port.Close();
            answer_failed[0] = 0;
            return answer_failed;
        }

        /// <summary>
        /// Sums every byte but the last modulo 256 and compares the total with the last byte; e.g.
        /// {0x3A, 0x01, 0x02, 0x3D} passes, since 0x3A + 1 + 2 = 0x3D. Fewer than 4 bytes always
        /// fails.
        /// </summary>
        public bool Validate_Answer(byte[] answer)
        {
            bool resp;
            ushort bytes_sum = 0;
            if (answer.Length >= 4)
            {
                resp = true;
                uint i;
                for (i = 0; i < answer.Length - 1; i++)
                {
                    bytes_sum += answer[i];
                    // The running sum is at most 255 before each add, so subtracting 256 once
                    // brings it back into range.
                    if (bytes_sum > 255)
                        bytes_sum = (ushort)(bytes_sum - 256);
                }
                if (bytes_sum != answer[i])
                    resp = false;
                else
                    resp = true;
            }
            else
                resp = false;

            return resp;
        }

        /// <summary>
        /// Sums every byte but the last two and compares the total with those two read big-endian;
        /// e.g. {0x3A, 0x01, 0x00, 0x3B} passes, since the sum 0x3B equals 0x003B. Fewer than 4
        /// bytes always fails.
        /// </summary>
        public bool Validate_Answer_v2(byte[] answer)
        {
            bool resp;
            ushort bytes_sum = 0;
            if (answer.Length >= 4)
            {
                resp = true;
                ushort received_crc16;
                uint i;
                for (i = 0; i < answer.Length - 2; i++)
                {
                    // The sum is held in a ushort, so the compound add wraps it modulo 65536.
                    bytes_sum += answer[i];
                    if (bytes_sum > 65535)
                        bytes_sum = (ushort)(bytes_sum - 65535);
                }
                received_crc16 = (ushort)(answer[i++] << 8);
                received_crc16 |= answer[i];
                if (bytes_sum != received_crc16)
                    resp = false;
                else
                    resp = true;
            }
            else
                resp = false;

            return resp;
        }

        /// <summary>
        /// Returns the text of the first direct child of the root named MODEL, or null if there is
        /// none. Load errors are not caught, so they reach the caller.
        /// </summary>
        public string GetModelFromConfiguration(string filePath)
        {
            string Model = null;
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(filePath);         
            XmlNode root = xmlDoc.DocumentElement;

            foreach (XmlElement category in root)
            {
                if (category.Name == "MODEL")
                {
                    return category.InnerText;
                }
            }
            return Model;
        }

        /// <summary>
        /// On an exception the message is placed in COMPort[0] and EXCEPTION is returned, so
        /// callers must check the result before treating the entries as port names.
        /// </summary>
        public FUNC_RET SearchSARC(ref string[] COMPort)
        {
            FUNC_RET temp = FUNC_RET.SARC_NOT_FOUND;
            try
            {
                HardwareReturn = Hardware.GetSARC_serialPortName(ref COMPort);
                if (HardwareReturn == HardwareSearch.HW_RET.SARC_FOUND)
                    temp = FUNC_RET.SARC_FOUND;
            }
            catch(Exception e)
            {
                if (COMPort == null)
                {
                    COMPort = new string[1];
                }

                COMPort[0] = e.Message;
                temp = FUNC_RET.EXCEPTION;
            }
            return temp;
            
        }

        /// <summary>
        /// Runs the FTDI installer only when the database says it is not installed, then records it
        /// as installed. FTDI_INSTALLED is returned even when nothing was run.
        /// </summary>
        public FUNC_RET FTDI_Drivers(ref string message)
        {
            try
            {
                bool isInstalled = DB.GetFTDIDriverState();
                if (!isInstalled)
                {
                    Process installer = new Process();
                    installer.StartInfo.FileName = appPath + @"\Drivers\" + FTDI_Drivers_exec;
                    installer.Start();
                    // int.MaxValue milliseconds is about 24.8 days, so in practice this waits
                    // until the installer exits.
                    installer.WaitForExit(int.MaxValue);
                    installer.Dispose();

                    // Set once the installer has exited, whatever its exit code.
                    DB.SetFTDIDriverState(true);
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                return FUNC_RET.EXCEPTION;
            }
            return FUNC_RET.FTDI_INSTALLED;
            
        }

        /// <summary>
        /// Same pattern for the MCP2200 batch file, waiting with no time limit; MCP_INSTALLED is
        /// returned whether or not it ran.
        /// </summary>
        public FUNC_RET MICROCHIP_Drivers(ref string message)
        {
            try
            {
                bool isInstalled = DB.GetMICROCHIPDriverState();
                if (!isInstalled)
                {
                    Process installer = new Process();
                    installer.StartInfo.FileName = appPath + @"\Drivers\" + MCP2200_Drivers_exec;
                    installer.Start();
                    installer.WaitForExit();
                    installer.Dispose();

                    DB.SetMicrochipDriverState(true);
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                return FUNC_RET.EXCEPTION;
            }

            return FUNC_RET.MCP_INSTALLED;
        }

        /// <summary>
        /// Same result contract as SearchSARC: on an exception, COMPort[0] holds the exception
        /// message, not a port name.
        /// </summary>
        public FUNC_RET SearchTDU(ref string[] COMPort)
        {
            FUNC_RET temp = FUNC_RET.TDU_NOT_FOUND;

            try
            {
                HardwareReturn = Hardware.GetTDU_serialPortName(ref COMPort);
                if (HardwareReturn == HardwareSearch.HW_RET.TDU_FOUND)
                    temp = FUNC_RET.TDU_FOUND;

            }
            catch(Exception e)
            {
                if (COMPort == null)
                {
                    COMPort = new string[1];
                }

                COMPort[0] = e.Message;
                temp = FUNC_RET.EXCEPTION;
            }
            return temp;
        }

        /// <summary>
        /// Probes each entry in order and returns the first recognised model. Each probe rewrites
        /// the settings file, so afterwards the file holds the last port tried. An exception, such
        /// as an entry without ';', returns NONE.
        /// </summary>
        public Device_Models FindDevice(string[] SerialPortsList)
        {
            Device_Models temp = Device_Models.NONE;
            Device_Info_struct Device_Info;
            try
            {

                if (SerialPortsList != null)
                {
                    for (int i = 0; i < SerialPortsList.Length; i++)
                    {
                        setSerialPortSetting_SARC_TDU(SerialPortsList[i]);

                        Device_Info = Get_Device_Info();

                        if (Device_Info.Model_String != Device_Models.NONE)
                        {
                            return Device_Info.Model_String;
                        }
                    }
                }

                return temp;

            }
            catch
            {
                return temp;
            }
        }

        /// <summary>
        /// Splits an entry such as "COM3;9600" into port COM3 and baud 9600. Without a ';', IndexOf
        /// gives -1 and Substring throws, which FindDevice catches.
        /// </summary>
        private void setSerialPortSetting_SARC_TDU(string SerialPortName)
        {
            // SARC's serialPortName is equal to PORT;BAUDRATE - thats why I need this new funtion
            int pos = SerialPortName.IndexOf(';');
            string temp_port = SerialPortName.Substring(0, pos);
            int temp_baudrate = Convert.ToInt32(SerialPortName.Substring(pos + 1));

            My_Serial_Port.My_Serial_Port_conf.Serial_Settings temp_settings = Serial_Port.Read_Settings_File();

            temp_settings.Baudrate = temp_baudrate;
            temp_settings.ReadTimeout = 1000;
            temp_settings.WriteTimeout = 1000;
            temp_settings.Handshaking = "None";
            temp_settings.RTS_Enable = "";
            temp_settings.DTR_Enable = "";
            temp_settings.DataMode = "Big Endian Unicode";
            temp_settings.DataBits = 8;
            temp_settings.Parity = "None";
            temp_settings.StopBits = "2";

            //COM Port name to be tested!
            temp_settings.Name = temp_port;
            // Written to the file and then reloaded, because Send_Command_to_Device reads its
            // configuration from that file.
            Serial_Port.Write_Settings_file(temp_settings);
            Serial_Port.Reload_Serial_Configs(Serial_Port.Read_Settings_File());

        }

        /// <summary>
        /// Re-encodes the file as PNG into a memory stream so the decoded image does not depend on
        /// the file once the System.Drawing image is disposed.
        /// </summary>
        public BitmapImage LoadImageFromFile(String imgPath)
        {
            //Use System.Drawing here for using Png format
            System.Drawing.Image img = System.Drawing.Image.FromFile(imgPath);

            BitmapImage bi = new BitmapImage();
            bi.BeginInit();

            MemoryStream ms = new MemoryStream();
            // Save to the stream
            img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            img.Dispose();

            // rewind the stream
            ms.Seek(0, System.IO.SeekOrigin.Begin);

            // tell the BitmapImage to use this stream
            bi.StreamSource = ms;
            bi.EndInit();

            return bi;
        }
    }
}
