/*
 * Builds the VNA instrument-level driver attributes and selects the ones the framework handles
 * specially. The de-embedding port attribute is created first and shared by two separate
 * VnaSelectedPortQueryStrategy instances, so the active table name and status are read for
 * whichever port it currently holds. The calibration plane attribute is likewise handed to both
 * the enabled and the attenuation type attributes. No attribute overrides a driver default here,
 * and six de-embedding attributes are looked up by tag for querying in the errored state.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.RFmx;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.Vna.Internal
{
    internal static class InstrAttributes
    {
        /// <summary>
        /// Enum names become tags through ToString, so each entry must match the tag of an
        /// attribute in the dictionary passed in.
        /// </summary>
        private static readonly InstrAttributeTag[] _attributeTagsThatNeedToBeQueriedInErroredState = new[]
                {
                    InstrAttributeTag.DeembeddingPortName,
                    InstrAttributeTag.DeembeddingActiveTableName,
                    InstrAttributeTag.DeembeddingCalibrationPlane,
                    InstrAttributeTag.DeembeddingEnabled,
                    InstrAttributeTag.DeembeddingStatus,
                    InstrAttributeTag.DeembeddingApplied
                };

        /// <summary>
        /// Dependencies are created before the attributes that take them, so the returned list of
        /// eleven attributes holds the very instances those attributes refer to.
        /// </summary>
        public static IEnumerable<IDriverAttribute> CreateInstrAttributes(AttributeCreationInfo attributeCreationInfo)
        {
            var deembeddingPortNameAttribute = AttributeFactory.CreateSFPOnlySelectedPortAttribute(InstrAttributeTag.DeembeddingPortName.ToString(), "Deembedding for", attributeCreationInfo.PinMapService);
            var deembeddingCalibrationPlaneAttribute = InstrAttributeFactory.CreateDeembeddingCalibrationPlaneAttribute();
            var deembeddingEnabledAttribute = InstrAttributeFactory.CreateDeembeddingEnabledAttribute(deembeddingCalibrationPlaneAttribute);
            var deembeddingActiveTableNameAttribute = InstrAttributeFactory.CreateDeembeddingActiveTableNameAttribute(new VnaSelectedPortQueryStrategy(deembeddingPortNameAttribute));
            var deembeddingStatusAttribute = InstrAttributeFactory.CreateDeembeddingStatusAttribute(new VnaSelectedPortQueryStrategy(deembeddingPortNameAttribute));
            var deembeddingAppliedAttribute = InstrAttributeFactory.CreateDeembeddingAppliedAttribute();
            var deembeddingAttenuationTypeAttribute = InstrAttributeFactory.CreateDeembeddingAttenuationTypeAttribute(deembeddingCalibrationPlaneAttribute);

            return new List<IDriverAttribute>
            {
                InstrAttributeFactory.CreateFrequencyReferenceSourceAttribute(),
                InstrAttributeFactory.CreateFrequencyReferenceFrequencyAttribute(),
                InstrAttributeFactory.CreateExportedTerminalAttribute(),
                deembeddingPortNameAttribute,
                deembeddingCalibrationPlaneAttribute,
                deembeddingEnabledAttribute,
                deembeddingActiveTableNameAttribute,
                deembeddingStatusAttribute,
                deembeddingAppliedAttribute,
                deembeddingAttenuationTypeAttribute,
                InstrAttributeFactory.CreateDeembeddingLoadS2PFileActionAttribute(),
            };
        }

        public static IEnumerable<IDriverAttribute> GetAttributesThatOverrideDriverDefault(IDictionary<string, IDriverAttribute> attributesByTag)
        {
            return Enumerable.Empty<IDriverAttribute>();
        }

        /// <summary>
        /// Lookups run lazily when the result is enumerated, and a tag missing from attributesByTag
        /// then throws KeyNotFoundException.
        /// </summary>
        public static IEnumerable<IDriverAttribute> GetAttributesThatNeedTobeQueriedInErroredState(IDictionary<string, IDriverAttribute> attributesByTag)
        {
            return _attributeTagsThatNeedToBeQueriedInErroredState.Select(tag => attributesByTag[tag.ToString()]);
        }
    }
}
