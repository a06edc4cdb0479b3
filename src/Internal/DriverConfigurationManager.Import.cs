using NationalInstruments.RFmx.InstrMX;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    internal sealed partial class DriverConfigurationManager
    {
        /// <summary>
        /// Loads a configuration made by ExportConfiguration into the session and keeps it, so a
        /// new session gets it too. A null session loads nothing.
        /// </summary>
        public void ImportConfiguration(RFmxInstrMX instrSession, string configuration)
        {
            if (instrSession != null && !string.IsNullOrEmpty(configuration))
            {
                instrSession.LoadConfigurationsFromJson(configuration);
                _configuration = configuration;
            }
        }
    }
}
