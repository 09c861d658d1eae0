/*
 * Declares the callback shape for online data, taking one OnlineDataReceivedArg.
 */
namespace Common.Services
{
    public delegate void OnlineDataReceivedHandler(OnlineDataReceivedArg data);
}
