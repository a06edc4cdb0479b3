/*
 * Immutable record of a device's alias, GUID, associated aliases and associated model names; model
 * names feed the static capability lookup and the product-name rewrite.
 */
using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    internal struct DeviceInfo
    {
        /// <summary>
        /// The two-argument form supplies empty lists, so both sequences are empty rather than
        /// null; a default struct value still has null sequences.
        /// </summary>
        public DeviceInfo(string deviceAlias, Guid deviceGuid)
            : this(deviceAlias, deviceGuid, new List<string>(), new List<string>())
        {
        }

        public DeviceInfo(string deviceAlias, Guid deviceGuid, List<string> associatedAliasList, List<string> associatedModelNames)
        {
            DeviceAlias = deviceAlias;
            DeviceGuid = deviceGuid;
            // The lists are stored by reference, so later changes to the caller's lists show
            // through these properties.
            AssociatedAliasList = associatedAliasList;
            AssociatedModelNames = associatedModelNames;
        }

        public string DeviceAlias { get; }

        public System.Guid DeviceGuid { get; }

        public IEnumerable<string> AssociatedAliasList { get; }

        public IEnumerable<string> AssociatedModelNames { get; }
    }
}
