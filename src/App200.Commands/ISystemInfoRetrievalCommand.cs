using Common.Services;

namespace App200.Commands
{
    /// <summary>
    /// A command that reads the meter's model, serial number and software revision.
    /// </summary>
    public interface ISystemInfoRetrievalCommand : ICommand
    {
    }
}
