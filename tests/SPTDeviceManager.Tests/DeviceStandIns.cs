/*
 * Xunit collection fixture that runs once for the Devices collection. For each named port it links
 * a pair of pseudo-terminals with socat and, for a nonzero model, starts SPT88Device under mono on
 * the far end. It waits for that program's ready line before going on. Dispose kills every process
 * it started. The assembly attribute keeps tests from running at the same time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SPTDeviceManager.Tests
{
    /// <summary>
    /// Starts the transmitter stand-ins (stubs/SPT88Device) on socat pseudo-terminal pairs and ends them after the tests:
    /// an SPT-88TC on SPT88TC_PORT, an SPT-88PT on SPT88PT_PORT, and nothing on SILENT_PORT.
    /// </summary>
    public class DeviceStandIns : IDisposable
    {
        public const string SPT88TC_PORT = "/dev/ttyUSB0";
        public const string SPT88PT_PORT = "/dev/ttyUSB1";
        public const string SILENT_PORT = "/dev/ttyUSB2";
        public const uint SERIAL_NUMBER = 305419896;   // 0x12345678
        public const double TEMPERATURE = 23.45;

        private List<Process> Processes = new List<Process>();

        public DeviceStandIns()
        {
            Start_Pair(SPT88TC_PORT, 1);
            Start_Pair(SPT88PT_PORT, 2);
            Start_Pair(SILENT_PORT, 0);
        }

        private Process Start(string program, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(program, arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            Process process = Process.Start(info);
            // Every started process is recorded so that Dispose can end it.
            Processes.Add(process);
            return process;
        }

        private void Start_Pair(string port, int model)
        {
            string device_end = "/tmp/spt88_device_" + Path.GetFileName(port);
            Start("socat", "pty,raw,echo=0,link=" + port + " pty,raw,echo=0,link=" + device_end);
            // Waits at most 100 × 50 ms = 5 s for both links to appear, then goes on in either
            // case.
            for (int i = 0; i < 100 && !(File.Exists(port) && File.Exists(device_end)); i++)
                Thread.Sleep(50);

            // Model 0 leaves the pair with nothing on the device end, which gives the silent port.
            if (model != 0)
            {
                string device = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SPT88Device.exe");
                Process stand_in = Start("mono", "\"" + device + "\" " + device_end + " " + model + " " +
                    TEMPERATURE.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + SERIAL_NUMBER);
                Assert.Equal("ready", stand_in.StandardOutput.ReadLine());
            }
        }

        /// <summary>The port every instance of the program's serial port opens next.</summary>
        public static void Select_Port(string port)
        {
            // Reads the whole settings file and writes it back with only the name changed, so the
            // other settings are kept.
            My_Serial_Port.My_Serial_Port_conf serial_port = new My_Serial_Port.My_Serial_Port_conf();
            My_Serial_Port.My_Serial_Port_conf.Serial_Settings settings = serial_port.Read_Settings_File();
            settings.Name = port;
            serial_port.Write_Settings_file(settings);
        }

        public void Dispose()
        {
            foreach (Process process in Processes)
            {
                // Sends kill with the process id, waits for the kill command, then waits up to 5 s
                // for the process itself to exit.
                Process.Start("kill", process.Id.ToString()).WaitForExit();
                process.WaitForExit(5000);
            }
        }
    }

    [CollectionDefinition("Devices")]
    public class DevicesCollection : ICollectionFixture<DeviceStandIns>
    {
    }
}
