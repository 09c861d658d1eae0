using Common.Services;

namespace App200.Commands
{
    /// <summary>
    /// A command that starts the meter's live readings; each reply line is one reading.
    /// </summary>
    public interface IOnlineRetrievalCommand : ICommand
    {
    }
}
