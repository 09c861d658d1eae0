using Xunit;

namespace App200.Tests
{
    /// <summary>
    /// Every test class shares the stand-ins and GlobalData, one test at a time.
    /// </summary>
    [CollectionDefinition("Meter")]
    public class MeterCollection : ICollectionFixture<MeterFixture>
    {
    }
}
