/*
 * Routes each IRFmxInstrMX call directly to the matching static RFmxInstrMX method, so callers
 * work through an instance that can be replaced. Only the remote-device session-information query
 * adds handling of its own.
 */
using System;
using Grpc.Core;
using NationalInstruments.Core;
using NationalInstruments.RFmx.InstrMX;

namespace NationalInstruments.InstrumentFramework.RFmx
{
    internal sealed class RFmxInstrMXWrapper : IRFmxInstrMX
    {
        public int GetOpenSessionsInformation(string resourceName, out string infoJson)
        {
            return NationalInstruments.RFmx.InstrMX.RFmxInstrMX.GetOpenSessionsInformation(resourceName, out infoJson);
        }

        /// <summary>
        /// On this gRPC channel overload, an RpcException is logged and turned into a status of 0
        /// with an empty JSON string. Callers then see no open sessions instead of a failure, while
        /// any other exception still propagates.
        /// </summary>
        public int GetOpenSessionsInformation(string grpcChannelId, string resourceName, out string infoJson)
        {
            try
            {
                return NationalInstruments.RFmx.InstrMX.RFmxInstrMX.GetOpenSessionsInformation(grpcChannelId, resourceName, out infoJson);
            }
            catch (RpcException e)
            {
                Log.LogError(0, e, "Exception occured when querying open sessions information for remote device.");
                infoJson = string.Empty;
                return 0;
            }
        }

        public NationalInstruments.RFmx.InstrMX.RFmxInstrMX GetSession(string resourceName, string optionString)
        {
            return NationalInstruments.RFmx.InstrMX.RFmxInstrMX.GetSession(resourceName, optionString);
        }

        public NationalInstruments.RFmx.InstrMX.RFmxInstrMX GetSession(string grpcChannelId, string resourceName, string optionString)
        {
            return NationalInstruments.RFmx.InstrMX.RFmxInstrMX.GetSession(grpcChannelId, resourceName, optionString);
        }

        public void RegisterGrpcChannel(string grpcChannelId, ChannelBase grpcChannel)
        {
            NationalInstruments.RFmx.InstrMX.RFmxInstrMX.RegisterGrpcChannel(grpcChannelId, grpcChannel);
        }

        public void UnregisterGrpcChannel(string grpcChannelId)
        {
            NationalInstruments.RFmx.InstrMX.RFmxInstrMX.UnregisterGrpcChannel(grpcChannelId);
        }
    }
}
