/*
 * Sends commands to a meter over an RS232 channel and collects the replies into fields that the
 * calling thread waits on. Each public Retrieve method clears old results, stores its command in
 * lastCommand, sends it, and blocks on that command's AutoResetEvent with a timeout.
 * CommunicationChannel_DataReceived parses each incoming line with lastCommand and routes the
 * result by the command's interface type. CommunicationChannel_ReadyForNextCommand sets the
 * matching event, which releases the waiting method. Online readings are pushed out through
 * OnlineDataReceived rather than awaited, and can be appended to the session data file, which the
 * save and history methods also read and write.
 */
using App200.Commands;
using Common.Services;
using Library.CommunicationChannels;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace App200.Core
{
    public class DataManager : IDisposable
    {
        static DataManager singletonInstance;
        ICommunicationChannel communicationChannel;
        /// <summary>
        /// The one outstanding request, shared by the request methods and both channel handlers.
        /// Null means idle, and the handlers then ignore incoming data; otherwise its interface
        /// type decides how a reply is parsed and which event is set.
        /// </summary>
        ICommand lastCommand;

        /// <summary>
        /// One event per request kind, set only by CommunicationChannel_ReadyForNextCommand. Being
        /// AutoResetEvents, a Set with no waiter stays signalled until the next wait on that
        /// handle.
        /// </summary>
        AutoResetEvent liveDataReceivedEvent;
        AutoResetEvent offlineDataReceivedEvent;
        AutoResetEvent calibrationDataReceivedEvent;
        AutoResetEvent sysInfoReceivedEvent;
        AutoResetEvent setModeReceivedEvent;
        AutoResetEvent bodReceivedEvent;
        AutoResetEvent dologReceivedEvent;

        /// <summary>
        /// Filled line by line while a multi-record transfer is running, and created fresh by the
        /// method that starts that transfer.
        /// </summary>
        IList<DeviceResponse> offlineDataLog;
        DeviceResponse sysInfo;
        DeviceResponse calibrationData;
        DeviceResponse bodData = null;
        IList<DeviceResponse> bodDataLog = null;
        /// <summary>
        /// Lazily created on first access; the channel is opened in the private constructor, so the
        /// first caller pays for that.
        /// </summary>
        public static DataManager CurrentInstance
        {
            get
            {
                if (DataManager.singletonInstance == null)
                {
                    DataManager.singletonInstance = new DataManager();
                }
                return DataManager.singletonInstance;
            }
        }
        #region Constructor And Event Handlers

        public event OnlineDataReceivedHandler OnlineDataReceived;
        /// <summary>
        /// Volatile so that a value written by SetRecordingMode is read fresh by the receive
        /// handler without a lock.
        /// </summary>
        volatile bool recordingEnabled;

        /// <summary>
        /// Opens the RS232 channel and hooks both handlers. RecreateCommnicationChannel repeats
        /// this same setup, so any change here must be mirrored there.
        /// </summary>
        private DataManager()
        {
            this.communicationChannel = ChannelFactory.GetCommunicationChannel(Protocol.RS232);
            this.communicationChannel.Prompt = ">";
            this.communicationChannel.DataReceived += this.CommunicationChannel_DataReceived;
            this.communicationChannel.ReadyForNextCommandEvent += this.CommunicationChannel_ReadyForNextCommand;

            this.liveDataReceivedEvent = new AutoResetEvent(false);
            this.offlineDataReceivedEvent = new AutoResetEvent(false);
            this.calibrationDataReceivedEvent = new AutoResetEvent(false);
            this.sysInfoReceivedEvent = new AutoResetEvent(false);
            this.setModeReceivedEvent = new AutoResetEvent(false);
            this.bodReceivedEvent = new AutoResetEvent(false);
            this.dologReceivedEvent = new AutoResetEvent(false);
        }

        DeviceResponse setModeResult;

        /// <summary>
        /// Runs for each block of data the channel delivers. Nothing is stored unless a command is
        /// pending, because the parser comes from lastCommand.
        /// </summary>
        private void CommunicationChannel_DataReceived(Common.Services.DataReceivedEventArgs e)
        {
            Trace.WriteLine(e.ReceivedData);
            if (this.lastCommand != null)
            {
                try
                {
                    if (this.lastCommand is IOnlineRetrievalCommand)
                    {
                        // The `as` cast turns any parse result that is not MeasurementData into
                        // null, so such lines are dropped.
                        MeasurementData deviceResponse = this.lastCommand.ParseResponse(e.ReceivedData) as MeasurementData;
                        if (deviceResponse != null)
                        {
                            if (this.OnlineDataReceived != null)
                            {
                                this.OnlineDataReceived(new OnlineDataReceivedArg(deviceResponse));
                                // Lines are logged only while OnlineDataReceived has at least one
                                // subscriber, since this check sits inside the subscriber test.
                                if (recordingEnabled)
                                {
                                    this.LogOnlineData(deviceResponse);
                                }
                            }
                        }
                    }
                    else if (this.lastCommand is IOfflineRetrievalCommand)
                    {
                        DeviceResponse response = this.lastCommand.ParseResponse(e.ReceivedData);
                        // UnknownData results are left out so that only recognised records count
                        // toward the loop in RetrieveOfflineDataLog.
                        if (!(response is UnknownData))
                        {
                            this.offlineDataLog.Add(response);
                        }
                    }
                    else if (this.lastCommand is ICalibrationRetrievalCommand)
                    {
                        this.calibrationData = this.lastCommand.ParseResponse(e.ReceivedData);
                    }
                    else if (this.lastCommand is ISystemInfoRetrievalCommand)
                    {
                        this.sysInfo = this.lastCommand.ParseResponse(e.ReceivedData);
                    }
                    else if (this.lastCommand is ISetModeResultRetrieveCommand)
                    {
                        this.setModeResult = this.lastCommand.ParseResponse(e.ReceivedData);
                    }
                     else if (this.lastCommand is IGetBodRetrievalCommand)
                    {
                        this.bodData = this.lastCommand.ParseResponse(e.ReceivedData);
                    }
                    else if (this.lastCommand is IGetDoLogRetrievalCommand)
                    {
                        DeviceResponse response = this.lastCommand.ParseResponse(e.ReceivedData);
                        if (!(response is UnknownData))
                        {
                            this.bodDataLog.Add(response);
                        }
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    // Parse errors are written to the trace and dropped, so one malformed line
                    // does not end a transfer or reach the channel's caller.
                    Trace.WriteLine("IndexOutOfRangeException");
                }
                catch (Exception exp)
                {
                    Trace.WriteLine(exp.Message);
                }
            }
        }

        /// <summary>
        /// Releases whichever Retrieve method is blocked for the current command type. Online
        /// reading has no event, because it is not awaited.
        /// </summary>
        private void CommunicationChannel_ReadyForNextCommand(object sender, EventArgs e)
        {
            if (this.lastCommand != null)
            {
                if (this.lastCommand is IOfflineRetrievalCommand)
                {
                    this.offlineDataReceivedEvent.Set();
                }
                else if (this.lastCommand is ISystemInfoRetrievalCommand)
                {
                    this.sysInfoReceivedEvent.Set();
                }
                else if (this.lastCommand is ICalibrationRetrievalCommand)
                {
                    this.calibrationDataReceivedEvent.Set();
                }
                else if (this.lastCommand is ISetModeResultRetrieveCommand)
                {
                    this.setModeReceivedEvent.Set();
                }
                else if (this.lastCommand is IGetBodRetrievalCommand)
                {
                    this.bodReceivedEvent.Set();
                }
                else if (this.lastCommand is IGetDoLogRetrievalCommand)
                {
                    this.dologReceivedEvent.Set();
                }
            }
        }

        /// <summary>
        /// Called before each request so that a method returns null, rather than an earlier reply,
        /// when nothing arrives before its timeout.
        /// </summary>
        private void ClearDataMembers()
        {
            this.offlineDataLog = null;
            this.sysInfo = null;
            this.calibrationData = null;
            this.bodData = null;
            this.bodDataLog = null;
            this.setModeResult = null;
        }

        /// <summary>
        /// Appends one raw online line to the session file. If the file does not exist yet, the
        /// session is first registered through UserManager, so the registry entry exists before
        /// data is written.
        /// </summary>
        private void LogOnlineData(DeviceResponse dataRecord)
        {
            var filePath = Path.Combine(GlobalData.UserDataFolder, GlobalData.SessionData.DataFile);
            if (!File.Exists(filePath))
            {
                using (UserManager manager = new UserManager())
                {
                    manager.AddSessionToDataRegistry(GlobalData.SessionData);
                }
            }

            // FileMode.Append creates the file when absent; the file is opened and closed for each
            // record.
            using (StreamWriter sw = new StreamWriter(File.Open(filePath, FileMode.Append)))
            {
                sw.WriteLine(dataRecord.ReceivedData);
            }
        }

        #endregion Constructor And Event Handlers

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion IDisposable Members

        #region Methods

        /// <summary>
        /// Closes the current channel and builds a new one with the same prompt and handler wiring
        /// as the constructor.
        /// </summary>
        public void RecreateCommnicationChannel()
        {
            this.communicationChannel.CloseChannel();
            this.communicationChannel = ChannelFactory.GetCommunicationChannel(Protocol.RS232);
            this.communicationChannel.Prompt = ">";
            this.communicationChannel.DataReceived += this.CommunicationChannel_DataReceived;
            this.communicationChannel.ReadyForNextCommandEvent += this.CommunicationChannel_ReadyForNextCommand;
        }

        public void SetRecordingMode(bool enable)
        {
            recordingEnabled = enable;
        }

        /// <summary>
        /// Returns true when no command is pending, that is, when lastCommand is null.
        /// </summary>
        public bool LastCommand
        {
            get
            {
                bool result = false;
                if (this.lastCommand == null)
                {
                    result = true;
                }

                return result;
            }
        }

        /// <summary>
        /// Only starts when idle. lastCommand stays set afterwards, so every later line is parsed
        /// as a measurement until StopOnlineDataReading replaces it.
        /// </summary>
        public void BeginOnlineDataReading(MeasurementMode mode)
        {
            if (this.lastCommand == null)
            {
                this.ClearDataMembers();
                ICommand command = CommandFactory.GetOnlineDataRetrievalCommand(mode);
                this.lastCommand = command;
                this.communicationChannel.SendMessage(command.GetCommandString());
            }
        }

        /// <summary>
        /// Runs regardless of what is pending: it overwrites lastCommand, sends the stop command,
        /// waits up to 3 seconds, and then marks the manager idle.
        /// </summary>
        public void StopOnlineDataReading()
        {
            this.ClearDataMembers();
            ICommand command = CommandFactory.GetStopOnlineDataRetrievalCommand();
            this.lastCommand = command;
            this.communicationChannel.SendMessage(command.GetCommandString());
            WaitHandle[] waitHandles = { this.sysInfoReceivedEvent };
            WaitHandle.WaitAny(waitHandles, 3000, true);
            this.lastCommand = null;
        }

        /// <summary>
        /// Blocks until the device stops sending records, and returns the collected list. The list
        /// may be empty.
        /// </summary>
        public IList<DeviceResponse> RetrieveOfflineDataLog(MeasurementMode mode)
        {
            this.ClearDataMembers();
            this.offlineDataLog = new List<DeviceResponse>();
            ICommand command = CommandFactory.GetOfflineDataRetrievalCommand(mode);
            this.lastCommand = command;
            this.communicationChannel.SendMessage(command.GetCommandString());
            int recordCount = 0;
            // Loops until a whole wait passes with no new records. Example: the count is 0, three
            // records arrive and the event fires, 3 ≠ 0 so the loop repeats; the next wait adds
            // none, 3 = 3, and the loop exits. Each quiet period can therefore cost up to 5
            // seconds.
            do
            {
                recordCount = this.offlineDataLog.Count;
                WaitHandle[] waitHandles = { this.offlineDataReceivedEvent };
                WaitHandle.WaitAny(waitHandles, 5000, true);
            }
            while (recordCount != this.offlineDataLog.Count);
            this.lastCommand = null;
            return this.offlineDataLog;
        }

        public DeviceResponse RetrieveSetModeResult(CalibrationMode mode)
        {
            // When another command is pending, nothing is sent, and the current value of
            // setModeResult is returned as it stands.
            if (this.lastCommand == null)
            {
                this.ClearDataMembers();
                ICommand command = CommandFactory.SetModeResultRetrieveCommand(mode);
                this.lastCommand = command;
                this.communicationChannel.SendMessage(command.GetCommandString());
                WaitHandle[] waitHandles = { this.setModeReceivedEvent };
                WaitHandle.WaitAny(waitHandles, 5000, true);
                this.lastCommand = null;
            }
            return this.setModeResult;
        }

        public DeviceResponse RetrieveCalibrationData(CalibrationMode mode)
        {
            this.ClearDataMembers();
            ICommand command = CommandFactory.GetCalibrationDataRetrievalCommand(mode);
            this.lastCommand = command;
            this.communicationChannel.SendMessage(command.GetCommandString());
            WaitHandle[] waitHandles = { this.calibrationDataReceivedEvent };
            // Waits at most 3 seconds; if no reply is parsed by then, calibrationData is still
            // null from ClearDataMembers.
            WaitHandle.WaitAny(waitHandles, 3000, true);
            this.lastCommand = null;
            return this.calibrationData;
        }

        /// <summary>
        /// DeviceManager polls this method to detect meters, and a null return is treated there as
        /// no meter.
        /// </summary>
        public DeviceResponse RetrieveSystemInformation()
        {
            this.ClearDataMembers();
            ICommand command = CommandFactory.GetSystemInfoRetrievalCommand();
            this.lastCommand = command;
            this.communicationChannel.SendMessage(command.GetCommandString());
            WaitHandle[] waitHandles = { this.sysInfoReceivedEvent };
            WaitHandle.WaitAny(waitHandles, 5000, true);
            this.lastCommand = null;
            return this.sysInfo;
        }

        /// <summary>
        /// Rewrites the session data file with the given records, one raw line each. The session is
        /// registered first if the file does not exist yet.
        /// </summary>
        public void SaveOfflineDataLog(IList<DeviceResponse> dataList)
        {
            var filePath = Path.Combine(GlobalData.UserDataFolder, GlobalData.SessionData.DataFile);

            if (!File.Exists(filePath))
            {
                using (UserManager manager = new UserManager())
                {
                    manager.AddSessionToDataRegistry(GlobalData.SessionData);
                }
            }

            // FileMode.Create truncates any existing file, unlike the append used for online
            // logging.
            using (StreamWriter sw = new StreamWriter(File.Open(filePath, FileMode.Create)))
            {
                foreach (var item in dataList)
                {
                    sw.WriteLine(item.ReceivedData);
                }
            }
        }

        /// <summary>
        /// Reads a saved session file back into parsed records, and returns an empty list when the
        /// file is missing.
        /// </summary>
        public IList<DeviceResponse> RetrieveDataLogHistory(AppSession session)
        {
            var retValue = new List<DeviceResponse>();
            var filePath = Path.Combine(GlobalData.UserDataFolder, session.DataFile);
            if (File.Exists(filePath))
            {
                using StreamReader reader = new StreamReader(File.Open(filePath, FileMode.Open));
                string record = null;
                var measurementMode = Utility.GetMeasurementMode(session.MeasurementMode);
                ICommand command;
                // The parser is chosen by the session's SystemMode: "Live" sessions hold online
                // measurement lines, and every other mode is parsed as offline data.
                if (session.SystemMode == SystemMode.Live.ToString())
                {
                    command = CommandFactory.GetOnlineDataRetrievalCommand(measurementMode);
                }
                else
                {
                    command = CommandFactory.GetOfflineDataRetrievalCommand(measurementMode);
                }

                while (!reader.EndOfStream)
                {
                    record = reader.ReadLine();
                    // Lines whose parse result is null are skipped.
                    var deviceResponse = command.ParseResponse(record);
                    if (deviceResponse != null)
                    {
                        retValue.Add(deviceResponse);
                    }
                }
            }

            return retValue;
        }
        #endregion Methods

        public DeviceResponse RetrieveGetBodData(BodMode mode)
        {
            this.ClearDataMembers();
            ICommand command = CommandFactory.GetBodRetrievalCommand(mode);
            this.lastCommand = command;
            this.communicationChannel.SendMessage(command.GetCommandString());
            WaitHandle[] waitHandles = { this.bodReceivedEvent };
            // This request allows the longest timeout here, 15 seconds.
            WaitHandle.WaitAny(waitHandles, 15000, true);
            this.lastCommand = null;

            return this.bodData;
        }

        /// <summary>
        /// Collects DoLog records with the same stop-when-quiet loop as RetrieveOfflineDataLog, but
        /// each quiet wait lasts 3 seconds.
        /// </summary>
        public IList<DeviceResponse> RetrieveGetDoLogData(BodMode mode)
        {
            this.ClearDataMembers();
            this.bodDataLog = new List<DeviceResponse>();
            ICommand command = CommandFactory.GetDoLogRetrievalCommand(mode);
            this.lastCommand = command;
            this.communicationChannel.SendMessage(command.GetCommandString());
            int recordCount = 0;
            do
            {
                recordCount = this.bodDataLog.Count;
                WaitHandle[] waitHandles = { this.dologReceivedEvent };
                WaitHandle.WaitAny(waitHandles, 3000, true);
            }
            while (recordCount != this.bodDataLog.Count);
            this.lastCommand = null;
            return this.bodDataLog;
        }
    }
}
