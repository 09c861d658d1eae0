using Common.Services;

namespace App200.Commands
{
    /// <summary>
    /// A command that sets the meter's instrument mode.
    /// </summary>
    public interface ISetModeResultRetrieveCommand : ICommand
    {
    }
}
