using System.IO.Ports;

namespace HardwareSearch
{
    /// <summary>
    /// Both searches return the same port list, so the SARC and TDU pairs differ only in which pair
    /// of values they use.
    /// </summary>
    public enum HW_RET
    {
        SARC_FOUND,
        SARC_NOT_FOUND,
        TDU_FOUND,
        TDU_NOT_FOUND
    };

    /// <summary>
    /// Lists the serial interfaces (SARC and TDU) of the machine as "PORT;BAUDRATE" entries.
    /// </summary>
    public class HardwareSearch
    {
        // the rate the SPT-88 transmitters talk (SPT_88TC_Settings.xml)
        private const int BAUDRATE = 1200;

        /// <summary>
        /// Fills the array with every serial port on the machine, without filtering, as
        /// "PORT;BAUDRATE", e.g. "COM3;1200". When there are no ports it leaves an empty array, not
        /// null, and returns false.
        /// </summary>
        private bool Get_serialPortNames(ref string[] serialPortName)
        {
            string[] ports = SerialPort.GetPortNames();
            serialPortName = new string[ports.Length];
            for (int i = 0; i < ports.Length; i++)
                serialPortName[i] = ports[i] + ";" + BAUDRATE;
            return ports.Length > 0;
        }

        public HW_RET GetSARC_serialPortName(ref string[] serialPortName)
        {
            return Get_serialPortNames(ref serialPortName) ? HW_RET.SARC_FOUND : HW_RET.SARC_NOT_FOUND;
        }

        public HW_RET GetTDU_serialPortName(ref string[] serialPortName)
        {
            return Get_serialPortNames(ref serialPortName) ? HW_RET.TDU_FOUND : HW_RET.TDU_NOT_FOUND;
        }
    }
}
