/*
 * Three WLAN bands, with WLAN2400MChannels at 0 as the default value.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public enum WLANBand
    {
        WLAN2400MChannels = 0,

        WLAN5000MChannels = 1,

        WLAN6000MChannels = 2,
    }
}
