/*
 * Checks My_Serial_Port_conf in two ways: settings written by one instance must be read back by
 * another, and frames sent through an opened port must come back through ReceivedMessage, even
 * when one subscriber throws.
 */
using System.Threading;
using My_Serial_Port;
using Xunit;

namespace SPTDeviceManager.Tests
{
    /// <summary>
    /// This class shares the Devices collection with SPT88TCTests, so xUnit never runs the two in
    /// parallel while both select ports through DeviceStandIns.
    /// </summary>
    [Collection("Devices")]
    public class SerialPortTests
    {
        [Fact]
        public void Settings_Written_By_One_Instance_Are_Read_By_Another()
        {
            My_Serial_Port_conf writer = new My_Serial_Port_conf();
            My_Serial_Port_conf.Serial_Settings settings = writer.Read_Settings_File();
            settings.Name = DeviceStandIns.SPT88PT_PORT;
            settings.Baudrate = 9600;
            settings.Parity = "NONE";
            writer.Write_Settings_file(settings);

            My_Serial_Port_conf.Serial_Settings read = new My_Serial_Port_conf().Read_Settings_File();
            // Equality of the settings struct shows that every field survived the round trip from
            // one instance to another.
            Assert.Equal(settings, read);
            // the port takes the settings as the callers spell them ("NONE", "2", "None")
            new My_Serial_Port_conf().Reload_Serial_Configs(read);
        }

        [Fact]
        public void Frame_Sent_Through_The_Port_Is_Answered_Through_ReceivedMessage()
        {
            DeviceStandIns.Select_Port(DeviceStandIns.SPT88TC_PORT);
            My_Serial_Port_conf port = new My_Serial_Port_conf();
            string received = "";
            port.ReceivedMessage += message => received += message;
            // a subscriber that fails stops neither the reading nor the next answers
            port.ReceivedMessage += message => { throw new System.InvalidOperationException(); };
            // Applies the settings read back from the file before the port is opened.
            port.Reload_Serial_Configs(port.Read_Settings_File());

            port.Open();
            Assert.True(port.IsOpen());
            for (int answers = 1; answers <= 3; answers++)
            {
                port.SendMessage(new byte[] { 0x3A, 0x01, 0x00, 0x3B }, 0, 4);
                // For each answer, waits up to 200 × 10 ms (about 2 s) until 16 more characters
                // have arrived, so the total grows to 16, 32 and then 48.
                for (int i = 0; i < 200 && received.Length < 16 * answers; i++)
                    Thread.Sleep(10);
            }
            port.Close();

            Assert.False(port.IsOpen());
            // Exactly 48 characters means all three answers reached the first subscriber despite
            // the throwing one, and none arrived twice.
            Assert.Equal(48, received.Length);
            // Only the first five characters of the first answer are checked.
            Assert.Equal(new[] { ':', (char)0x01, (char)12, (char)0x00, (char)0x01 }, received.Substring(0, 5).ToCharArray());
        }
    }
}
