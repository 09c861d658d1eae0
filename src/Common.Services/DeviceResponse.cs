/*
 * Abstract root of the device reply types here, holding the raw received text; the field is
 * protected so subclasses such as UnknownData can fill it in their constructors.
 */
namespace Common.Services
{
    /// <summary>
    /// DeviceResponse
    /// </summary>
    public abstract class DeviceResponse
    {
        #region Member Variables

        protected string receivedData;

        #endregion


        #region Properties

        public string ReceivedData
        {
            get { return receivedData; }
            set { receivedData = value; }
        }
           
        #endregion
    }
}
