/*
 * Exposes, as a shared part exported to composition under IEventSourceProvider, the IFRFmx event
 * source name, so that name is defined only once.
 */
namespace NationalInstruments.InstrumentFramework.RFmx
{
    using System.ComponentModel.Composition;
    using NationalInstruments.Core;

    [Export(typeof(IEventSourceProvider))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [PartMetadata("RootContainer", "")]
    internal sealed class IFRFmxEventSourceProvider : IEventSourceProvider
    {
        public string EventSourceName
        {
            get { return IFRFmxEventSource.EventSourceName; }
        }
    }
}
