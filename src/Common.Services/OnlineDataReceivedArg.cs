/*
 * Event argument carrying one MeasurementData reading to handlers. Only the reference is stored,
 * so handlers receive the same subclass instance and its mode; it is set once in the constructor
 * and read-only after.
 */
using System;

namespace Common.Services
{
  public class OnlineDataReceivedArg : EventArgs
    {
        #region Member Variable

        private MeasurementData measurementData;

        #endregion


        #region Constructor & Destructor

        public OnlineDataReceivedArg(MeasurementData data)
        {
            measurementData = data;
        }

        #endregion


        #region Properties

        public MeasurementData MeasurementData
        {
            get { return measurementData; }
        }

        #endregion
    }
}
