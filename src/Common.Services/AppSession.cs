/*
 * Holds one recording session's details and turns them into a four-column row. GetColumns gives
 * the header texts, each paired with an integer. GetColumnValues gives the matching cell texts in
 * the same order, so the two methods must change together. DeviceInfo is kept in step with the
 * connected meter by GlobalData.MeterInfo when this object is GlobalData.SessionData.
 */
using System;
using System.Collections.Generic;

namespace Common.Services
{
    /// <summary>
    /// AppSession
    /// </summary>
    public class AppSession
    {
        public DateTime DateTime;

        public int SessionId;

        public string MeasurementMode;

        public string DataFile;

        public bool IsRecording;

        public string SystemMode;

        public string DeviceInfo;

        /// <summary>
        /// Starts a session stamped with the local time, with id 1 and not recording; the mode,
        /// file and device texts are empty and SystemMode stays null.
        /// </summary>
        public AppSession()
        {
            DateTime = System.DateTime.Now;
            SessionId = 1;
            MeasurementMode = string.Empty;
            DataFile = string.Empty;
            IsRecording = false;
            DeviceInfo = string.Empty;
        }

        /// <summary>
        /// IsRecording starts false here as well, whatever the other arguments are.
        /// </summary>
        public AppSession(DateTime dateTime, int sessionId, string measurementMode, string dataFile, string systemMode, string deviceInfo)
        {
            DateTime = dateTime;
            SessionId = sessionId;
            MeasurementMode = measurementMode;
            DataFile = dataFile;
            IsRecording = false;
            SystemMode = systemMode;
            DeviceInfo = deviceInfo;
        }

        /// <summary>
        /// A new dictionary is built on every call, so callers may change it freely; the four keys
        /// line up by position with the four texts from GetColumnValues.
        /// </summary>
        public Dictionary<string, int> GetColumns()
        {
            var columns = new Dictionary<string, int>
            {
                {"Session#", 60},
                {"Mode", 48 },
                {"Date/Time", 130 },
                {"Source", 50 },
            };

            return columns;
        }

        public List<string> GetColumnValues()
        {
            // The stored mode string is parsed by Utility.GetMeasurementMode and then turned into
            // a display name. The date is formatted with the current culture. The fourth cell,
            // under "Source", is SystemMode, which is null after the parameterless constructor.
            var values = new List<string>
            {
                SessionId.ToString(),                 
                Utility.GetMeasurementModeDisplayName(Utility.GetMeasurementMode(MeasurementMode)),
                DateTime.ToString(),
                SystemMode                
            };

            return values;
        }
    }
}
