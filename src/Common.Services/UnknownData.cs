/*
 * Device reply type that adds only constructors to DeviceResponse; the message goes into
 * ReceivedData, and the parameterless constructor leaves it null.
 */
namespace Common.Services
{
    public class UnknownData : DeviceResponse
    {
        #region Constructor & Destructor

        public UnknownData()
        {

        }

        public UnknownData(string message)
        {
            receivedData = message;
        }

        #endregion
    }
}
