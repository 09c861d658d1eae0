/*
 * Drives a serial port as a line-oriented command channel. Settings are kept as strings and
 * applied to the SerialPort only in Open, which SendMessage calls when the port is closed.
 * Incoming text reaches the port's DataReceived handler, which splits it on NewLine into
 * DataReceived events and raises ReadyForNextCommandEvent when the Prompt text appears.
 * SendMessage and the handler share the buffer field, which carries an unfinished line from one
 * chunk to the next. When data logging is enabled, sent text and received lines that have a
 * listener are appended to a daily log file.
 */
using System;
using System.IO;
using System.IO.Ports;
using Common.Services;

namespace Library.CommunicationChannels
{
    public class RS232CommunicationChannel : ICommunicationChannel
    {
        #region Member Variables

        private string baudRate = string.Empty;
        private string parity = string.Empty;
        private string stopBits = string.Empty;
        private string dataBits = string.Empty;
        private string portName = string.Empty;
        /// <summary>
        /// There is one SerialPort per instance, and Open reconfigures this same object, so the
        /// handler attached in the constructor stays attached.
        /// </summary>
        private SerialPort comPort = new SerialPort();
        /// <summary>
        /// Holds text received after the last line end that has not yet formed a full line.
        /// </summary>
        private string buffer = string.Empty;
        /// <summary>
        /// Text the device sends when it is waiting for a command; an empty value turns off prompt
        /// detection.
        /// </summary>
        private string prompt = string.Empty;
        /// <summary>
        /// The receive handler splits replies on this field, so changing NewLine affects only
        /// chunks parsed afterwards.
        /// </summary>
        private string newLine = "\r";

        #endregion

        #region Properties

        public string BaudRate
        {
            get { return baudRate; }
            set { baudRate = value; }
        }

        public string Parity
        {
            get { return parity; }
            set { parity = value; }
        }

        public string StopBits
        {
            get { return stopBits; }
            set { stopBits = value; }
        }

        public string DataBits
        {
            get { return dataBits; }
            set { dataBits = value; }
        }

        public string PortName
        {
            get { return portName; }
            set { portName = value; }
        }

        public string Prompt
        {
            get { return prompt; }
            set { prompt = value; }
        }

        public string NewLine
        {
            get { return newLine; }
            set { newLine = value; }
        }

        #endregion

        #region Public Events

        public event DataReceivedEventHandler DataReceived;

        public event EventHandler ReadyForNextCommandEvent;

        #endregion

        #region Constructor

        /// <summary>
        /// Stores the settings unparsed, so bad values only surface as exceptions when Open runs.
        /// </summary>
        public RS232CommunicationChannel(string baudRate, string parity, string stopBits, string dataBits, string portName)
        {
            this.baudRate = baudRate;
            this.parity = parity;
            this.stopBits = stopBits;
            this.dataBits = dataBits;
            this.portName = portName;
            comPort.NewLine = newLine;
            comPort.DataReceived += new SerialDataReceivedEventHandler(comPort_DataReceived);
        }

        /// <summary>
        /// In Open, parity "0" parses to Parity.None and stop bits "1" to StopBits.One; the baud
        /// rate and port name are read from GlobalData once, here.
        /// </summary>
        public RS232CommunicationChannel()
        {
            baudRate = GlobalData.BaudRateToUse;
            parity = "0";
            stopBits = "1";
            dataBits = "8";
            portName = GlobalData.CommPortToUse;
            comPort.NewLine = newLine;
            comPort.DataReceived += new SerialDataReceivedEventHandler(comPort_DataReceived);
        }

        #endregion

        #region ICommunicationChannel Methods

        /// <summary>
        /// Closing first lets new settings take effect on a port that is already open. int.Parse
        /// and Enum.Parse throw on unparsable text before Open is reached, so the port ends up
        /// closed; Enum.Parse accepts either member names or numeric text.
        /// </summary>
        public void Open()
        {
            if(comPort.IsOpen)
            {
                comPort.Close();
            }
            comPort.BaudRate = int.Parse(baudRate);
            comPort.DataBits = int.Parse(dataBits);
            comPort.StopBits = (System.IO.Ports.StopBits)Enum.Parse(typeof(System.IO.Ports.StopBits), stopBits);
            comPort.Parity = (System.IO.Ports.Parity)Enum.Parse(typeof(System.IO.Ports.Parity), parity);
            comPort.PortName = portName;

            comPort.Open();
        }

