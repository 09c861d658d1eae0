/*
 * Event argument carrying one received text to handlers. The text is set once in the constructor
 * and exposed read-only, and a null is passed through as is.
 */
using System;


namespace Common.Services
{
    public class DataReceivedEventArgs : EventArgs
    {
        #region Member Variables

        private string receivedData;

        #endregion


        #region Constructor & Destructor

        public DataReceivedEventArgs(string data)
        {
            receivedData = data;
        }

        #endregion


        #region Properties

        public string ReceivedData
        {
            get { return receivedData; }
        }

        #endregion
    }
}
