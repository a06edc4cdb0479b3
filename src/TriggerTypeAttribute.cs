/*
 * An enum attribute for the trigger type, offering None, Digital Edge, IQ Power Edge and Software,
 * that also fills in a default source when the type changes. After the base CheckForConfigure
 * runs, and only if this attribute is among the changed ones, the matching source attribute for a
 * digital-edge or IQ-power-edge trigger is set to a fixed value. This happens only when the driver
 * reports that source as not user-authored. The two source attribute IDs come from the
 * constructor.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.RFmx.InstrMX;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Describes the trigger type of an RFmx signal
    /// </summary>
    public sealed class TriggerTypeAttribute : EnumAttribute<long>
    {
        /// <summary>
        /// Driver IDs of the source attributes that get a default value when the trigger type
        /// changes to the matching edge type.
        /// </summary>
        private readonly int _digitalEdgeSourceAttributeID;
        private readonly int _iQPowerEdgeSourceAttributeID;

        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerTypeAttribute"/> class.
        /// </summary>
        /// <param name="identifier">Repesenting the identifier</param>
        /// <param name="selectorStringBuilder">Repesenting the instance of ISelectorStringBuilder</param>
        /// <param name="tag">Repesenting the tag</param>
        /// <param name="grouping">Repesenting the grouping</param>
        /// <param name="value">Repesenting the value</param>
        /// <param name="digitalEdgeSourceAttributeID">Repesenting the ID of DigitalEdge attribute</param>
        /// <param name="iQPowerEdgeSourceAttributeID">Repesenting the ID of IQPowerEdge attribute</param>
        public TriggerTypeAttribute(int identifier, ISelectorStringBuilder selectorStringBuilder, string tag, string grouping, int value, int digitalEdgeSourceAttributeID, int iQPowerEdgeSourceAttributeID)
            : base(AttributeAccess.ReadWrite, UpdateBehavior.Configure, identifier, selectorStringBuilder, true, false,
                   "Trigger Type", tag, grouping, new DefaultStateChecker(),
                   EnumAttribute<long>.ConvertEnumStringPairsToInformationPairs(
                 new Dictionary<long, string>
                       {
                            { (long)RFmxInstrMXTriggerType.None, "None" },
                            { (long)RFmxInstrMXTriggerType.DigitalEdge, "Digital Edge" },
                            { (long)RFmxInstrMXTriggerType.IQPowerEdge, "IQ Power Edge" },
                            { (long)RFmxInstrMXTriggerType.Software, "Software" },
                       }),
                   (long)value, true, false)
        {
            // The value parameter is an int and is widened to long for the base.
            _iQPowerEdgeSourceAttributeID = iQPowerEdgeSourceAttributeID;
            _digitalEdgeSourceAttributeID = digitalEdgeSourceAttributeID;
            // Resets the dirty state after the fields are set, so a new instance starts clean.
            MarkClean();
        }

        /// <inheritdoc/>
        public override void CheckForConfigure(
            IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> attributes,
            IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> changedAttributes,
            IDeviceCapabilities deviceCapabilities,
            NationalInstruments.InstrumentFramework.IDriverOperations hostDriverOperations)
        {
            var driverOperations = (IDriverOperations)hostDriverOperations;
            // The base configure check runs first, so the trigger type itself is written before
            // any source default is applied.
            base.CheckForConfigure(attributes, changedAttributes, deviceCapabilities, driverOperations);

            var triggerType = (RFmxInstrMXTriggerType)CurrentValue;
            // A change is detected by matching tags, not object references, so a different
            // instance with the same tag also counts.
            var isChanged = changedAttributes.FirstOrDefault(attribute => attribute.Tag.Equals(Tag)) != null;
            if (isChanged)
            {
                // The query-action selector string is used both to read the authorship and to
                // write the default.
                var selectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.QueryActions);
                // None and Software have no case here, so switching to them leaves every source
                // attribute untouched.
                switch (triggerType)
                {
                    case RFmxInstrMXTriggerType.DigitalEdge:
                        // If the authorship cannot be read, the source is left as it is.
                        if (!driverOperations.TryGetAttributeAuthorship(selectorString, _digitalEdgeSourceAttributeID, out RFmxInstrMXAttributeAuthor authorship))
                        {
                            break;
                        }

                        if (authorship != RFmxInstrMXAttributeAuthor.User)
                        {
                            // Only a source the user did not set is overwritten, so a user's
                            // explicit choice survives a change of trigger type. The default
                            // written is "PXI_Trig0".
                            driverOperations.SetStringAttribute(selectorString, _digitalEdgeSourceAttributeID, "PXI_Trig0");
                        }

                        break;

                    case RFmxInstrMXTriggerType.IQPowerEdge:
                        // Same pattern as the digital-edge case, applied to the IQ power edge
                        // source ID.
                        if (!driverOperations.TryGetAttributeAuthorship(selectorString, _iQPowerEdgeSourceAttributeID, out RFmxInstrMXAttributeAuthor iqPowerEdgeSourceAttributeAuthorship))
                        {
                            break;
                        }

                        if (iqPowerEdgeSourceAttributeAuthorship != RFmxInstrMXAttributeAuthor.User)
                        {
                            // A source that is not user-authored gets "0" as its default.
                            driverOperations.SetStringAttribute(selectorString, _iQPowerEdgeSourceAttributeID, "0");
                        }

                        break;
                }
            }
        }
    }
}
