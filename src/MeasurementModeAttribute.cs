using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.RFSigAn;
using static NationalInstruments.InstrumentFramework.RFmx.RFSigAn.AttributeUtility;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
    {
    /// <summary>
    /// Represents a type that holds data and behavior for the MeasurementMode attribute.
    /// </summary>
    public class MeasurementModeAttribute : EnumAttribute<long>
        {
        /// <summary>
        /// Measure is the default; CalibrateNoiseFloor is a one-shot action, not a lasting state.
        /// </summary>
        private static readonly Dictionary<long, string> _baseSupportedEnumValuePairs = new Dictionary<long, string>
            {
            { Measure, "Measure" },
            { CalibrateNoiseFloor, "Calibrate Noise Floor" },
            };

        private const long Measure = 0L;

        private const long CalibrateNoiseFloor = 1L;

        /// <summary>
        /// Initializes a new instance of the <see cref="MeasurementModeAttribute"/> class.
        /// </summary>
        /// <param name="identifier">Specifies the attribute identifier.</param>
        /// <param name="label">Specifies the label to be displayed for this attribute.</param>
        /// <param name="tag">Specifies the tag.</param>
        /// <param name="stateChecker">Specifies the IStateChecker.</param>
        /// <param name="baseSelectorString">Specifies the selector strings for this attribute.</param>
        public MeasurementModeAttribute(
            int identifier,
            string label,
            string tag,
            IStateChecker stateChecker,
            IDictionary<string, int> baseSelectorString)
            : base(
                GetAttributeAccessBehavior(AttributeAccess.ReadOnly, AttributeAccess.ReadWrite),
                UpdateBehavior.SimpleSynchronous,
                identifier,
                new DefaultSelectorStringBuilder(baseSelectorString),
                true,
                false,
                label,
                tag,
                string.Empty,
                stateChecker,
                ConvertEnumStringPairsToInformationPairs(_baseSupportedEnumValuePairs),
                Measure,
                true,
                false)
            {
            MarkClean();
            }

        /// <inheritdoc />
        public override void Configure(InstrumentFramework.IDriverOperations hostDriverOperations, IChannelParameters channelParameter = null)
            {
                var driverOperations = (IDriverOperations)hostDriverOperations;
            // Runs the calibration once, then reverts to Measure before the base write, so the
            // driver is left in Measure mode.
            if (CurrentValue == CalibrateNoiseFloor)
                {
                var configureSelectorString = SelectorStringBuilder.GetSelectorString(driverOperations, SelectorStringUtility.ConfigureActions);
                driverOperations.SinglePointCalibrate(configureSelectorString, Identifier);
                CurrentValue = Measure;
                }

            // Writes the value as it stands now, which is Measure after a calibration.
            base.Configure(driverOperations, channelParameter);
            }

        /// <inheritdoc />
        public override void CheckForConfigure(IEnumerable<IDriverAttribute> attributes, IEnumerable<IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities, InstrumentFramework.IDriverOperations hostDriverOperations)
            {
                var driverOperations = (IDriverOperations)hostDriverOperations;
            // CalibrateNoiseFloorMode defines how data will not be properly computed. We set it back to Measure  when calibration is completed.
            if (changedAttributes.FirstOrDefault(attribute => attribute.Tag.Equals(Tag)) == null && CurrentValue != Measure)
                {
                // If the mode is not Measure and it was not changed in this round, it is forced
                // back to Measure and written.
                CurrentValue = Measure;
                Configure(driverOperations);
                }
            }
        }
    }
