/*
 * Defines integer-valued enums used as indexes: ExcelEnum positions eleven settings, 0 through 10,
 * in the excel file, and OrientationEnum gives roll, yaw and pitch the values 0, 1 and 2.
 */
namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Enums
{
    /// <summary>
    /// enum to refer to index number in excel file
    /// </summary>
    public enum ExcelEnum
    {
        J1939PreferredAddress = 0,
        CANBaudrate = 1,
        CANBroadcastRate = 2,
        HoneywellListing = 3,
        PersonalityFile = 4,
        TARSZeroOrientation = 5,
        GyroscopeAxes = 6,
        AccelerometerAxes = 7,
        BroadcastInclination = 8,
        BroadcastTemperature = 9,
        SensorFusionModel = 10
    }

    public enum OrientationEnum
    {
        Roll = 0,
        Yaw = 1,
        Pitch = 2
    }
}
