/*
 * Holds shared, program-wide strings for a configurator app: folder and file paths, UI labels and
 * tooltips, section and key names, and validation regex patterns. All are static fields, so any of
 * them can be reassigned at run time. Paths are composed from two base folders: the shared
 * application-data folder and the folder of the running assembly. ControlConstants gives string
 * names for the kinds of UI controls.
 */
using System;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig
{
    public static class Constants
    {
        #region Folder Path
        public static string AppProgramDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Honeywell\HoneywellTARSConfigurator\";
        #endregion

        #region Run Device 
        public static string Orientation = "TARS Zero Orientation";
        public static string ZDown = "Z-Down";
        public static string ZUp = "Z-Up";
        public static string BroadcastInclination = "Broadcast Pitch & Roll Angles";
        public static string UserListing = "Personality File";
        public static string HoneywellListing = "Honeywell Listing";
        public static string CanBroadcastRate = "CAN Broadcast Rate (ms)";
        public static string PreferredAddress = "J1939 Preferred Address (Hex)";
        public static string GyroscopeOrientation = "Gyroscope Axes (Positive/Negative)";
        public static string ImageToolTip = "Pictorial representation of the image wrt the angle selected from Orientation List";
        public static string AccelerometerOrientation = "Accelerometer Axes (Positive/Negative)";
        /// <summary>
        /// Hex 80 to F7 is 128 to 247 in decimal.
        /// </summary>
        public static string PreferredAddressToolTip= "J1939 Preferred Address should be in between 80(hex) and F7(hex).";
        public static string ModelNo = "Sensor Fusion Model";
        public static string LoadFile = "LoadFile";
        public static string SaveFile = "SaveFile";
        #endregion

        #region Config path     
        /// <summary>
        /// This resolves to the directory of the running assembly. It must stay declared above the
        /// fields that use it, because static initializers run in text order and a later
        /// declaration would still be null when those fields are built.
        /// </summary>
        public static string DefaultAssestFilePath = System.IO.Path.GetDirectoryName((System.Reflection.Assembly.GetExecutingAssembly().Location));
        public static string AssetsPath = @"C:\Honeywell\HoneywellTARS-IMU Config";
        public static string PersonalityFilePath = DefaultAssestFilePath + "\\Assets\\Files\\Personality File Tool.xlsm";
        public static string DefaultHexFilePath = DefaultAssestFilePath + "\\Assets\\Files\\32332721.hex";
        public static string DefaultControlsLoadPath = DefaultAssestFilePath + "\\Assets\\Files\\filter.json";
       
        #endregion
        /// <summary>
        /// These are the string forms of the axis signs that pair with the ZUp and ZDown labels.
        /// </summary>
        public static string DefaultZUpValue = "1";
        public static string DefaultZDownValue = "-1";
        #region Config Life cycle
        public static string AlternateHexFilePath = DefaultAssestFilePath + "\\Assets\\Files\\32332721.hex";
        public static string TermsRTFPath = DefaultAssestFilePath + "\\Assets\\Files\\TermsInRTF.rtf";
        public static string ExcelMacroName = "parser.ParseSequence";
        #endregion

        #region OBJLoader Path
        public static string ObjectPath3d = DefaultAssestFilePath + "\\Assets\\Images\\tars_sensor3.obj";
        #endregion

        #region Excel Path
        public static string DefaultXlsmFile = AppProgramDataFolder +"Personality File Tool.xlsm";
        #endregion

        public static string Pitch = "Pitch";
        public static string Roll = "Roll";
        public static string Yaw = "Yaw";
        public static string SavedHexFilePath = DefaultAssestFilePath + "\\Assets\\Files\\32332721.hex";
        public static string FiltersDirectoryKeyName = "FiltersPath";
        public static string FiltersFileKeyName = "FiltersName";
        public static string StandardFilter = "Standard";

        public static string Auto_Filter_Name = "Auto_Gen_Filter";
        public static string AutoFilter_Type = "AutoFilter";
        public static string Auto_Filter_Name_For_Comp = "Auto-Gen-Filter";
        public static string Sensor_Fusion_Model_SecName = "Sensor Fusion Model";
        public static string Sensor_Fusion_Model_SummarySecName = "Sensor Fusion Model";
        public static string Model_Filters_SecName = "ModelFilter";
        public static string Model_Filters_SummarySecName = "Model Filters";
        public static string Label_Tag_Delimiter = "||";
        public static string Filter_Off_Key = "Off";
        /// <summary>
        /// This accepts one or more letters, digits, hyphens, underscores or spaces across the
        /// whole string. For example, "Auto-Gen-Filter" matches, but "Filter.1" fails on the dot.
        /// </summary>
        public static string RegEx_Name = "^([A-Za-z0-9-_ ]+(\\s)?)$";
        public static string RegEx_AccelWeight = "^(\\.[0-9]|100)+(\\.[0-9]{1,2})?$";
        /// <summary>
        /// Being anchored to a single character, this matches exactly one of backslash, slash,
        /// colon, star, question mark, angle brackets, pipe, dot or double quote.
        /// </summary>
        public static string Persty_Fil_RegEx = @"^([\\/:*?<>|.""])$";
        /// <summary>
        /// This matches a single uppercase hex digit: "A" passes, while "a" or "1F" fail.
        /// </summary>
        public static string SliderTextbox_RegEx = @"^([A-F0-9])$";
        /// <summary>
        /// This follows the manifest resource naming scheme: namespace, then folder names, then
        /// file name, all joined by dots.
        /// </summary>
        public static string PersonalityFileReourcePath = @"SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Assets.Files.Personality File Tool.xlsm";
        public static string BootLoaderReourcePath = @"SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Assets.Files";
    }

    /// <summary>
    /// These are plain strings naming control kinds, for code that tells controls apart by text.
    /// </summary>
    public static class ControlConstants
    {
        public static string ListView = "ListView";
        public static string ComboBox = "ComboBox";
        public static string Slider = "Slider";
        public static string TextBox = "TextBox";
        public static string Checkbox = "Checkbox";
    }
}
