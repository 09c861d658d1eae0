using Common.Services;

namespace App200.Commands
{
    /// <summary>
    /// A command that reads the meter's calibration report.
    /// </summary>
    public interface ICalibrationRetrievalCommand : ICommand
    {
    }
}
