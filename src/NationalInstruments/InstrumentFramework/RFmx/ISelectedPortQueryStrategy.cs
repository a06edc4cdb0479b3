/*
 * Returns the selected port string for a driver session.
 */
namespace NationalInstruments.InstrumentFramework.RFmx
{
    public interface ISelectedPortQueryStrategy
    {
        string GetSelectedPort(IDriverOperations driverOperations);
    }
}
