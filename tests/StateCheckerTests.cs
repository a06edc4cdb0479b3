/*
 * Tests the state checkers that decide an attribute's visibility, enabled state, availability and
 * units. BaseAttributes builds the result name and limited configuration change attributes that
 * the default rule reads, and tests add further attributes to that list before calling a checker.
 * The last test turns a feature toggle on and restores it in finally, so later tests run with the
 * toggle off.
 */
using System.Collections.Generic;
using NationalInstruments.FeatureToggles;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.RFmx;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;
using Xunit;

namespace Tests
{
    public class StateCheckerTests
    {
        private static readonly Dictionary<string, int> Selector = new Dictionary<string, int> { { "signal", 0 } };

        /// <summary>
        /// Each call returns a new list, so tests can add to it freely. The result sets whether it
        /// is an active result or a monitoring snapshot, and the second argument becomes the
        /// limited configuration change value.
        /// </summary>
        private static List<IDriverAttribute> BaseAttributes(Result result, long limitedConfigurationChange)
        {
            var resultName = (IEnumAttribute<Result>)AttributeFactory.CreateResultNameEnumAttribute();
            resultName.CurrentValue = result;
            var limited = (IEnumAttribute<long>)AttributeFactory.CreateLimitedConfigurationChangeAttribute(0, Selector, Constants.DefaultLimitedConfigurationChangeAttributeSupportedEnumValuePairs);
            limited.CurrentValue = limitedConfigurationChange;
            return new List<IDriverAttribute> { resultName, limited };
        }

        [Theory]
        [InlineData(ResultType.ActiveResult, 0, true)]
        [InlineData(ResultType.MonitoringSnapshot, 0, false)]
        [InlineData(ResultType.ActiveResult, 2, false)]
        public void BaseRuleDisablesSnapshotsAndLimitedConfigurationChange(ResultType resultType, long limitedConfigurationChange, bool expectedEnabled)
        {
            new DefaultStateChecker().CheckState(BaseAttributes(new Result("r", resultType), limitedConfigurationChange), null, out var visible, out var enabled);
            Assert.True(visible);
            Assert.Equal(expectedEnabled, enabled);
        }

        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void ValueIsEnabledOnlyWhileItsAutoFlagIsOff(bool auto, bool expectedEnabled)
        {
            var attributes = BaseAttributes(new Result("r", ResultType.ActiveResult), 0);
            // The auto attribute is tagged Auto_Span, which is the tag the checker below is given.
            // The last argument is the auto value under test.
            attributes.Add(AttributeFactory.CreateAutoAttribute(AttributeAccess.ReadWrite, UpdateBehavior.Configure, Selector, "Auto", "Auto_Span", "", new DefaultStateChecker(), 1, auto));
            new AutoAttributeStateChecker("Auto_Span").CheckState(attributes, null, out _, out var enabled);
            Assert.Equal(expectedEnabled, enabled);
        }

        [Fact]
        public void AvailabilityFollowsTheDeviceCapabilities()
        {
            // Mixer level is expected to be available on model 31121 but not on 31432.
            new MixerLevelStateChecker().CheckAvailability(TestCapabilities.Create(31121), out var analyzer);
            new MixerLevelStateChecker().CheckAvailability(TestCapabilities.Create(31432), out var vna);
            Assert.True(analyzer);
            Assert.False(vna);
        }

        [Theory]
        [InlineData(0L, "dB")]
        [InlineData(1L, "rms")]
        public void UnitsFollowTheLevelType(long levelType, string expectedUnits)
        {
            // Level type 0 (Peak) is expected to give dB units, and 1 (RMS) to give rms.
            var levelTypeAttribute = AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.Configure, 1, Selector, true, false, "Level Type", "Level_Type", "",
                new DefaultStateChecker(), new Dictionary<long, string> { { 0, "Peak" }, { 1, "RMS" } }, levelType);
            new LevelTypeUnitsChecker("Level_Type").CheckUnits(new List<IDriverAttribute> { levelTypeAttribute }, null, out var units);
            Assert.Equal(expectedUnits, units.UnitsLabel);
        }

