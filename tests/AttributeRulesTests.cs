/*
 * Calls AttributeUtility's helpers and the reference marker kind directly, without a host. One
 * theory checks coercion into the range 0 to 3, including the changed flag; another maps pairs of
 * monitor-mode and controller-mode access to the host's access behaviour. The marker test builds a
 * reference marker next to the marker type and marker count attributes it looks up by tag. It then
 * checks that a state check offers "none" plus the other markers.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;
using Xunit;
using Strings = NationalInstruments.InstrumentFramework.RFSigAn.Resources.Strings;

namespace Tests
{
    public class AttributeRulesTests
    {
        [Theory]
        [InlineData(5.0, 3.0, true)]
        [InlineData(-1.0, 0.0, true)]
        [InlineData(2.0, 2.0, false)]
        [InlineData(double.NaN, double.NaN, false)]
        public void ValueIsCoercedIntoTheRange(double value, double expected, bool expectedCoerced)
        {
            // -1 is clamped to 0 and 5 is clamped to 3, and both report a change. 2 is in range
            // and unchanged. NaN comes back as NaN with no change, and xUnit's double Assert.Equal
            // treats NaN as equal to NaN.
            AttributeUtility.CoerceValueFromRange(value, 0.0, 3.0, out var coerced, out var changed);
            Assert.Equal(expected, coerced);
            Assert.Equal(expectedCoerced, changed);
        }

        [Theory]
        [InlineData(AttributeAccess.ReadOnly, AttributeAccess.ReadOnly, AttributeAccessBehavior.AlwaysReadOnly)]
        [InlineData(AttributeAccess.None, AttributeAccess.ReadWrite, AttributeAccessBehavior.MonitorModeOrInactiveInControllerModeReadOnly)]
        [InlineData(AttributeAccess.ReadWrite, AttributeAccess.Serialize, AttributeAccessBehavior.AlwaysReadWrite)]
        [InlineData(AttributeAccess.Normal, AttributeAccess.ReadOnly, AttributeAccessBehavior.AlwaysReadOnly)]
        public void AccessMapsToTheHostBehaviour(AttributeAccess monitorMode, AttributeAccess controllerMode, AttributeAccessBehavior expected)
        {
            // Each row pairs a monitor-mode access with a controller-mode access, and the expected
            // behaviour depends on both.
            Assert.Equal(expected, AttributeUtility.GetAttributeAccessBehavior(monitorMode, controllerMode));
        }

        [Fact]
        public void ReferenceMarkerOffersTheOtherMarkersByNumber()
        {
            // Every attribute here shares one selector map with the single key "marker".
            var selector = new Dictionary<string, int> { { "marker", 1 } };
            var attributes = new List<IDriverAttribute>
            {
                AttributeFactory.CreateResultNameEnumAttribute(),
                AttributeFactory.CreateLimitedConfigurationChangeAttribute(0, selector, Constants.DefaultLimitedConfigurationChangeAttributeSupportedEnumValuePairs),
                AttributeFactory.CreateMarkerTypeAttribute(AttributeAccess.ReadWrite, UpdateBehavior.Configure, 1, selector, true, "Type", "Marker_Type", "", new DefaultStateChecker(),
                    new Dictionary<long, string> { { (long)MarkerType.Off, "Off" }, { (long)MarkerType.Reference, "Reference" } }, (long)MarkerType.Reference, "Number_Of_Markers", "Marker_X", "Marker_Y", "Marker_Trace", "Marker_Type", "Reference_Marker", "Fixed_Delta",
                    new Dictionary<long, string>(), new Dictionary<long, MarkerType>()),
                AttributeFactory.CreateIntegerCoercibleAttribute(AttributeAccess.ReadWrite, UpdateBehavior.Configure, 2, selector, true, false, "Markers", "Number_Of_Markers", "",
                    new DefaultStateChecker(), 3L, new DefaultIntegerUnitsChecker(Units.None), new Range(0, 12)),
            };
            // -1 is the "none" value and is also the default; the factory is given 1, plus the
            // tags of the marker type and marker count attributes, which must be present in the
            // list.
            var referenceMarker = (ReferenceMarkerAttribute)AttributeFactory.CreateReferenceMarkerAttribute(AttributeAccess.ReadWrite, UpdateBehavior.Configure, 3, selector, "Reference", "Reference_Marker", "",
                new Dictionary<long, string> { { -1, Strings.MarkerSetToNone } }, -1, 1, "Marker_Type", "Number_Of_Markers");
            attributes.Add(referenceMarker);

            // CheckState finds the other attributes by tag in this list, so the reference marker
            // must be checked after all of them are added.
            referenceMarker.CheckState(attributes, TestCapabilities.Create(31121));

            // A marker count of 3 gives markers 0 to 2; the expected list keeps the "none" entry
            // and leaves out marker 1, the number passed to the factory.
            Assert.Equal(new[] { Strings.MarkerSetToNone, Strings.Marker + " 0", Strings.Marker + " 2" },
                referenceMarker.SupportedEnumValueInformationPairs.Values.Select(value => value.ValueAsString));
            Assert.True(referenceMarker.Viewable);
        }
    }
}
