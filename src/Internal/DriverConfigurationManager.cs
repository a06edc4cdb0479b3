/*
 * Caches an RFmx session's signal configurations as a JSON string so they can be applied to a
 * later session. ExportConfiguration fills the cache from the named signals,
 * ImportConfigurationForNewSession passes it to ImportConfiguration, and ResetConfiguration
 * empties it. Something must be exported before an import can have any effect.
 */
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.RF.Design.PropertyEditors;
using NationalInstruments.InstrumentFramework.RFmx.Configuration;
using NationalInstruments.InstrumentFramework.RFSigAn.Configuration;
using NationalInstruments.InstrumentFramework.RFSigAn.Resources;
using NationalInstruments.RFmx.InstrMX;
using System;
using System.ComponentModel.Composition;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    [Export(typeof(IDriverConfigurationManager))]
    [ExportMetadata(DriverMetadataKeys.DriverName, RFmx.Internal.Constants.DriverName)]
    internal sealed partial class DriverConfigurationManager : IDriverConfigurationManager
    {
        /// <summary>
        /// Shared by all three methods; empty means there is nothing to import.
        /// </summary>
        private string _configuration = string.Empty;

        public string ExportConfiguration(RFmxInstrMX instrSession, string[] signalNames)
        {
            if (instrSession != null)
            {
                try
                {
                    instrSession.SaveConfigurationsToJson(signalNames, out _configuration);
                }
                catch (Exception ex) when (ExceptionHelper.ShouldExceptionBeCaught(ex))
                {
                    // do nothing
                }
            }
            // With a null session or a swallowed exception, this returns whatever the field
            // already holds, such as an earlier export or empty.
            return _configuration;
        }

        public void ImportConfigurationForNewSession(RFmxInstrMX instrSession)
        {
            // Import is skipped after a reset or when no export has filled the cache.
            if (!string.IsNullOrEmpty(_configuration))
            {
                ImportConfiguration(instrSession, _configuration);
            }
        }

        public void ResetConfiguration()
        {
            _configuration = string.Empty;
        }
    }
}
