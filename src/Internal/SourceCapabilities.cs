using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    /// <summary>
    /// Capabilities of a single named device. Channels, functions and UI information are fixed
    /// placeholders.
    /// </summary>
    internal sealed class SourceCapabilities : ISourceCapabilities
    {
        public SourceCapabilities(string deviceName)
        {
            DeviceName = deviceName;
        }

        public string DeviceName { get; private set; }

        /// <summary>
        /// Built with an empty channel name, so the source stands for the whole device.
        /// </summary>
        public string Source => DeviceName.GetSourceNameForDeviceNameAndChannelName(string.Empty);

        /// UseWithAnotherPlugin not supported
        public bool IsSourceInUse { get; }

        /// Primary role in a multi-channel device is not supported.
        /// slotNumber is defined only for multi-channel device. Slot number indicates the secondary role only if the device is in a multi-channel and multi-slot device
        public uint SlotNumber { get; } = System.UInt32.MaxValue;

        /// Not applicable for capability
        public IEnumerable<string> SupportedFunctions { get; } = new List<string>();

        /// Does not apply to these instruments
        public IEnumerable<IKeyedEnumValueInformation> SupportedUIInformation { get; } = Enumerable.Empty<IKeyedEnumValueInformation>();

        public void UpdateSource(string source)
        {
            // UpdateSource accepts a channel-qualified source and keeps only its device part.
            DeviceName = source.GetDeviceNameFromChannelSource();
        }
    }
}
