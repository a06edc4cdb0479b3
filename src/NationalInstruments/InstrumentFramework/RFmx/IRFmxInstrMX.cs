/*
 * Gets RFmxInstrMX sessions by resource name and option string, and reports open-session
 * information as a JSON string with an int return. Each has an overload taking a gRPC channel id,
 * and RegisterGrpcChannel and UnregisterGrpcChannel keep channels under such ids.
 */
using Grpc.Core;

namespace NationalInstruments.InstrumentFramework.RFmx
{
    /// <summary>
    /// This interface is for operations supported by RFmxInstrMX session manager.
    /// </summary>
    internal interface IRFmxInstrMX
    {
        NationalInstruments.RFmx.InstrMX.RFmxInstrMX GetSession(string resourceName, string optionString);
        NationalInstruments.RFmx.InstrMX.RFmxInstrMX GetSession(string grpcChannelId, string resourceName, string optionString);
        int GetOpenSessionsInformation(string resourceName, out string infoJson);
        int GetOpenSessionsInformation(string grpcChannelId, string resourceName, out string infoJson);

        void RegisterGrpcChannel(string grpcChannelId, ChannelBase grpcChannel);
        void UnregisterGrpcChannel(string grpcChannelId);
    }
}
