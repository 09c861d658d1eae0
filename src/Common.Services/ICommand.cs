/*
 * Pairs building a command's text with parsing the device's reply into a DeviceResponse.
 */
namespace Common.Services
{
    public interface ICommand
    {
        string GetCommandString();

        DeviceResponse ParseResponse(string message);
    }
}
