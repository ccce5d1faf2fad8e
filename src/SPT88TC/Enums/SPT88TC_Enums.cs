/*
 * Defines the enumerations shared by the transmitter tool: device model, wiring, sensor family and
 * type, the byte codes written to the device, and function return statuses. Sensor_Types and
 * Enum_Sensors list the same thermocouples in the same order, so each type's ordinal equals its
 * byte code (NONE is 0, K is 1, T is 8).
 */
namespace SPT88TC
{
    public enum Device_Models  
    {
        NONE     =   0x00,
        SPT_88TC =   0x01,

    };

    public enum Number_Wires
    {
        TWO_WIRES,
        THREE_WIRES,
        FOUR_WIRES
    };

       public enum Sensor_Family
    {
        THERMOCOUPLE,
        NONE
    };

    public enum Sensor_Types
    {
        NONE,
        THERMOCOUPLE_K,
        THERMOCOUPLE_J,
        THERMOCOUPLE_B,
        THERMOCOUPLE_E,
        THERMOCOUPLE_N,
        THERMOCOUPLE_R,
        THERMOCOUPLE_S,
        THERMOCOUPLE_T
    };

    // byte codes the transmitter uses for its sensor types and families
    public enum Enum_Sensors : byte
    {
        NONE = 0x00,
        THERMOCOUPLE_K = 0x01,
        THERMOCOUPLE_J = 0x02,
        THERMOCOUPLE_B = 0x03,
        THERMOCOUPLE_E = 0x04,
        THERMOCOUPLE_N = 0x05,
        THERMOCOUPLE_R = 0x06,
        THERMOCOUPLE_S = 0x07,
        THERMOCOUPLE_T = 0x08
    };

    public enum Enum_Families : byte
    {
        THERMOCOUPLE = 0x00
    };

    /// <summary>
    /// Values are implicit, so NO_ERROR is 2 and a zero-initialised Func_Return reads as
    /// COMM_ERROR.
    /// </summary>
    public enum Func_Return
    {
        COMM_ERROR,
        DEVICE_NOT_FOUND,
        NO_ERROR,
        EXCEPTION,
        DEVICE_FOUND,
        FILE_NOT_SAVED,
        FILE_SAVED,
        FILE_OPENED,
        FILE_NOT_OPEN,
        MODEL_NOT_SUPPORTED
    };


}
