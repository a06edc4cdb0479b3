/*
 * Adds to an RFmx attribute X- and Y-axis units, a samples-available flag and initial marker X and
 * Y locations.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// The RFmx attribute contract.
    /// </summary>
    public interface IRFmxTraceAttribute : IRFmxAttribute
    {
        IUnits XAxisUnits { get; }

        IUnits YAxisUnits { get; }

        bool SamplesAvailable { get; }

        double GetInitialMarkerXLocation();

        double GetInitialMarkerYLocation();
    }
}
