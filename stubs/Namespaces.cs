// Stand-in for host namespaces that the plug-in imports but takes nothing from: each holds only
// an internal marker so that the namespace exists.

namespace NationalInstruments.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.InstrumentFramework.RFSigAn.Authoring
{
    internal static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.InstrumentFramework.Authoring
{
    internal static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.InstrumentFramework.RFSigAn.ViewModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.InstrumentFramework.RFSigAn.Internal
{
    internal static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.TypeConversion
{
    internal static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.InstrumentFramework.Plugin
{
    internal static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.InstrumentFramework.RF.Plugin
{
    internal static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Semiconductor.Specifications.Complex
{
    internal static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.InstrumentCapabilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.InstrumentFramework.RF.Debug
{
    internal static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.InstrumentFramework.RF.Design.PropertyEditors
{
    internal static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.InstrumentFramework.Discovery
{
    internal static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.InstrumentFramework.RFSigAn.Configuration
{
    internal static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Grpc
{
    internal static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.ExtensibleSignalAnalyzerSwitch
{
    internal static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.InstrumentFramework.RF.RFSigAn
{
    public static class FormattedIo488QueryErrorWrapper
    {
    }
}

namespace NationalInstruments.InstrumentFramework.RFSigAn.Debug
{
    internal static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Core.Internal
{
    internal static class NamespaceMarker
    {
    }
}
