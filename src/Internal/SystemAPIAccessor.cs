/*
 * Resolves a device alias against the local System API hardware registry and caches the result in
 * properties, all during construction. SetDeviceAttributes waits for the registry refresh, builds
 * a map of linked model names and gathers candidate devices from three driver groups. It then
 * drops devices listed as an associated alias of another and requires exactly one remaining match
 * for the alias. That match supplies the GUID, serial number, model name, model number and bus
 * type. When the model number reads zero, a downconverter attached through the device's link name
 * supplies the model and serial numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using NationalInstruments;
using NationalInstruments.SystemApi;
using NationalInstruments.SystemApi.Hardware;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    internal sealed class SystemAPIAccessor : ISystemAPIAccessor
    {
        /// <summary>
        /// Maps a link name to the model names of every ni-mmwave or ni-vst item that connects to
        /// it. It is filled before any device collection because GetLinkedModelNames reads it.
        /// </summary>
        private Dictionary<string, List<string>> _linkedModelNamesByDeviceLinkageGuid;

        /// <summary>
        /// Every property is set here; an alias with no match or several matches throws
        /// ArgumentException out of the constructor.
        /// </summary>
        public SystemAPIAccessor(string deviceName)
        {
            SetDeviceAttributes(deviceName);
        }

        public System.Guid DeviceGuid { get; private set; }
        public string SerialNumber { get; private set; }
        public string DeviceForPinMapMatching { get; private set; }
        public string ProductName { get; private set; }
        public ulong ProductIdentifier { get; private set; }
        public BusType BusType { get; private set; }
        public string ChassisOrParentName { get; private set; }
        public ulong ChassisNumber { get; private set; }
        public ulong ChassisOrParentSlot { get; private set; }
        public DeviceInfo DeviceInfo { get; private set; }

        private static bool CheckIfStringIsGuid(string userString)
        {
            Guid guid;
            return Guid.TryParse(userString, out guid);
        }

        private static readonly IEnumerable<string> _unsupportedCompositeDeviceConfigurations = new List<string>
        {
            "Incorrect",
            "Not Configured",
            "Ext. Digitizer",
            "Ext. LO",
            "Not Specified",
            "Not Present",
            "Unsupported Model"
        };
        /// <summary>
        /// Rejects a name containing any marker above as a substring, for example one that includes
        /// "Not Present" anywhere; a name holding none of the markers passes.
        /// </summary>
        private static bool CheckIsValidDeviceName(string deviceName)
        {
            return !(_unsupportedCompositeDeviceConfigurations.Where(invalidString => deviceName.Contains(invalidString)).Any());
        }

        /// <summary>
        /// Collects ni-mmwave items whose value under the ProvidedModelName tag exists and passes
        /// CheckIsValidDeviceName. That value also yields one associated alias, which
        /// FilterAssociatedChildDevices later uses to hide the device carrying that alias.
        /// </summary>
        [Obsolete]
        private List<DeviceInfo> CollectDeviceInfoFormmWaveDevices(HardwareManager manager)
        {
            List<DeviceInfo> milliMeterWaveDeviceInfos = new List<DeviceInfo>();
            manager.ForEachItem(delegate (Guid guid, PropertyBag bag)
            {
                if (bag.GetProperty(AttributeTag.DriverProgName0) == "ni-mmwave")
                {
                    int ProvidedModelName = 0x12019000;
                    if (bag.ContainsProperty((AttributeTag) ProvidedModelName))
                    {
                        var modelName = bag.GetProperty((AttributeTag) ProvidedModelName).ToString();
                        if (CheckIsValidDeviceName(modelName))
                        {
                            SysProperty userAlias = bag.GetProperty(AttributeTag.DriverUserAlias0);
                            Guid deviceGuid = guid;
                            string associatedAlias = GetDeviceAliasOfAssociatedModelAndAlias(modelName);
                            var associatedAliasList = new List<string>() { associatedAlias };

                            List<string> linkedModelNames = GetLinkedModelNames(bag);
                            milliMeterWaveDeviceInfos.Add(new DeviceInfo((string) userAlias, deviceGuid, associatedAliasList, linkedModelNames));
                        }
                    }
                }
            });

            return milliMeterWaveDeviceInfos;
        }

        /// <summary>
        /// Collects ni-rfsa items that provide a link name parsing as a GUID and whose model name
        /// passes CheckIsValidDeviceName; each is recorded by alias and GUID only.
        /// </summary>
        [Obsolete]
        private static List<DeviceInfo> CollectDeviceInfoForRFSADevices(HardwareManager manager)
        {
            List<DeviceInfo> rfsaDeviceInfos = new List<DeviceInfo>();
            manager.ForEachItem(delegate (Guid guid, PropertyBag bag)
            {
                if (bag.GetProperty(AttributeTag.DriverProgName0) == "ni-rfsa" &&
                    bag.ContainsProperty(AttributeTag.ProvidesLinkName) &&
                    CheckIfStringIsGuid((string) bag.GetProperty(AttributeTag.ProvidesLinkName)) &&
                    CheckIsValidDeviceName((string)bag.GetProperty(AttributeTag.ModelName)))
                {
                    SysProperty userAlias = bag.GetProperty(AttributeTag.DriverUserAlias0);
                    Guid deviceGuid = guid;
                    rfsaDeviceInfos.Add(new DeviceInfo((string) userAlias, deviceGuid));
                }
            });

            return rfsaDeviceInfos;
        }

        /// <summary>
        /// Collects ni-vst and ni-rio items with no further filtering, taking linked model names
        /// from the linkage map plus the associated switch model when one is present.
        /// </summary>
        [Obsolete]
        private List<DeviceInfo> CollectDeviceInfoForRIODevices(HardwareManager manager)
        {
            List<DeviceInfo> rioDeviceInfos = new List<DeviceInfo>();
            manager.ForEachItem(delegate (Guid guid, PropertyBag bag)
            {
                SysProperty progName = bag.GetProperty(AttributeTag.DriverProgName0);
                if ((progName == "ni-vst") || (progName == "ni-rio"))
                {
                    SysProperty userAlias = bag.GetProperty(AttributeTag.DriverUserAlias0);
                    Guid deviceGuid = guid;
                    List<string> linkedModelNames = GetLinkedModelNames(bag);

                    string associatedSwitch;
                    if (TryGetAssociatedSwitch(bag, out associatedSwitch))
                    {
                        linkedModelNames.Add(associatedSwitch);
                    }

                    rioDeviceInfos.Add(new DeviceInfo((string) userAlias, deviceGuid, new List<string>(), linkedModelNames));
                }
            });

            return rioDeviceInfos;
        }

        /// <summary>
        /// Groups model names by the link name each ni-mmwave or ni-vst item connects to. Items
        /// without ConnectsToLinkName are skipped, and items sharing a link name share one list.
        /// </summary>
        [Obsolete]
        private static Dictionary<string, List<string>> CollectLinkedModelNamesByDeviceLinkageGuid(HardwareManager manager)
        {
            Dictionary<string, List<string>> linkedModelNamesByDeviceLinkageGuid = new Dictionary<string, List<string>>();
            manager.ForEachItem(delegate (Guid guid, PropertyBag bag)
            {
                SysProperty progName = bag.GetProperty(AttributeTag.DriverProgName0);
                if ((progName == "ni-mmwave") || (progName == "ni-vst"))
                {
                    if (bag.ContainsProperty(AttributeTag.ConnectsToLinkName))
                    {
                        SysProperty linkName = bag.GetProperty(AttributeTag.ConnectsToLinkName);
                        if (!linkedModelNamesByDeviceLinkageGuid.ContainsKey((String) linkName))
                        {
                            linkedModelNamesByDeviceLinkageGuid.Add((String) linkName, new List<string>());
                        }

                        linkedModelNamesByDeviceLinkageGuid[(String) linkName].Add((string) bag.GetProperty(AttributeTag.ModelName));
                    }
                }
            });

            return linkedModelNamesByDeviceLinkageGuid;
        }

        private List<string> GetLinkedModelNames(PropertyBag bag)
        {
            List<string> linkedModelNames = new List<string>();

            // A device's DriverItemName0 is looked up among the ConnectsToLinkName keys; a device
            // with no entry gets a new empty list.
            string deviceLinkageGuid = bag.GetPropertyOrDefault(AttributeTag.DriverItemName0, string.Empty).ToString();
            if (_linkedModelNamesByDeviceLinkageGuid.ContainsKey(deviceLinkageGuid))
            {
                _linkedModelNamesByDeviceLinkageGuid.TryGetValue(deviceLinkageGuid, out linkedModelNames);
            }

            return linkedModelNames;
        }

        /// <summary>
        /// Returns the alias of the first device whose associated model names contain deviceName as
        /// a substring, or deviceName itself when none do.
        /// </summary>
        private string GetDeviceForPinMapMatchingFromDeviceInfos(string deviceName, List<DeviceInfo> rfSigAnDeviceInfos)
        {
            foreach (DeviceInfo info in rfSigAnDeviceInfos)
            {
                if (info.AssociatedModelNames.Where(associatedModel => associatedModel.Contains(deviceName)).Any())
                {
                    return info.DeviceAlias;
                }
            }

            return deviceName;
        }

        private bool TryGetAssociatedSwitch(PropertyBag bag, out String associatedSwitch)
        {
            // Reads the property under this integer tag with an empty default; any non-empty value
            // counts as an associated switch.
            int SwitchModelName = 0x12029000;
            associatedSwitch = (String) bag.GetPropertyOrDefault((AttributeTag) SwitchModelName, String.Empty);
            return !String.IsNullOrEmpty(associatedSwitch);
        }

        /// <summary>
        /// Example: Model X : "VST1" loses its white space to become ModelX:"VST1", the text after
        /// the first colon is "VST1", and removing quotes leaves VST1. With no colon, IndexOf gives
        /// -1, so the whole string is kept minus its quotes.
        /// </summary>
        private static string GetDeviceAliasOfAssociatedModelAndAlias(string associatedModelAndAlias)
        {
            string withoutWhiteSpace = StringUtilities.RemoveAllWhiteSpace(associatedModelAndAlias);
            return withoutWhiteSpace.Substring(withoutWhiteSpace.IndexOf(':') + 1).Replace("\"", string.Empty);
        }

        /// <summary>
        /// Throws ArgumentException when no device or more than one device has the alias, so true
        /// is the only value it returns.
        /// </summary>
        private static bool ValidateDeviceGuids(List<Guid> deviceGuids)
        {
            if (deviceGuids.Count == 0)
            {
                throw new ArgumentException(@"Invalid User Alias", @"userAlias");
            }
            else if (deviceGuids.Count > 1)
            {
                throw new ArgumentException(@"Ambiguous User Alias", @"userAlias");
            }

            return true;
        }

        /// <summary>
        /// Example: if an mmWave entry lists VST1 as an associated alias, the entry whose own alias
        /// is VST1 is removed and the mmWave entry stays.
        /// </summary>
        private static List<DeviceInfo> FilterAssociatedChildDevices(List<DeviceInfo> deviceInfos)
        {
            IEnumerable<string> associatedAliasList = deviceInfos.SelectMany(deviceInfo => deviceInfo.AssociatedAliasList).Distinct();
            return deviceInfos.Where(deviceInfo => !(associatedAliasList.Where(associatedAlias => associatedAlias.Equals(deviceInfo.DeviceAlias)).Any())).ToList();
        }

        /// <summary>
        /// Matches items whose user alias equals deviceName and which connect to the link name the
        /// composite device provides. Each match overwrites the result, so the last one wins, and 0
        /// remains when none match.
        /// </summary>
        [Obsolete]
        private static ulong GetDownconverterModelNumber(HardwareManager manager, PropertyBag compositeDevicePropertyBag, string deviceName)
        {
            ulong productNumber = 0;

            string providesLinkName = (string) compositeDevicePropertyBag.GetPropertyOrDefault(AttributeTag.ProvidesLinkName, String.Empty);

            manager.ForEachItem(
                bag => bag.GetProperty(AttributeTag.DriverUserAlias0).Equals(deviceName) &&
                    bag.GetProperty(AttributeTag.ConnectsToLinkName).Equals(providesLinkName),
                delegate (Guid guid, PropertyBag bag)
                {
                    productNumber = (uint) bag.GetPropertyOrDefault(AttributeTag.ModelNumber, 0);
                });

            return productNumber;
        }

        /// <summary>
        /// Uses the same match as GetDownconverterModelNumber and returns the last match's serial
        /// number, or an empty string when none match.
        /// </summary>
        [Obsolete]
        private static string GetDownconverterSerialNumber(HardwareManager manager, PropertyBag compositeDevicePropertyBag, string deviceName)
        {
            string serialNumber = string.Empty;

            string providesLinkName = (string) compositeDevicePropertyBag.GetPropertyOrDefault(AttributeTag.ProvidesLinkName, String.Empty);

            manager.ForEachItem(
                bag => bag.GetProperty(AttributeTag.DriverUserAlias0).Equals(deviceName) &&
                    bag.GetProperty(AttributeTag.ConnectsToLinkName).Equals(providesLinkName),
                delegate (Guid guid, PropertyBag bag)
                {
                    serialNumber = (string) bag.GetPropertyOrDefault(AttributeTag.SerialNumber, String.Empty);
                });

            return serialNumber;
        }

        [Obsolete]
        private void SetDeviceAttributes(string deviceName)
        {
            HardwareManager manager = HardwareManager.LocalInstance;

            // Waits for the registry refresh to complete before reading any device properties.
            bool completed = manager.RefreshAllTask.Wait(Timeout.Infinite);

            // If the wait reports no completion, every property keeps its default value and no
            // exception is raised.
            if (!completed)
            {
                return;
            }

            // Must run before the RIO and mmWave collectors, which read this map through
            // GetLinkedModelNames.
            _linkedModelNamesByDeviceLinkageGuid = CollectLinkedModelNamesByDeviceLinkageGuid(manager);
            List<Guid> rfSigAnDeviceGuids = new List<Guid>();
            List<DeviceInfo> rfSigAnDeviceInfos = new List<DeviceInfo>();

            rfSigAnDeviceInfos.AddRange(CollectDeviceInfoForRFSADevices(manager));
            rfSigAnDeviceInfos.AddRange(CollectDeviceInfoForRIODevices(manager));
            rfSigAnDeviceInfos.AddRange(CollectDeviceInfoFormmWaveDevices(manager));

            // Filtering comes before alias matching, so a device hidden behind another's
            // associated alias can neither match nor make the alias ambiguous.
            rfSigAnDeviceInfos = FilterAssociatedChildDevices(rfSigAnDeviceInfos);
            DeviceForPinMapMatching = GetDeviceForPinMapMatchingFromDeviceInfos(deviceName, rfSigAnDeviceInfos);

            foreach (DeviceInfo info in rfSigAnDeviceInfos)
            {
                if (info.DeviceAlias == deviceName)
                {
                    rfSigAnDeviceGuids.Add(info.DeviceGuid);
                }
            }

            if (ValidateDeviceGuids(rfSigAnDeviceGuids))
            {
                DeviceGuid = rfSigAnDeviceGuids[0];
                PropertyBag deviceSystemApi = manager.GetItem(DeviceGuid);
                SerialNumber = (string) deviceSystemApi.GetPropertyOrDefault(AttributeTag.SerialNumber, string.Empty);
                ProductName = (string) deviceSystemApi.GetPropertyOrDefault(AttributeTag.ModelName, string.Empty);
                // The GUID came from this same list, so First finds an entry.
                DeviceInfo = rfSigAnDeviceInfos.First(di=> di.DeviceGuid == DeviceGuid);
                // BusType below is derived from the product name after this override.
                ProductName = DeviceCapabilities.GetOverriddenProductName(ProductName,DeviceInfo);
                ProductIdentifier = (uint) deviceSystemApi.GetPropertyOrDefault(AttributeTag.ModelNumber, 0);
                // A zero model number sends both the model number and the serial number to the
                // downconverter lookup, replacing the serial number read above.
                if (ProductIdentifier == 0)
                {
                    ProductIdentifier = GetDownconverterModelNumber(manager, deviceSystemApi, deviceName);
                    SerialNumber = GetDownconverterSerialNumber(manager, deviceSystemApi, deviceName);
                }

                BusType = DeviceCapabilities.DetermineBusType(ProductName);
            }
        }
    }
}
