using Common.Services;

namespace App200.Commands
{
    /// <summary>
    /// A command that reads a BOD result from the meter.
    /// </summary>
    public interface IGetBodRetrievalCommand : ICommand
    {
    }
}
