/*
 * Checks the static capabilities factory. Model 31121 must report its name, simulation support and
 * amplitude settings, and a second lookup must return the same object. An unknown model must throw
 * KeyNotFoundException.
 */
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Capabilities;
using Xunit;

namespace Tests
{
    public class StaticCapabilitiesTests
    {
        [Fact]
        public void DemoDeviceCapabilitiesComeFromTheCapabilityJson()
        {
            var capabilities = new StaticCapabilitiesFactory().GetCapabilities(31121, null);
            Assert.Equal("Demo-RFSA", capabilities.Name);
            Assert.True(capabilities.IviSimulationSupported);
            Assert.Equal("dBm", capabilities.AmplitudeCapabilities.ReferenceLevelUnits);
            Assert.True(capabilities.AmplitudeCapabilities.DeembeddingSupported);
            Assert.False(capabilities.AmplitudeCapabilities.MechAttenuationSupported);
            // Assert.Same across two factory instances shows that the capabilities object is
            // shared beyond a single factory.
            Assert.Same(capabilities, new StaticCapabilitiesFactory().GetCapabilities(31121, null));
        }

        [Fact]
        public void UnknownModelIsRefused()
        {
            Assert.Throws<KeyNotFoundException>(() => new StaticCapabilitiesFactory().GetCapabilities(12345, null));
        }
    }
}
