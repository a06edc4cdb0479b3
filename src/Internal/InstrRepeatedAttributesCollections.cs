/*
 * Builds the instrument's repeated LO settings. There is one repeated collection whose count
 * attribute is fixed at 2 and whose index enum chooses between LO1 and LO2. The factory calls
 * CreateLOInstance once for each index, and that method builds a group of thirteen attributes
 * under a per-LO selector string: an LO source attribute plus six Auto/value pairs for frequency,
 * export enabled, in power, out power, PLL fractional mode and tuning speed. Each value
 * attribute's state checker looks up its paired Auto attribute by tag under the same selector
 * string, so the pair's tags and selector strings must stay in step.
 */
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.RFmx.InstrMX;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    internal static class InstrRepeatedAttributesCollections
    {
        /// <summary>
        /// Holds a reference to InstrAttributes.InstrSelectorString. A Dictionary is a reference
        /// type, so this is the same object, not a copy, and changes made through either name are
        /// seen by both.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, int> _instrSelectorString = InstrAttributes.InstrSelectorString;

        public static System.Collections.Generic.IEnumerable<NationalInstruments.InstrumentFramework.RFSigAn.IRepeatedAttributesCollection> CreateInstrRepeatedAttributesCollections()
        {
            var result = new System.Collections.Generic.List<NationalInstruments.InstrumentFramework.RFSigAn.IRepeatedAttributesCollection>();
            // The count attribute has range 2 to 2 and a default of 2, so the number of LOs cannot
            // change. The index enum maps 0 to "LO1" and 1 to "LO2" with a default of 0.
            // CreateLOInstance is the callback that builds each instance.
            result.Add(NationalInstruments.InstrumentFramework.RFSigAn.RepeatedAttributesCollectionFactory.CreateRepeatedAttributesCollection(
                InstrAttributeFactory.CreateIntegerCoercibleAttribute(AttributeAccess.MonitorModeReadOnly, UpdateBehavior.RequiresConfiguration, 0, _instrSelectorString, false, "Number of LOs", InstrAttributeTag.LOSettings_NumberOfLOs.ToString(), new RepeatedLOStateChecker(), (long)2, new DefaultMetricUnitsChecker(Units.None), new Range((long)2, (long)2)),
                    InstrAttributeFactory.CreateEnumAttribute<long>((AttributeAccessBehavior.MonitorModeReadOnly), (UpdateBehavior.NoImmediateApply), 0, _instrSelectorString, false, "LO Index", InstrAttributeTag.LOSettings_Index.ToString(), new RepeatedLOStateChecker(), new System.Collections.Generic.Dictionary<long, string>()
					{
						{0, "LO1"},{1, "LO2"},
					}, 0, false),
					CreateLOInstance));

            // Returns a list with exactly one collection.
            return result;
        }

        /// <summary>
        /// The group is built with an empty nested-collection list (capacity 0), so LO instances
        /// contain no further repeated collections.
        /// </summary>
        private static NationalInstruments.InstrumentFramework.RFSigAn.IRepeatedAttributeGroup CreateLOInstance(NationalInstruments.InstrumentFramework.RFSigAn.IRepeatedAttributesCollection parent, int index)
        {
            var attributes = CreateLOAttributes(parent.IndexAttribute, index);
            var repeatedAttributesCollections = new System.Collections.Generic.List<NationalInstruments.InstrumentFramework.RFSigAn.IRepeatedAttributesCollection>(0);

            return NationalInstruments.InstrumentFramework.RFSigAn.RepeatedAttributeGroupFactory.CreateRepeatedAttributeGroup(attributes, repeatedAttributesCollections);
        }

        private static System.Collections.Generic.List<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute> CreateLOAttributes(NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute parentIndexAttribute, int index)
        {
            // The selector is built from the parent index attribute with the prefix "LO" and index
            // + 1. Index 0 gives number 1, which matches the enum label "LO1".
            var indexSelectorString = AttributeUtility.AppendSelectorString(parentIndexAttribute, "LO", index + 1);
            var attributes = new System.Collections.Generic.List<NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute>();
            // The LO source state checker wraps a check of the LO_LOSourceSpecification enum
            // against the single value LOSourceSpecificationAttribute.IndependentPerLO.
            attributes.Add(new LOSourceAttribute(indexSelectorString, InstrAttributeTag.LOSettings_LOSource.ToString(),
                new RepeatedLOStateChecker(
                    new EnumValueBasedVisibilityStateChecker<long>(
                        InstrAttributeTag.LO_LOSourceSpecification.ToString(),
                        new long[] { LOSourceSpecificationAttribute.IndependentPerLO }))));

            // The Auto attribute is tied to the LOFrequency property ID. The value attribute that
            // follows finds it by the LOSettings_AutoLOFrequency tag and the same
            // indexSelectorString.
            attributes.Add(InstrAttributeFactory.CreateAutoInstrAttribute(AttributeAccess.ReadWriteInitialWrite, UpdateBehavior.RequiresConfiguration, indexSelectorString,
                    "Auto LO Frequency", InstrAttributeTag.LOSettings_AutoLOFrequency.ToString(), new RepeatedLOStateChecker(), RFmxInstrMXPropertyId.LOFrequency, true));
            // The range is negative to positive infinity, so no bound is enforced. The default is
            // 0.0 in Hertz, formatted with FrequencyFormatter.
            attributes.Add(InstrAttributeFactory.CreateDoubleAttribute(AttributeAccess.ReadWriteInitialWrite, UpdateBehavior.RequiresConfiguration, (int)RFmxInstrMXPropertyId.LOFrequency,
                    indexSelectorString, true, "LO Frequency", InstrAttributeTag.LOSettings_LOFrequency.ToString(),
                    new RepeatedLOStateChecker(new AutoRepeatedAttributeStateChecker(InstrAttributeTag.LOSettings_AutoLOFrequency.ToString(), indexSelectorString)),
                    0.0, new DefaultMetricUnitsChecker(Units.Hertz), new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity), new FrequencyFormatter()));
            attributes.Add(InstrAttributeFactory.CreateAutoInstrAttribute(AttributeAccess.ReadWriteInitialWrite, UpdateBehavior.RequiresConfiguration, indexSelectorString,
                    "Auto LO Export Enabled", InstrAttributeTag.LOSettings_AutoLOExportEnabled.ToString(), new RepeatedLOStateChecker(), RFmxInstrMXPropertyId.LOExportEnabled, true));
            // Enum 0 means "Disabled" and 1 means "Enabled", with a default of 0.
            attributes.Add(InstrAttributeFactory.CreateEnumAttribute<long>(AttributeAccess.ReadWriteInitialWrite, UpdateBehavior.RequiresConfiguration, (int)RFmxInstrMXPropertyId.LOExportEnabled,
                    indexSelectorString, true, "LO Export Enabled", InstrAttributeTag.LOSettings_LOExportEnabled.ToString(),
                    new RepeatedLOStateChecker(new AutoRepeatedAttributeStateChecker(InstrAttributeTag.LOSettings_AutoLOExportEnabled.ToString(), indexSelectorString)),
                    new System.Collections.Generic.Dictionary<long, string>()
					{
						{0, "Disabled"},{1, "Enabled"},
					},
                    0, false));
            attributes.Add(InstrAttributeFactory.CreateAutoInstrAttribute(AttributeAccess.ReadWriteInitialWrite, UpdateBehavior.RequiresConfiguration, indexSelectorString,
                    "Auto LO In Power", InstrAttributeTag.LOSettings_AutoLOInPower.ToString(), new RepeatedLOStateChecker(), RFmxInstrMXPropertyId.LOInPower, true));
            // The in and out power values share the same setup: Decibels units, an unbounded
            // range, a default of 0.0 and LogUnitsFormatter.
            attributes.Add(InstrAttributeFactory.CreateDoubleAttribute(AttributeAccess.ReadWriteInitialWrite, UpdateBehavior.RequiresConfiguration, (int)RFmxInstrMXPropertyId.LOInPower,
                    indexSelectorString, true, "LO In Power", InstrAttributeTag.LOSettings_LOInPower.ToString(),
                    new RepeatedLOStateChecker(new AutoRepeatedAttributeStateChecker(InstrAttributeTag.LOSettings_AutoLOInPower.ToString(), indexSelectorString)),
                    0.0, new DefaultMetricUnitsChecker(Units.Decibels), new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity), new LogUnitsFormatter()));
            attributes.Add(InstrAttributeFactory.CreateAutoInstrAttribute(AttributeAccess.ReadWriteInitialWrite, UpdateBehavior.RequiresConfiguration, indexSelectorString,
                    "Auto LO Out Power", InstrAttributeTag.LOSettings_AutoLOOutPower.ToString(), new RepeatedLOStateChecker(), RFmxInstrMXPropertyId.LOOutPower, true));
            attributes.Add(InstrAttributeFactory.CreateDoubleAttribute(AttributeAccess.ReadWriteInitialWrite, UpdateBehavior.RequiresConfiguration, (int)RFmxInstrMXPropertyId.LOOutPower,
                    indexSelectorString, true, "LO Out Power", InstrAttributeTag.LOSettings_LOOutPower.ToString(),
                    new RepeatedLOStateChecker(new AutoRepeatedAttributeStateChecker(InstrAttributeTag.LOSettings_AutoLOOutPower.ToString(), indexSelectorString)),
                    0.0, new DefaultMetricUnitsChecker(Units.Decibels), new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity), new LogUnitsFormatter()));
            attributes.Add(InstrAttributeFactory.CreateAutoInstrAttribute(AttributeAccess.ReadWriteInitialWrite, UpdateBehavior.RequiresConfiguration, indexSelectorString,
                    "Auto LO PLL Fractional Mode", InstrAttributeTag.LOSettings_AutoLOPLLFractionalMode.ToString(), new RepeatedLOStateChecker(), RFmxInstrMXPropertyId.LOPLLFractionalMode, true));
            // Unlike the other LO enums, its default is 1 ("Enabled").
            attributes.Add(InstrAttributeFactory.CreateEnumAttribute<long>(AttributeAccess.ReadWriteInitialWrite, UpdateBehavior.RequiresConfiguration, (int)RFmxInstrMXPropertyId.LOPLLFractionalMode,
                    indexSelectorString, true, "LO PLL Fractional Mode", InstrAttributeTag.LOSettings_LOPLLFractionalMode.ToString(),
                    new RepeatedLOStateChecker(new AutoRepeatedAttributeStateChecker(InstrAttributeTag.LOSettings_AutoLOPLLFractionalMode.ToString(), indexSelectorString)),
                    new System.Collections.Generic.Dictionary<long, string>()
					{
						{0, "Disabled"},{1, "Enabled"},
					},
                    (long)1, false));
            attributes.Add(InstrAttributeFactory.CreateAutoInstrAttribute(AttributeAccess.ReadWriteInitialWrite, UpdateBehavior.RequiresConfiguration, indexSelectorString,
                    "Auto Tuning Speed", InstrAttributeTag.LOSettings_AutoTuningSpeed.ToString(), new RepeatedLOStateChecker(), RFmxInstrMXPropertyId.LOTuningSpeed, true));
            // Three choices, 0 "Normal", 1 "Medium" and 2 "Fast", with a default of 0.
            attributes.Add(InstrAttributeFactory.CreateEnumAttribute<long>(AttributeAccess.ReadWriteInitialWrite, UpdateBehavior.RequiresConfiguration, (int)RFmxInstrMXPropertyId.LOTuningSpeed,
                    indexSelectorString, true, "Tuning Speed", InstrAttributeTag.LOSettings_TuningSpeed.ToString(),
                    new RepeatedLOStateChecker(new AutoRepeatedAttributeStateChecker(InstrAttributeTag.LOSettings_AutoTuningSpeed.ToString(), indexSelectorString)),
                    new System.Collections.Generic.Dictionary<long, string>()
					{
						{0, "Normal"},{1, "Medium"},{2, "Fast"},
					},
                    0, false));

            // The list order is LO source first, then each Auto attribute just before the value it
            // governs.
            return attributes;
        }
    }
}
