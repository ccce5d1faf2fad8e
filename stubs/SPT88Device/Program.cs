// Stand-in for an SPT-88 temperature transmitter (a device, not rebuilt here): a plain program
// that answers the SPT-88 frames on a serial port from its own state, for the tests and for trying
// the program by hand (see README.md). Usage:
//   mono SPT88Device.exe <port> <model id: 1 SPT-88TC, 2 SPT-88PT> <temperature in ºC> <serial number>
// Frame: ':' command id, payload length N, N bytes, checksum (sum of the previous bytes mod 256).
// The 66-byte transmitter structure is laid out as SPT88TC_Functions.Get_Configurations_From_Device reads it.
using System;
using System.Globalization;
using System.IO.Ports;
using System.Text;

namespace SPT88Device
{
    class Program
    {
        const int STRUCT_SIZE = 66;
        const int PWM_4MA = 32, PWM_20MA = 34, FIRMWARE = 59;

        static ushort Model;
        static byte[] Transmitter;
        static int Temperature;
        static uint Serial_Number;
        static int Pwm_4mA, Pwm_20mA;

        static void Main(string[] args)
        {
            Model = Convert.ToUInt16(args[1]);
            Temperature = (int)Math.Round(double.Parse(args[2], CultureInfo.InvariantCulture) * 100);
            Serial_Number = Convert.ToUInt32(args[3]);
            Load_Defaults();

            SerialPort port = new SerialPort(args[0], 1200, Parity.None, 8, StopBits.Two);
            port.Open();
            Console.WriteLine("ready");
            while (true)
            {
                if (port.ReadByte() != ':')
                    continue;
                byte[] frame = new byte[3];
                frame[0] = (byte)':';
                frame[1] = (byte)port.ReadByte();
                frame[2] = (byte)port.ReadByte();
                Array.Resize(ref frame, 3 + frame[2] + 1);
                for (int i = 3; i < frame.Length; i++)
                    frame[i] = (byte)port.ReadByte();

                byte[] payload = new byte[frame[2]];
                Array.Copy(frame, 3, payload, 0, payload.Length);
                byte[] answer = Checksum(frame, frame.Length - 1) == frame[frame.Length - 1] ? Answer(frame[1], payload) : null;

                if (answer == null)
                    Send(port, 0xFE, new byte[0]); // NACK
                else
                    Send(port, frame[1], answer);
            }
        }

        /// <summary>Factory settings: thermocouple K, 0 to 1000 ºC, 4-20 mA, NAMUR on, 1000 ms.</summary>
        static void Load_Defaults()
        {
            Transmitter = new byte[STRUCT_SIZE];
            Put16(0, Model);
            byte[] descriptor = Encoding.ASCII.GetBytes(Model == 2 ? "SPT-88PT" : "SPT-88TC");
            for (int i = 0; i < 16; i++)
                Transmitter[2 + i] = i < descriptor.Length ? descriptor[i] : (byte)0xFF;
            Put16(18, 1000);               // temperature max
            Put16(20, 0);                  // temperature min
            Transmitter[22] = 200;         // current max (x10 mA)
            Transmitter[23] = 40;          // current min
            Transmitter[24] = 205;         // current upper limit
            Transmitter[25] = 38;          // current lower limit
            Transmitter[26] = 216;         // fault current
            Transmitter[27] = 0x00;        // family: thermocouple (SPT88TC's Enum_Families)
            Transmitter[28] = 0x01;        // sensor: thermocouple K (SPT88TC's Enum_Sensors)
            Put16(29, 1000);               // refresh time
            Transmitter[31] = 0x20;        // calibration byte: NAMUR
            Put16(PWM_4MA, 800);
            Put16(PWM_20MA, 4000);
            Array.Copy(BitConverter.GetBytes(1.0f), 0, Transmitter, 37, 4);    // gain 1
            Array.Copy(BitConverter.GetBytes(0.5f), 0, Transmitter, 41, 4);    // offset 1
            Array.Copy(BitConverter.GetBytes(1.25f), 0, Transmitter, 45, 4);   // gain 2
            Array.Copy(BitConverter.GetBytes(-0.5f), 0, Transmitter, 49, 4);   // offset 2
            Put16(57, 2500);               // voltage reference
            byte[] versions = { 1, 2, 3, 1, 0, 0 }; // firmware 1.2.3, hardware 1.0.0
            Array.Copy(versions, 0, Transmitter, FIRMWARE, versions.Length);
            Transmitter[STRUCT_SIZE - 1] = Checksum(Transmitter, STRUCT_SIZE - 1);
            Pwm_4mA = Get16(PWM_4MA);
            Pwm_20mA = Get16(PWM_20MA);
        }