        [Fact]
        public void ModeSettingsFollowToggleMeasurementMethodMaskTypeAndLinkDirection()
        {
            // This local helper builds a read-write enum attribute with two values, using the same
            // string for both name and tag.
            IRFmxAttribute Enum(string tag, IStateChecker checker, long value)
                => AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.Configure, 0, Selector, true, false, tag, tag, "",
                    checker, new Dictionary<long, string> { { 0, "A" }, { 1, "B" } }, value);
            var attributes = BaseAttributes(new Result("r", ResultType.ActiveResult), 0);
            var method = Enum("OBW_Method", new DefaultStateChecker(), 1);
            var maskType = Enum("SEM_Mask_Type", new DefaultStateChecker(), 1);
            var linkDirection = Enum("Link_Direction", new DefaultStateChecker(), (long)RFmxLinkDirection.Downlink);
            // Each checked attribute depends on another. The FFT size checker reads OBW_Method.
            // The subblock offset checker reads SEM_Mask_Type and wraps a downlink link-direction
            // checker on Link_Direction.
            var path = Enum("Selected_Path", new SelectedPathStateChecker(), 0);
            var fftSize = Enum("OBW_FFT_Size", new SequentialFFTSizeStateChecker("OBW_Method"), 0);
            var offset = AttributeFactory.CreateBooleanAttribute(AttributeAccess.ReadWrite, UpdateBehavior.Configure, 0, Selector, true, false, "Offset", "SEM_Subblock_Offset", "",
                new SEMSubblockOffsetSegmentStateChecker(new LinkDirectionStateChecker("Link_Direction", RFmxLinkDirection.Downlink), "SEM_Mask_Type"), false);
            attributes.AddRange(new[] { method, maskType, linkDirection, path, fftSize, offset });
            var analyzer = TestCapabilities.Create(31121);
            // Only the three dependent attributes are checked, so method, mask type and link
            // direction keep the values the test gives them.
            void Check(NationalInstruments.InstrumentFramework.IDeviceCapabilities capabilities)
            {
                foreach (var attribute in new[] { path, fftSize, offset })
                {
                    attribute.CheckState(attributes, capabilities);
                }
            }

            // With the toggle off, the selected path is unavailable and the FFT size is hidden.
            // The offset is shown but disabled for mask type 1 on downlink.
            Check(analyzer);
            Assert.False(path.Available);
            Assert.False(fftSize.Viewable);
            Assert.True(offset.Viewable);
            Assert.False(offset.Enabled);

            // The finally block turns the toggle off again whatever the assertions do.
            FeatureToggleSupport.SetFeatureEnabled(IFRFSigAnFeatureToggles.RFmxSM2Features, true);
            try
            {
                ((IEnumAttribute<long>)method).CurrentValue = (long)OBWMeasurementMethod.Sequential;
                ((IEnumAttribute<long>)maskType).CurrentValue = (long)StandardMaskType.ThirdGppUserDefinedWithinBsUpper;
                // With the toggle on, the sequential method and the user-defined within-BS upper
                // mask type make the FFT size visible and enable the offset. The selected path
                // also becomes available on model 31121.
                Check(analyzer);
                Assert.True(path.Available);
                Assert.True(fftSize.Viewable);
                Assert.True(offset.Enabled);

                ((IEnumAttribute<long>)linkDirection).CurrentValue = (long)RFmxLinkDirection.Uplink;
                // Uplink together with model 31432 makes the path unavailable again and hides the
                // offset.
                Check(TestCapabilities.Create(31432));
                Assert.False(path.Available);
                Assert.False(offset.Viewable);
            }
            finally
            {
                FeatureToggleSupport.SetFeatureEnabled(IFRFSigAnFeatureToggles.RFmxSM2Features, false);
            }
        }
    }
}
