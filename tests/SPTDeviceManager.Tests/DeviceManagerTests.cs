using System.Diagnostics;
using System.IO;
using System.Linq;
using Transmitter_Config;
using Xunit;

namespace SPTDeviceManager.Tests
{
    /// <summary>
    /// The device manager below its window: the settings database, Search and Connect, and opening a file.
    /// </summary>
    [Collection("Devices")]
    public class DeviceManagerTests
    {
        /// <summary>
        /// Xunit builds the class again for each test, so every test gets its own instance.
        /// </summary>
        private Xml_DataBase DB = new Xml_DataBase();

        public DeviceManagerTests()
        {
            DB.Create_XML_Settings_File();
            DB.Create_English_Language();
            DB.Create_Portugese_Language();
            DB.Create_Spanish_Language();
        }

        [Fact]
        public void Device_Tree_Is_Read_As_The_Main_Window_Builds_It()
        {
            // Assert.Single checks that exactly one item exists and also returns it, so the
            // lookups below use the names the database gives.
            string family = Assert.Single(DB.Get_Device_Families());
            string group = Assert.Single(DB.Get_Device_Groups(family));

            Assert.Equal("Head_Transmitters.png", DB.Get_Device_Groups_ICONS(family, group));
            // Models and icons are compared in order, so each icon must stay at the same position
            // as its model.
            Assert.Equal(new[] { "SPT-88PT", "SPT-88TC" }, DB.Get_Device_Models(family, group));
            Assert.Equal(new[] { "SPT-88PT.png", "SPT-88TC.png" }, DB.Get_Device_Icons(family, group));
            Assert.Equal("Temperature Transmitters", DB.Get_Translation_Phrase(family));
        }

        [Fact]
        public void Main_Window_Translates_In_Each_Language()
        {
            Assert.Equal(new[] { "ENGLISH", "PORTUGUÊS", "ESPAÑOL" }, DB.Get_Languages_Availables());
            // The finally selects English again even when an assertion fails part way, so neither
            // Portuguese nor Spanish stays selected.
            try
            {
                DB.Set_Language_Selected("PORTUGUÊS");
                Assert.Equal("PORTUGUÊS", DB.Language_Selected);
                Assert.Equal("Procurar e Ligar", DB.Get_Translation_Phrase("SEARCH_CONNECT"));
                DB.Set_Language_Selected("ESPAÑOL");
                Assert.Equal("Buscar y Conectar", DB.Get_Translation_Phrase("SEARCH_CONNECT"));
                DB.Set_Language_Selected("ENGLISH");
                Assert.Equal("Search and Connect", DB.Get_Translation_Phrase("SEARCH_CONNECT"));
            }
            finally
            {
                DB.Set_Language_Selected("ENGLISH");
            }
        }

        [Fact]
        public void Search_And_Connect_Finds_The_Model_On_Each_Port()
        {
            Functions functions = new Functions();
            string[] ports = null;
            // Starts null and is filled through ref; each entry is a port name and baud rate, as
            // in /dev/ttyUSB0;1200.
            Assert.Equal(FUNC_RET.TDU_FOUND, functions.SearchTDU(ref ports));
            Assert.Equal(FUNC_RET.SARC_FOUND, functions.SearchSARC(ref ports));

            string[] spt88tc = ports.Where(port => port == DeviceStandIns.SPT88TC_PORT + ";1200").ToArray();
            string[] spt88pt = ports.Where(port => port == DeviceStandIns.SPT88PT_PORT + ";1200").ToArray();
            string[] silent = ports.Where(port => port == DeviceStandIns.SILENT_PORT + ";1200").ToArray();

            Assert.Equal(Device_Models.SPT_88TC, functions.FindDevice(spt88tc));
            Assert.Equal(Device_Models.SPT_88PT, functions.FindDevice(spt88pt));
            // The silent port has a socat pair but no program on its far end, so nothing answers
            // and no model is found.
            Assert.Equal(Device_Models.NONE, functions.FindDevice(silent));
        }

        [Fact]
        public void A_Rejected_Command_Fails_Without_Its_Retries()
        {
            DeviceStandIns.Select_Port(DeviceStandIns.SPT88TC_PORT);
            Command_struct rejected = new Command_struct();
            // A correct checksum here would be 0x3A + 0x01 + 0x00 = 0x3B.
            rejected.Command_bytes = new byte[] { 0x3A, 0x01, 0x00, 0x00 };   // GET_DEVICE_INFO with a wrong checksum: the device answers NACK
            rejected.Timeout = 2000;
            rejected.Retries = 3;

            Stopwatch watch = Stopwatch.StartNew();
            Assert.Equal(new byte[] { 0 }, new Functions().Send_Command_to_Device(rejected));
            // With retries set to 3, finishing inside one 2000 ms timeout shows that the NACK
            // ended the call without waiting out any timeout.
            Assert.True(watch.ElapsedMilliseconds < rejected.Timeout);
        }

        [Fact]
        public void Serial_Port_Name_Is_Copied_Into_The_Database()
        {
            DeviceStandIns.Select_Port(DeviceStandIns.SPT88PT_PORT);
            // Takes the port that Select_Port wrote into the serial settings and stores it in the
            // database's own settings.
            DB.Copy_Serial_Port_Name();
            Assert.Equal(DeviceStandIns.SPT88PT_PORT, DB.Get_Serial_Port_Configs());
        }

        [Fact]
        public void Open_Configuration_Reads_The_Model_Of_A_Saved_File()
        {
            string path = Path.GetTempFileName();
            new SPT88TC.SPT88TC_Functions().Save_Configuration(new SPT88TC.SPT88TC_Functions.Transmitter_struct(), path, SPT88TC.Device_Models.SPT_88TC);

            // The model comes back as the enum name with an underscore, not the display form
            // SPT-88TC used in the device tree.
            Assert.Equal("SPT_88TC", new Functions().GetModelFromConfiguration(path));
        }

        [Fact]
        public void Answer_With_A_16_Bit_Sum_Is_Checked()
        {
            Functions functions = new Functions();

            // 0xFF + 0xFF + 0x10 = 0x020E, which the first array carries in its last two bytes,
            // high byte first. The second array has 0x000E there and fails.
            Assert.True(functions.Validate_Answer_v2(new byte[] { 0xFF, 0xFF, 0x10, 0x02, 0x0E }));
            Assert.False(functions.Validate_Answer_v2(new byte[] { 0xFF, 0xFF, 0x10, 0x00, 0x0E }));
            // A frame with the one-byte SPT-88 checksum (0x3A + 0x01 = 0x3B) does not pass this
            // 16-bit check.
            Assert.False(functions.Validate_Answer_v2(new byte[] { 0x3A, 0x01, 0x3B }));
        }
    }
}