        /// <summary>The payload of the answer to a command, or null for a NACK.</summary>
        static byte[] Answer(byte command, byte[] payload)
        {
            switch (command)
            {
                case 0x01: // GET_DEVICE_INFO
                    byte[] info = new byte[12];
                    info[0] = (byte)(Model >> 8);
                    info[1] = (byte)Model;
                    for (int i = 0; i < 4; i++)
                        info[2 + i] = (byte)(Serial_Number >> (24 - 8 * i));
                    Array.Copy(Transmitter, FIRMWARE, info, 6, 6);
                    return info;
                case 0x02: // CONFIG_ENTER
                case 0x03: // CONFIG_EXIT
                case 0x08: // CALIB_EXIT
                    return new byte[0];
                case 0x04: // CALIB_ENTER
                    Pwm_4mA = Get16(PWM_4MA);
                    Pwm_20mA = Get16(PWM_20MA);
                    return new byte[0];
                case 0x05: return Big_Endian16(++Pwm_4mA);   // INCREMENT_PWM4MA
                case 0x06: return Big_Endian16(--Pwm_4mA);   // DECREMENT_PWM4MA
                case 0x0E: return Big_Endian16(++Pwm_20mA);  // INCREMENT_PWM20MA
                case 0x0F: return Big_Endian16(--Pwm_20mA);  // DECREMENT_PWM20MA
                case 0x07: // SAVE_CALIB_4MA
                    Put16(PWM_4MA, Pwm_4mA);
                    return new byte[0];
                case 0x10: // SAVE_CALIB_20MA
                    Put16(PWM_20MA, Pwm_20mA);
                    return new byte[0];
                case 0x09: // GET_TOTAL_INFO
                    return (byte[])Transmitter.Clone();
                case 0x0A: // SEND_CONFIG
                    if (payload.Length != STRUCT_SIZE)
                        return null;
                    Transmitter = payload;
                    return new byte[0];
                case 0x0B: // GET_TEMP
                    byte[] temperature = new byte[4];
                    for (int i = 0; i < 4; i++)
                        temperature[i] = (byte)(Temperature >> (24 - 8 * i));
                    return temperature;
                case 0x17: // LOAD_DEFAULT
                    Load_Defaults();
                    return new byte[0];
                case 0x24: return Float_At(41); // CALIB_ADC_POINT_1: offset 1
                case 0x25: return Float_At(37); // CALIB_ADC_POINT_2: gain 1
                case 0x26: return Float_At(45); // CALIB_ADC_POINT_3: gain 2
                case 0x27: return Float_At(49); // CALIB_ADC_POINT_4: offset 2
                default:
                    return null;
            }
        }

        static void Send(SerialPort port, byte command, byte[] payload)
        {
            byte[] frame = new byte[payload.Length + 4];
            frame[0] = (byte)':';
            frame[1] = command;
            frame[2] = (byte)payload.Length;
            payload.CopyTo(frame, 3);
            frame[frame.Length - 1] = Checksum(frame, frame.Length - 1);
            port.Write(frame, 0, frame.Length);
        }

        static byte Checksum(byte[] bytes, int count)
        {
            int sum = 0;
            for (int i = 0; i < count; i++)
                sum += bytes[i];
            return (byte)sum;
        }

        static byte[] Float_At(int index)
        {
            byte[] value = new byte[4];
            Array.Copy(Transmitter, index, value, 0, 4);
            return value;
        }

        static byte[] Big_Endian16(int value)
        {
            return new byte[] { (byte)(value >> 8), (byte)value };
        }

        static void Put16(int index, int value)
        {
            Transmitter[index] = (byte)value;
            Transmitter[index + 1] = (byte)(value >> 8);
        }

        static int Get16(int index)
        {
            return Transmitter[index] | (Transmitter[index + 1] << 8);
        }
    }
}
