/*
 * Reads and writes three debug-session settings of one device through a property bag keyed by the
 * device GUID, and turns them into booleans; the getters return false if reading throws. It also
 * defines a monitor strategy whose Close does nothing. Last comes a driver factory, exported for
 * the RFSigAn instrument, which builds its driver utility lazily and reports fixed demo-mode
 * device information. It creates driver operations and validated device capabilities from the
 * factory's Host and the caller's device manager.
 */
using NationalInstruments.Grpc;
using NationalInstruments.InstrumentFramework.Debug;
using NationalInstruments.InstrumentFramework.RFmx.Internal;
using NationalInstruments.SystemApi;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;

#nullable enable

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    internal sealed class SystemApiStaticDebugAttributeAccessor : IRemoteDebugAttributeAccessor
    {
        /// <summary>
        /// Read as a bool by IsDebugSessionSupported, and a missing property counts as false.
        /// </summary>
        private static readonly AttributeTag _isDebugSessionSupportedTag = new AttributeTag(268439552);
        private static readonly AttributeTag _debugSessionConfigurationTag = new AttributeTag(268443648);
        private static readonly AttributeTag _debugSessionServerIsOutOfProcessTag = new AttributeTag(268447744);

        /// <summary>
        /// The configuration is stored as a uint, so false maps to 0 and true to 1. The constants
        /// can be used above their declaration because const values are substituted at compile
        /// time, unlike static readonly fields, which initialize in textual order.
        /// </summary>
        private static readonly IDriverValueConverter<bool, uint> _debugSessionConfigurationStateConverter = DriverValueConverterFactory.Create(new Dictionary<bool, uint>
        {
            { false, DebugDisabled },
            { true, DebugEnabled },
        });

        private const uint DebugDisabled = 0;
        private const uint DebugEnabled = 1;

        private readonly PropertyBagManager _propertyBagManager;

        /// <summary>
        /// Each accessor builds its own PropertyBagManager bound to the given device GUID.
        /// </summary>
        internal SystemApiStaticDebugAttributeAccessor(Guid deviceGuid)
        {
            _propertyBagManager = new PropertyBagManager(deviceGuid);
        }

        public bool IsDebugSessionSupported()
        {
            try
            {
                return _propertyBagManager.GetPropertyOrDefault(_isDebugSessionSupportedTag, false);
            }
            catch
            {
                return false;
            }
        }

        public bool IsDebugSessionEnabled()
        {
            try
            {
                // A missing property reads as DebugDisabled (0), which the converter turns into
                // false.
                var underlyingValue = _propertyBagManager.GetPropertyOrDefault(_debugSessionConfigurationTag, DebugDisabled);
                return _debugSessionConfigurationStateConverter.ConvertValueFromDriver(underlyingValue);
            }
            catch
            {
                return false;
            }
        }

        public bool IsDebugSessionServerOutOfProcess()
        {
            try
            {
                return _propertyBagManager.GetPropertyOrDefault(_debugSessionServerIsOutOfProcessTag, false);
            }
            catch
            {
                return false;
            }
        }

        public async Task SetDebugSessionEnabledAsync(bool newValue)
        {
            try
            {
                // For example, true becomes 1 before it is written to the property bag.
                var underlyingValue = _debugSessionConfigurationStateConverter.ConvertValueToDriver(newValue);
                ThrowOnNonZeroCode(await _propertyBagManager.SetPropertyAsync(
                    _debugSessionConfigurationTag, underlyingValue));
            }
            catch
            {
            }
        }

        public async Task SetDebugSessionServerOutOfProcessAsync(bool newValue)
        {
            try
            {
                // Unlike the configuration setting, this property is written as a bool with no
                // conversion.
                ThrowOnNonZeroCode(await _propertyBagManager.SetPropertyAsync(
                    _debugSessionServerIsOutOfProcessTag, newValue));
            }
            catch
            {
            }
        }

        /// <summary>
        /// A nonzero code is raised as an exception, but the setters' bare catch blocks absorb it,
        /// so their callers see no failure.
        /// </summary>
        private static void ThrowOnNonZeroCode(int returnCode)
        {
            if (returnCode != 0)
            {
                throw new InvalidOperationException($"Received return code from System API: {returnCode}");
            }
        }
    }

    /// <summary>
    /// Adds no state or setup of its own, and closing it leaves the driver operations untouched.
    /// </summary>
    internal sealed class WaitingForSessionsStrategy : BaseMonitorStrategy
    {
        public WaitingForSessionsStrategy()
        {
        }

        public override void Close(IDriverOperationsInternal driverOperations)
        {
        }
    }

    [ExportDriverFactory("NationalInstruments.InstrumentFramework.RFSigAn", "RFmx", true)]
    internal sealed class DriverFactory : RFmx.Internal.BaseDriverFactory
    {
        protected override string InstrumentName { get; } = "NationalInstruments.InstrumentFramework.RFSigAn";
        private readonly Lazy<IDriverUtility> _driverUtilityLazy;

        public DriverFactory()
        {
            // Lazy defers construction until DriverUtility is first read, so Host is read then
            // rather than during this constructor. With the default Lazy mode, at most one
            // instance is created even under concurrent access.
            _driverUtilityLazy = new Lazy<IDriverUtility>(
                () => new DriverUtility(InstrumentName, Host));
        }

        public override IDriverUtility DriverUtility => _driverUtilityLazy.Value;

        public override bool SupportsRemoteDevices => true;

        /// <summary>
        /// Always reports a demo device; only the product ID can change with the stored preference.
        /// </summary>
        public override bool TryGetDemoModeDeviceInformation(out string deviceName, out ulong productId)
        {
            // The default demo product ID is used only when no demo-mode preference overrides it.
            productId = GetProductIdentifierPreferenceForDemoMode(typeof(DriverFactory), Constants.DefaultProductIdForDemoMode);
            deviceName = Constants.DeviceNameForDemoMode;
            return true;
        }

        public override IDriverOperations CreateDriverOperations(
            IDeviceManager deviceManager,
            IInstrumentNotificationCollection notificationCollection,
            bool shouldCreateHighPrioritySessions)
        {
            // The `as` cast passes null for sessionOperations if the utility does not implement
            // ISessionOperations.
            return new DriverOperations(
                modeFactories: this,
                deviceManager: deviceManager,
                notificationCollection: notificationCollection,
                sessionOperations: this.DriverUtility as ISessionOperations,
                host: Host);
        }

        protected override IDeviceCapabilities CreateDeviceCapabilities(
            IDeviceManager deviceManager,
            IDeviceCreationInformation deviceCreationInformation)
        {
            // Validation runs first; the System API accessor and the capabilities are then both
            // built from the same creation information.
            ValidateDeviceSupport(deviceCreationInformation);
            var systemAPIAccessor = CreateSystemAPIAccessor(deviceCreationInformation);
            return new DeviceCapabilities(deviceManager, systemAPIAccessor, deviceCreationInformation, this, new InstrFactory(), Host);
        }
    }
}
