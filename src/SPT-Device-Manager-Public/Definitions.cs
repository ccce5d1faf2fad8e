/*
 * Shared enums and records of the device manager: device model codes, result codes for hardware
 * and driver checks, command names, and the command and device-information structs.
 */
using System;

namespace Transmitter_Config
{
    #region ENUMS

    public enum Device_Models
    {
        NONE = 0x00,
        SPT_88TC = 0x01,
        SPT_88PT = 0x02,
        /// <summary>
        /// Numbered implicitly from the member before, so SPT_70SR is 3 and the list ends with
        /// SPT_77MV at 18.
        /// </summary>
        SPT_70SR,
        SPT_70HA,
        SPT_70HB,
        SPT_70HT,
        SPT_70TH,
        SPT_70RH_V2,
        SPT_71HA,
        SPT_77PT,
        SPT_77RH,
        SPT_77HA,
        SPT_2400MV,
        STT_7677HP,
        STT_7677MB,
        STT_7677LP,
        SPT_88MV,
        SPT_77MV
    };

    public enum FUNC_RET
    {
        SARC_FOUND,
        SARC_NOT_FOUND,
        TDU_FOUND,
        TDU_NOT_FOUND,
        FTDI_INSTALLED,
        MCP_INSTALLED,
        EXCEPTION
    };

    public enum Command_Names
    {
        /// <summary>
        /// Xml_DataBase.Get_Command_Info looks up each name as an element under COMMANDS, so a new
        /// member needs a matching element.
        /// </summary>
        GET_DEVICE_INFO
    };

    #endregion ENUMS

    #region STRUCTURES

    public struct Command_struct
    {
        public byte[] Command_bytes;
        public int Timeout;
        public int Retries;
    }

    public struct Version_struct
    {
        public byte Major;
        public byte Midle;
        public byte Minor;
    }

    public struct Device_Info_struct
    {
        public UInt16 Model;
        public Device_Models Model_String;
        public UInt64 Serial_Number;
        public Version_struct Firmware_Version;
        public Version_struct Harware_Version;
    }

    #endregion STRUCTURES
}
