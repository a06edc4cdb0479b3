/*
 * Builds a DeviceCapabilities for an offline device of a given model, on a fresh composition host
 * that has only a gRPC device server manager registered.
 */
using NationalInstruments.Composition;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal;

namespace Tests
{
    /// <summary>Test helper: the plug-in's capabilities of an offline device of the given model.</summary>
    internal static class TestCapabilities
    {
        public static DeviceCapabilities Create(ulong modelNumber)
        {
            var host = new CompositionHost();
            host.Register<IGrpcDeviceServerManager>(new GrpcDeviceServerManager());
            // The device name is "Dev" followed by the model number; for example, model 31432
            // gives "Dev31432".
            var information = new DeviceCreationInformation { DeviceName = "Dev" + modelNumber, ProductIdentifier = modelNumber };
            return new DeviceCapabilities(null, null, information, null, new InstrFactory(), host);
        }
    }
}
