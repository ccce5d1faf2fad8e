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
