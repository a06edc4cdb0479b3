/*
 * Internal contract to export a session's configuration for the named signals as a string, import
 * such a string, import for a new session, and reset.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    using NationalInstruments.RFmx.InstrMX;

    internal interface IDriverConfigurationManager
    {
        string ExportConfiguration(RFmxInstrMX instrSession, string[] signalNames);

        void ImportConfiguration(RFmxInstrMX instrSession, string configuration);

        void ImportConfigurationForNewSession(RFmxInstrMX instrSession);

        void ResetConfiguration();
    }
}
