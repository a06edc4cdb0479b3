using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Instance of UnitsChecker which generates metric units
    /// based on LinkDirection attribute.
    /// </summary>
    public sealed class LinkDirectionBasedMetricUnitsChecker : IUnitsChecker
    {
        private readonly string _linkDirectionAttributeTag;
        private readonly Units _uplinkUnit;
        private readonly Units _downlinkUnit;
        /// <summary>
        /// Cached after the first lookup. Later calls reuse it even if a different attributes
        /// collection is passed.
        /// </summary>
        private IEnumAttribute<long> _linkDirectionAttribute;

        /// <summary>
        /// Initializes LinkDirectionBasedMetricUnitsChecker object.
        /// </summary>
        /// <param name="linkDirectionAttributeTag">Tag string for LinkDirection attribute.</param>
        /// <param name="uplinkUnit">Metric Unit corresponding to LinkDirection = Uplink.</param>
        /// <param name="downlinkUnit">Metric Unit corresponding to LinkDirection = Downlink.</param>
        public LinkDirectionBasedMetricUnitsChecker(string linkDirectionAttributeTag, 
                                                        Units uplinkUnit,
                                                        Units downlinkUnit)
        {
            _linkDirectionAttributeTag = linkDirectionAttributeTag;
            _uplinkUnit = uplinkUnit;
            _downlinkUnit = downlinkUnit;
        }

        /// <summary>
        /// Gets the updated units for measurement attributes based on corresponding driver attribute's value.
        /// </summary>
        /// <param name="attributes">Collection of measurement driver attributes configured by the application.</param>
        /// <param name="deviceCapabilities">Capabilities of device.</param>
        /// <param name="units">Units of the measurement driver attribute.</param>
        public void CheckUnits(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out IUnits units)
        {
            _linkDirectionAttribute = _linkDirectionAttribute ?? (IEnumAttribute<long>)AttributeUtility.GetAttributeFromTag(attributes, _linkDirectionAttributeTag);
            var linkDirection = _linkDirectionAttribute.CurrentValue;
            // A link direction value of 0 selects the downlink unit. Every other value selects the
            // uplink unit.
            units = UnitsUtility.CreateMetricUnitsWithSupportedEntryPrefixes(linkDirection == 0 ? _downlinkUnit : _uplinkUnit);
        }
    }
}
