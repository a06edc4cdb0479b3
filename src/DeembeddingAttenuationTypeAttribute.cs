/*
 * Exposes the S-parameter external attenuation type, scalar or vector, for the plane chosen in a
 * DeembeddingCalibrationPlaneAttribute on the driver's selected ports. Configure writes the
 * current value to the driver for that plane, and Query reads it back. Both take the plane name
 * from the calibration plane attribute at call time, so the result depends on what that attribute
 * holds when they run. The supported pairs list only the two named codes, with scalar as the
 * initial value.
 */
using NationalInstruments;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.Debug;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn.Debug;
using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Defines an enum attribute for the deembedding attenuation type.
    /// </summary>
    public class DeembeddingAttenuationTypeAttribute : EnumAttribute<long>
    {
        /// <summary>
        /// Numeric codes passed to and read from the driver; the scalar code is also the initial
        /// value handed to the base constructor.
        /// </summary>
        private static readonly long _scalar = 1L;
        private static readonly long _vector = 2L;
        /// <summary>
        /// Maps each code to its display text; it is converted to enum information for the base
        /// constructor, so these two are the listed choices.
        /// </summary>
        private static readonly Dictionary<long, string> _supportedEnumValuePairs = new Dictionary<long, string>
        {
            { _scalar, "Scalar" },
            { _vector, "Vector" }
        };

        /// <summary>
        /// Its current value names the plane to configure or query, and it is read fresh on each
        /// call rather than cached.
        /// </summary>
        private readonly DeembeddingCalibrationPlaneAttribute _calibrationPlaneAttribute;

        /// <summary>
        /// Initializes a new instance of the SAnAttribute class for the DeembeddingAttenuationTypeAttribute enum.
        /// </summary>
        /// <param name="calibrationPlaneAttribute">The DeembeddingCalibrationPlaneAttribute.</param>
        public DeembeddingAttenuationTypeAttribute(DeembeddingCalibrationPlaneAttribute calibrationPlaneAttribute) : base(NationalInstruments.InstrumentFramework.AttributeAccess.ReadWrite, NationalInstruments.InstrumentFramework.UpdateBehavior.GetValueFromDriver, AttributeIdentifiers.None, new EmptySelectorStringBuilder(), false, false, "Type", InstrAttributeTag.DeembeddingAttenuationType.ToString(), "Instr Settings", new VectorDeembeddingEnabledStateChecker(), ConvertEnumStringPairsToInformationPairs(_supportedEnumValuePairs), _scalar, false, false)
        {
            MarkClean();
            _calibrationPlaneAttribute = calibrationPlaneAttribute;
        }

        #region Methods
        public override void Configure(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
        {
            // While unavailable, nothing is written to the driver.
            if (!Available)
                return;

            // Configure has no try/catch, so a driver error here propagates to the caller, unlike
            // in Query.
            string selectedPorts;
            ((IDriverOperationsInternal)driverOperations).GetSelectedPorts(out selectedPorts);
            ((IDriverOperationsInternal)driverOperations).ConfigureSParameterExternalAttenuationType(_calibrationPlaneAttribute.CurrentValueAsString, selectedPorts, CurrentValue);
        }

        public override void Query(NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IChannelParameters channelParameter = null)
        {
            if (!Available)
                return;

            // The plane name is checked before the try block, so an empty name returns without any
            // driver call.
            string calibrationPlaneName = _calibrationPlaneAttribute.CurrentValueAsString;
            if (calibrationPlaneName == "")
            {
                // Leave the attribute with whatever value it currently has.  The active calibration table name will not be valid.
                return;
            }

            try
            {
                string selectedPorts;
                ((IDriverOperationsInternal)driverOperations).GetSelectedPorts(out selectedPorts);

                long externalAttenuationType;
                ((IDriverOperationsInternal)driverOperations).GetSParameterExternalAttenuationType(calibrationPlaneName, selectedPorts, out externalAttenuationType);

                CurrentValue = externalAttenuationType;
            }
            catch (Exception e)
            {
                // Only temporarily-unavailable errors propagate; others are swallowed and the
                // previous type is kept.
                if (((IDriverOperationsInternal)driverOperations).GetFlagsForMonitorModeException(e).HasFlag(MonitorModeExceptionFlags.TemporarilyUnavailable))
                {
                    throw;
                }
            }
        }
        #endregion Methods
    }
}