        public void CloseChannel()
        {
            try
            {
                comPort.Close();
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Logging happens only inside the subscriber check, so a line with no listener is neither
        /// logged nor delivered.
        /// </summary>
        private void OnDataReceived(DataReceivedEventArgs e)
        {
            if(DataReceived != null)
            {
                if(GlobalData.EnableDataLogging)
                {
                    WriteDeviceData(e.ReceivedData);
                }
                DataReceived(e);
            }
        }

        private void OnReadyForNextCommandEvent(object sender, EventArgs e)
        {
            if(ReadyForNextCommandEvent != null)
            {
                ReadyForNextCommandEvent(sender, e);
            }
        }

        private StreamWriter GetDeviceDataWriter()
        {
            // Uses one file per day, named by the current date; FileMode.Append creates the file
            // if it is missing and writes at its end.
            return new StreamWriter(File.Open(Path.Combine(GlobalData.ErrorLogFolder, "DeviceLog" + DateTime.Now.ToString("dd-MM-yyyy") + ".txt"), FileMode.Append));
        }

        /// <summary>
        /// Any failure to open or write the log is caught and ignored, so logging cannot interrupt
        /// sending or receiving.
        /// </summary>
        public void WriteDeviceData(string message)
        {
            try
            {
                using(StreamWriter sw = GetDeviceDataWriter())
                {
                    sw.WriteLine(string.Format("{0} : {1}", DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss"), message));
                }
            }
            catch(Exception)
            {}
        }

        /// <summary>
        /// The text is written exactly as given, with no line end appended, so callers must include
        /// any terminator the device needs.
        /// </summary>
        public void SendMessage(string msg)
        {
            if(!comPort.IsOpen)
            {
                this.Open();
            }
            if(GlobalData.EnableDataLogging)
            {
                this.WriteDeviceData(msg);
            }
            // Leftover partial text from the previous command is dropped before the write, so it
            // is not prepended to the reply to this one and no early reply text is lost.
            buffer = string.Empty;
            comPort.Write(msg);
        }

        /// <summary>
        /// Runs once for each chunk the port delivers. Example with NewLine "\r" and Prompt "&gt;":
        /// the chunk "AB" has no line end, so buffer becomes "AB". The next chunk "C\rDE\r&gt;"
        /// enters the loop and raises "ABC", leaving "DE\r&gt;". The prompt is ignored at first
        /// because a line end comes before it. Then "DE" is raised, leaving "&gt;", which now has
        /// no line end before it, so the ready event fires, the rest is cleared and buffer ends
        /// empty.
        /// </summary>
        private void comPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            string rawData = comPort.ReadExisting();
            // Without a line end, the chunk only extends the partial line; a prompt anywhere in
            // the buffer signals readiness and discards the whole buffer, including any text
            // before the prompt.
            if(!rawData.Contains(newLine))
            {
                buffer += rawData;
                if(!string.IsNullOrEmpty(prompt))
                {
                    if(buffer.Contains(prompt))
                    {
                        this.OnReadyForNextCommandEvent(sender, EventArgs.Empty);
                        buffer = string.Empty;
                    }
                }
            }
            else
            {
                do
                {
                    int index = rawData.IndexOf(newLine);
                    if(index >= 0)
                    {
                        // Only the first line raised for a chunk includes leftover text from
                        // earlier chunks, because buffer is emptied at the end of each pass.
                        buffer += rawData.Substring(0, index);
                        DataReceivedEventArgs args = new DataReceivedEventArgs(buffer);
                        OnDataReceived(args);
                        // Skips the whole terminator, so a multi-character NewLine is fully
                        // removed.
                        rawData = rawData.Substring(index + newLine.Length);
                    }
                    //Check if still have one more command
                    if(!string.IsNullOrEmpty(prompt))
                    {
                        // A prompt with no line end before it discards everything after it in
                        // the chunk, including any further complete lines, and ends the loop;
                        // complete lines ahead of the prompt are raised first.
                        if(rawData.Contains(prompt) && !rawData.Substring(0, rawData.IndexOf(prompt)).Contains(newLine))
                        {
                            this.OnReadyForNextCommandEvent(sender, EventArgs.Empty);
                            rawData = string.Empty;
                        }
                    }
                    //Can clear it already
                    buffer = string.Empty;
                }
                while(rawData.Contains(newLine));
                //Might still have data left that does not end with new line
                buffer = rawData;
            }
        }

        #endregion
    }
}
