using Common.Services;

namespace App200.Commands
{
    /// <summary>
    /// A command that reads the meter's stored DO log, one record a reply line.
    /// </summary>
    public interface IGetDoLogRetrievalCommand : ICommand
    {
    }
}
