/*
 * Process-wide static settings and state: paths, serial port and export options, the logged-in
 * user, the current session and the connected meter. Setting MeterInfo copies the meter's raw
 * reply into SessionData.DeviceInfo. SessionData therefore has to be assigned before MeterInfo, or
 * that copy is skipped. UserDataFolder and DataRegistryFile build per-user paths from
 * SystemDataFolder and CurrentUser, which must both be set before either is read.
 */
using Common.Services;

namespace Common.Services
{
    using System.IO;

    public static class GlobalData
    { 
        #region Common Fields

        /// <summary>
        /// Private so that every change goes through the MeterInfo setter and its copy into the
        /// session.
        /// </summary>
        private static DeviceData meterInfo;
        public static UserInfo CurrentUser;
        public static string SystemDataFolder;
        public static string UserDBFile;
        public static string ErrorLogFolder;
        public static bool EnableDataLogging;
        public static AppSession SessionData;
        public static string CommPortToUse;
        public static string BaudRateToUse;
        public static string SampleInterval;
        public static string SecurityKey;
        public static string DefaultAdminPassword = "admin";


        #region XLS Output
        /// <summary>
        /// Export options, all stored as strings; D1 and D2 each have a column and an enable entry
        /// for DO, temperature, salinity, pressure and time.
        /// </summary>
        public static string XlsDirToUse;
        public static string OutputSampleRowToUse;
        public static string OutputSampleColumnToUse;
        public static string OutputRowToUse;
        public static string D1DoColumnToUse;
        public static string D1TempColumnToUse;
        public static string D1SalColumnToUse;
        public static string D1PresColumnToUse;
        public static string D1TimeColumnToUse;
        public static string D1DoEnableToUse;
        public static string D1TempEnableToUse;
        public static string D1SalEnableToUse;
        public static string D1PresEnableToUse;
        public static string D1TimeEnableToUse;
        public static string D2DoColumnToUse;
        public static string D2TempColumnToUse;
        public static string D2SalColumnToUse;
        public static string D2PresColumnToUse;
        public static string D2TimeColumnToUse;
        public static string D2DoEnableToUse;
        public static string D2TempEnableToUse;
        public static string D2SalEnableToUse;
        public static string D2PresEnableToUse;
        public static string D2TimeEnableToUse;
        #endregion




        #endregion

     
        /// <summary>
        /// Setting null clears SessionData.DeviceInfo to an empty string rather than null; with no
        /// SessionData, only the field is stored.
        /// </summary>
        public static DeviceData MeterInfo
        {
            get { return meterInfo; }
            set
            {
                meterInfo = value;
                if(SessionData!=null)
                { 
                if (meterInfo != null)
                {
                    SessionData.DeviceInfo = meterInfo.ReceivedData;
                }
                else
                {
                    SessionData.DeviceInfo = string.Empty;
                }
                }
            }
        }

        /// <summary>
        /// Each read creates the folder if it is missing, so simply asking for the path touches the
        /// file system. Path.Combine throws on a null SystemDataFolder or UserId, and a null
        /// CurrentUser throws NullReferenceException.
        /// </summary>
        public static string UserDataFolder
        {
            get
            {
                var dataFolder = Path.Combine(SystemDataFolder, CurrentUser.UserId);
                if (!Directory.Exists(dataFolder))
                {
                    Directory.CreateDirectory(dataFolder);
                }

                return dataFolder;
            }
        }

        /// <summary>
        /// Goes through UserDataFolder, so reading this path also makes sure the user folder
        /// exists.
        /// </summary>
        public static string DataRegistryFile
        {
            get { return Path.Combine(UserDataFolder, "DataRegistry.xml"); }
        }
    }
}
