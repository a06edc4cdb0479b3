/*
 * Three link directions, with Downlink at 0 as the default value.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public enum RFmxLinkDirection
    {
        Downlink = 0,

        Uplink = 1,

        Sidelink = 2,
    }
}
