using Common.Services;

namespace App200.Commands
{
    /// <summary>
    /// A command that stops the meter's live readings.
    /// </summary>
    public interface IStopOnlineRetrievalCommand : ICommand
    {
    }
}
