// Stand-in for the host framework's driver-operations contract: the marker and software-trigger operations the host calls.
namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    public partial interface IDriverOperations
    {
        void PeakSearch(string selectorString);

        void NextPeak(string selectorString, MarkerPeakSearch markerPeakSearch);

        void FetchXY(string selectorString, out double xLocation, out double yLocation);

        void ConfigureMarkerXLocation(string selectorString, double xLocation);

        void ConfigureMarkerYLocation(string selectorString, double yLocation);

        void SendSoftwareEdgeStartTrigger();

        void SendSoftwareEdgeAdvanceTrigger();
    }
}
