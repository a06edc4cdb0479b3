using NationalInstruments.InstrumentFramework.RFmx.Internal;
using NationalInstruments.RFmx.InstrMX;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    /// <summary>
    /// Specifies a driver configuration manager for checking inconsistency of an external configuration when it is importing
    /// in the processes like initializing, resetting, applying rfconfig file.
    /// In most of the cases we need to derive a new driver configuration manager for our components, where we will do the checking
    /// inconsistency between the current configuration setting and the external configuration on the RFmx driver session by calling
    /// the method of RFmx driver: DriverConfiguration_CheckForConfigurationInconsistency(). This class is just an empty one used for
    /// 'Rfmx.RFSigAn.Plugin' intentionally as we don't need to check the inconsistency between a configuration setting on RFmx driver
    /// and an external configuration, that'll not happen in current plugin because it always gets a new RFmx driver session and
    /// applies the configuration file explicitly by custom code.
    /// </summary>
    /// <seealso cref="NationalInstruments.InstrumentFramework.RFmx.Internal.IDriverConfigurationManager" />
    internal sealed class NullDriverConfigurationManager : IDriverConfigurationManager
    {
        /// <inheritdoc/>
        public string ExportConfiguration(RFmxInstrMX instrSession, string[] signalNames)
        {
            // No-op
            return string.Empty;
        }

        /// <inheritdoc/>
        public void ImportConfiguration(RFmxInstrMX instrSession, string configuration)
        {
            // No-op
        }

        /// <inheritdoc/>
        public void ImportConfigurationForNewSession(RFmxInstrMX instrSession)
        {
            // No-op
        }

        /// <inheritdoc/>
        public void ResetConfiguration()
        {
            // No-op
        }
    }
}
