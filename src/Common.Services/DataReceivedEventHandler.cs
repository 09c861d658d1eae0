/*
 * Declares the callback shape for received data, taking one DataReceivedEventArgs.
 */
namespace Common.Services
{
    public delegate void DataReceivedEventHandler(DataReceivedEventArgs e);
}
