using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Specifies a state checker that uses the corresponding IF device capabilities property to decide
    /// whether the auto IF filter bandwidth control should be Enabled.
    /// Set to False if the associated capability is false.
    /// </summary>
    public sealed class IFFilterBandwidthStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Specifies a state checker that uses the corresponding IF device capabilities property to decide
        /// whether the auto IF filter bandwidth control should be Enabled.
        /// Set to False if the associated capability is false.
        /// </summary>
        public IFFilterBandwidthStateChecker() : base(null, false)
        {

        }

        /// <summary>
        /// Specifies a state checker that uses the corresponding IF device capabilities property to decide
        /// whether the auto IF filter bandwidth control should be Enabled.
        /// Set to False if the associated capability is false.
        /// </summary>
        /// <param name="autoIFFilterBandwidthAttributeTag">Tag of corresponding Auto control attribute. Recommended that this be the attribute with which the state checker is being associated.
        /// </param>
        public IFFilterBandwidthStateChecker(string autoIFFilterBandwidthAttributeTag) : base(autoIFFilterBandwidthAttributeTag,false)
        {

        }

        /// <inheritdoc/>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            availability = deviceCapabilities.BandwidthCapabilities.IFFilterBandwidthSupported;
        }
    }

    /// <summary>
    /// Specifies a state checker that uses the corresponding IF device capabilities property to decide
    /// whether the IF Output Power Level Offset control should be Enabled.
    /// Set to False if the associated capability is false.
    /// </summary>
    public sealed class IFOutputPowerLevelOffsetStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Specifies a state checker that uses the corresponding IF device capabilities property to decide
        /// whether the IF Output Power Level Offset control should be Enabled.
        /// Set to False if the associated capability is false.
        /// </summary>
        public IFOutputPowerLevelOffsetStateChecker() : base(null, false)
        {

        }

        /// <summary>
        /// Specifies a state checker that uses the corresponding IF device capabilities property to decide
        /// whether the IF Output Power Level Offset control should be Enabled.
        /// Set to False if the associated capability is false.
        /// </summary>
        /// <param name="autoIFOutputPowerLevelOffsetTag">Tag of corresponding Auto control attribute. Recommended that this be the attribute with which the state checker is being associated.
        /// </param>
        public IFOutputPowerLevelOffsetStateChecker(string autoIFOutputPowerLevelOffsetTag) : base(autoIFOutputPowerLevelOffsetTag,false)
        {

        }

        /// <inheritdoc/>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            availability = deviceCapabilities.AmplitudeCapabilities.IFOutputPowerLevelOffsetSupported;
        }
    }

    /// <summary>
    /// Specifies a state checker using corresponding measurement method attribute to decide whether the IF output power offset auto should be visible.
    /// </summary>
    public class IFOutputPowerOffsetAutoStateChecker : BaseEnabledStateChecker
    {
        private readonly string _measurementMethodTag;
        private EnumAttribute<long> _measurementMethodAttribute;

        /// <summary>
        /// Initializes an instance of IFOutputPowerOffsetAutoStateChecker.
        /// </summary>
        /// <param name="measurementMethodTag">Tag of the corresponding measurement method attribute.
        /// </param>
        public IFOutputPowerOffsetAutoStateChecker(string measurementMethodTag)
        {
            _measurementMethodTag = measurementMethodTag;
        }

        /// <inheritdoc/>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible, out bool enabled)
        {
            base.CheckState(attributes, deviceCapabilities, out visible, out enabled);
            // The attribute is looked up once and cached, so later calls keep using the first
            // instance found even if a different attribute list is passed in.
            _measurementMethodAttribute = _measurementMethodAttribute ?? (EnumAttribute<long>)AttributeUtility.GetAttributeFromTag(attributes, _measurementMethodTag);
            // Visible only while the measurement method value is 1; every other method hides the
            // control, while enabled stays whatever the base checker returned.
            visible = _measurementMethodAttribute.CurrentValue == 1;
        }


        /// <inheritdoc/>
        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            _measurementMethodAttribute = _measurementMethodAttribute ?? (EnumAttribute<long>)AttributeUtility.GetAttributeFromTag(attributes, _measurementMethodTag);
            return new List<IDriverAttribute>{_measurementMethodAttribute};
        }
    }

    /// <summary>
    /// Specifies a state checker using corresponding measurement method attribute and auto attribute to decide whether the IF output power offset should be enabled.
    /// </summary>
    public sealed class IFOutputPowerOffsetStateChecker : IFOutputPowerOffsetAutoStateChecker
    {
        private readonly string _ifOutputPowerOffsetAutoTag;
        private BooleanAttribute _ifOutputPowerOffsetAutoAttribute;

        /// <summary>
        /// Initializes an instance of IFOutputPowerOffsetStateChecker
        /// Recommended to be associated with the IF output power offset attribute.
        /// </summary>
        /// <param name="measurementMethodTag">Tag of the corresponding measurement attribute.</param>
        /// <param name="ifOutputPowerOffsetAutoTag">Attribute tag of the corresponding IF Output Power Offset Auto attribute.
        /// </param>
        public IFOutputPowerOffsetStateChecker(string measurementMethodTag, string ifOutputPowerOffsetAutoTag) : base(measurementMethodTag)
        {
            _ifOutputPowerOffsetAutoTag = ifOutputPowerOffsetAutoTag;
        }

        /// <inheritdoc/>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes,
            IDeviceCapabilities deviceCapabilities, out bool visible, out bool enabled)
        {
            // Visibility comes entirely from the measurement method check in the base class; this
            // override only narrows enabled.
            base.CheckState(attributes, deviceCapabilities, out visible, out enabled);
            _ifOutputPowerOffsetAutoAttribute = _ifOutputPowerOffsetAutoAttribute ?? (BooleanAttribute)AttributeUtility.GetAttributeFromTag(attributes, _ifOutputPowerOffsetAutoTag);
            // The offset is editable only while its auto attribute is false, so turning auto on
            // greys the value out without hiding it.
            enabled = enabled && !_ifOutputPowerOffsetAutoAttribute.CurrentValue;
        }
    }

    /// <summary>
    /// This state checker should be associated with every attribute that has LimitedConfigurationChange set to true.
    /// </summary>
    public class LimitedConfigurationChangeAttributeStateChecker : ActiveResultStateChecker
    {
        private LimitedConfigurationChangeAttribute _limitedConfigurationChangeAttribute;

        /// <summary>
        /// Specifies a state checker which decides the visibility of the control based off 
        /// whether the result is available after reading max or using configured settings.
        /// It is useful when a limitation is applied to configure while fetching.
        /// </summary>
        public LimitedConfigurationChangeAttributeStateChecker() { }

        /// <inheritdoc/>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible,
           out bool enabled)
        {
            base.CheckState(attributes, deviceCapabilities, out visible, out enabled);
            // The lookup only runs when the base checker already reports the result as visible, so
            // a hidden control never needs the limited configuration change attribute to exist.
            if (visible)
            {
                _limitedConfigurationChangeAttribute = _limitedConfigurationChangeAttribute ?? (LimitedConfigurationChangeAttribute)AttributeUtility.GetAttributeFromTag(attributes, LimitedConfigurationChangeAttribute.LimitedConfigurationChangeAttributeTag);
                // Once the base allows visibility, the control is shown only if the limited
                // configuration change attribute has been authored.
                visible = _limitedConfigurationChangeAttribute.IsAuthored;
            }
        }

        /// <inheritdoc/>
        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            _limitedConfigurationChangeAttribute = _limitedConfigurationChangeAttribute ?? (LimitedConfigurationChangeAttribute)AttributeUtility.GetAttributeFromTag(attributes, LimitedConfigurationChangeAttribute.LimitedConfigurationChangeAttributeTag);
            return new List<IDriverAttribute> { _limitedConfigurationChangeAttribute };
        }
    }

    /// <summary>
    /// This state checker should be associated with the limited configuration change attribute.
    /// </summary>
    public class LimitedConfigurationChangeStateChecker : IStateChecker
    {
        private IEnumAttribute<long> _limitedConfigurationChangeAttribute;

        /// <summary>
        /// Specifies a state checker which decides the enable the LimitedConfigurationChange if Value is Max or False.
        /// </summary>
        public LimitedConfigurationChangeStateChecker() { }

        /// <inheritdoc/>
        public void CheckState(IEnumerable<IDriverAttribute> attributes,
        IDeviceCapabilities deviceCapabilities, out bool visible,
        out bool enabled)
        {
            _limitedConfigurationChangeAttribute = _limitedConfigurationChangeAttribute ?? (IEnumAttribute<long>)(AttributeUtility.GetAttributeFromTag(attributes, LimitedConfigurationChangeAttribute.LimitedConfigurationChangeAttributeTag));
            // Enabled only while the value is 0; any other value locks the control, but it always
            // stays visible.
            enabled = _limitedConfigurationChangeAttribute.CurrentValue == Constants.LimitedConfigurationChangeDisabledValue;
            visible = true;
        }

        /// <inheritdoc/>
        public bool CheckForConfigure(IDriverAttribute currentAttribute, IEnumerable<IDriverAttribute> attributes,
            IEnumerable<IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities)
        {
            // Returns false, so changes to other attributes never trigger a configure through this
            // checker.
            return false;
        }

        /// <inheritdoc/>
        public void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            availability = true;
        }

        /// <inheritdoc/>
        public IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            // Visibility is fixed at true, so no other attribute needs to be watched for changes.
            return Enumerable.Empty<IDriverAttribute>();
        }
    }

    /// <summary>
    /// Specifies a state checker using the link direction attribute to decide visibility.
    /// </summary>
    public sealed class LinkDirectionStateChecker : BaseEnabledStateChecker
    {
        private readonly string _linkDirectionTag;
        private readonly List<RFmxLinkDirection> _linkDirectionsDeterminingVisibility;
        private IEnumAttribute<long> _linkDirectionAttribute;

        /// <summary>
        /// An instance of the LinkDirectionStateChecker which determines control visibility based on the selection of the linkdirection determining visibility.
        /// Reccomended that it be associated with Link Direction attribute.
        /// </summary>
        /// <param name="linkDirectionTag">Attribute Tag of the Link Direction attribute in drievr.</param>
        /// <param name="linkDirectionDeterminingVisbility">Link direction for which the associated control is visible.</param>
        public LinkDirectionStateChecker(string linkDirectionTag, RFmxLinkDirection linkDirectionDeterminingVisbility) : this(linkDirectionTag, new List<RFmxLinkDirection> { linkDirectionDeterminingVisbility }) { }

        /// <summary>
        /// An instance of the LinkDirectionStateChecker which determines control visibility based on the selection of the linkdirection determining visibility.
        /// Reccomended that it be associated with Link Direction attribute.
        /// </summary>
        /// <param name="linkDirectionTag">Attribute Tag of the Link Direction attribute in driver.</param>
        /// <param name="linkDirectionsDeterminingVisibility">Attribute routes if link direction is equal to any one value in the list. Multiple values must be comma seperated.</param>
        public LinkDirectionStateChecker(string linkDirectionTag, List<RFmxLinkDirection> linkDirectionsDeterminingVisibility)
        {
            _linkDirectionTag = linkDirectionTag;
            _linkDirectionsDeterminingVisibility = linkDirectionsDeterminingVisibility;
        }

        /// <inheritdoc/>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities,
            out bool visible, out bool enabled)
        {
            // The base visibility is kept separately so it can be combined with the link direction
            // test below.
            base.CheckState(attributes, deviceCapabilities, out var baseVisibility, out enabled);
            _linkDirectionAttribute = _linkDirectionAttribute ?? (IEnumAttribute<long>)AttributeUtility.GetAttributeFromTag(attributes, _linkDirectionTag);
            // The stored long is cast to the enum and matched against the list; a value missing
            // from the list, or an empty list, hides the control. For example, a list holding only
            // one direction hides the control for every other direction.
            visible = baseVisibility && _linkDirectionsDeterminingVisibility.Contains((RFmxLinkDirection)_linkDirectionAttribute.CurrentValue);
        }

        /// <inheritdoc/>
        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            _linkDirectionAttribute = _linkDirectionAttribute ?? (IEnumAttribute<long>)AttributeUtility.GetAttributeFromTag(attributes, _linkDirectionTag);
            // Only the link direction attribute is reported, so the panel rechecks visibility when
            // that attribute changes.
            return new List<IDriverAttribute> { (IDriverAttribute)_linkDirectionAttribute };
        }
    }

    /// <summary>
    /// This channel level state checker is specific LO2ExportEnabled. Basically determines availability.
    /// </summary>
    public sealed class LO2ExportEnabledStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// This channel level state checker is specific LO2ExportEnabled. Basically determines availability.
        /// </summary>
        public LO2ExportEnabledStateChecker() : base(null, false)
        {

        }


        /// <summary>
        /// This channel level state checker is specific LO2ExportEnabled. Basically determines availability of the auto attribute.
        /// </summary>
        /// <param name="autoLO2ExportEnabledAttributeTag">Tag of corresponding Auto control attribute. Recommended that this be the attribute with which the state checker is being associated.
        /// </param>
        public LO2ExportEnabledStateChecker(string autoLO2ExportEnabledAttributeTag)
                    : base(autoLO2ExportEnabledAttributeTag, false)
        {
        }

        /// <inheritdoc/>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            availability = deviceCapabilities.SystemCapabilities.LO2ExportEnabledSupported;
        }
    }

    /// <summary>
    /// This channel level state checker is specific to ExportEnabled.
    /// </summary>
    public sealed class LOExportEnabledStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Specifies a state checker that uses the corresponding LO device capabilities property to decide
        /// whether the LO ExportEnabled control is available.
        /// </summary>
        public LOExportEnabledStateChecker() : base(null, false)
        {

        }

        /// <summary>
        /// Specifies a state checker that uses the corresponding LO device capabilities property to decide
        /// whether the LO Export Enabled control is available.
        /// </summary>
        /// <param name="autoLOExportEnabledAttributeTag">Tag of corresponding Auto control attribute. Recommended that this be the attribute with which the state checker is being associated.
        /// </param>
        public LOExportEnabledStateChecker(string autoLOExportEnabledAttributeTag)
            : base(autoLOExportEnabledAttributeTag, false)
        {

        }

        /// <inheritdoc/>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            availability = deviceCapabilities.SystemCapabilities.LOExportEnabledSupported;
        }
    }

    /// <summary>
    /// This channel level state checker is specific to FrequencyControl. 
    /// </summary>
    public sealed class LOFrequencyStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// specifies a state checker that uses the corresponding LO device capabilities property to decide
        /// whether the LO Frequency control is available.
        /// </summary>
        public LOFrequencyStateChecker() : base(null, false)
        {

        }

        /// <summary>
        /// Specifies a state checker that uses the corresponding LO device capabilities property to decide
        /// whether the LO Frequency control is available.
        /// </summary>
        /// <param name="autoLOFrequencyAttributeTag">Tag of corresponding Auto control attribute. Recommended that this be the attribute with which the state checker is being associated.
        /// </param>
        public LOFrequencyStateChecker(string autoLOFrequencyAttributeTag)
            : base(autoLOFrequencyAttributeTag, false)
        {

        }

        /// <inheritdoc/>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            availability = deviceCapabilities.SystemCapabilities.LOFrequencySupported;
        }
    }

    /// <summary>
    /// This channel level state checker is specific to FrequencyStepSize. 
    /// </summary>
    public sealed class LOFrequencyStepSizeStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Specifies a state checker that uses the corresponding LO device capabilities property to decide
        /// whether the LO Frequency StepSize control is available.
        /// </summary>
        public LOFrequencyStepSizeStateChecker() : base(null, false)
        {

        }

        /// <summary>
        /// Specifies a state checker that uses the corresponding LO device capabilities property to decide
        /// whether the LO Frequency StepSize control is available.
        /// </summary>
        /// <param name="autoLOFrequencyStepSizeAttributeTag">Tag of corresponding Auto control attribute. Recommended that this be the attribute with which the state checker is being associated.
        /// </param>
        public LOFrequencyStepSizeStateChecker(string autoLOFrequencyStepSizeAttributeTag)
            : base(autoLOFrequencyStepSizeAttributeTag, false)
        {

        }

        /// <inheritdoc/>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            availability = deviceCapabilities.SystemCapabilities.LOFrequencyStepSizeSupported;
        }
    }

    /// <summary>
    /// This channel level state checker is specific to Injection Side. 
    /// </summary>
    public sealed class LOInjectionSideStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Specifies a state checker that uses the corresponding LO device capabilities property to decide
        /// whether the LOInjectionSide control is available.
        /// </summary>
        public LOInjectionSideStateChecker() : base(null, false)
        {

        }

        /// <summary>
        /// Specifies a state checker that uses the corresponding LO device capabilities property to decide
        /// whether the LOInjectionSide control is available.
        /// </summary>
        /// <param name="autoLOInjectionSideTag">Tag of corresponding Auto control attribute. Recommended that this be the attribute with which the state checker is being associated.
        /// </param>
        public LOInjectionSideStateChecker(string autoLOInjectionSideTag)
            : base(autoLOInjectionSideTag, false)
        {

        }

        /// <inheritdoc/>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            availability = deviceCapabilities.SystemCapabilities.LOInjectionSideSupported;
        }
    }

    /// <summary>
    /// This channel level state checker is specific to LO in Power.
    /// </summary>
    public sealed class LOInPowerStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Specifies a state checker that uses the corresponding LO device capabilities property to decide
        /// whether the LO in Power control is available.
        /// </summary>
        public LOInPowerStateChecker() : base(null, false)
        {

        }

        /// <summary>
        /// Specifies a state checker that uses the corresponding LO device capabilities property to decide
        /// whether the LO in Power control is available.
        /// </summary>
        /// <param name="autoLOInPowerAttributeTag">Tag of corresponding Auto control attribute. Recommended that this be the attribute with which the state checker is being associated.
        /// </param>
        public LOInPowerStateChecker(string autoLOInPowerAttributeTag)
            : base(autoLOInPowerAttributeTag, false)
        {

        }

        /// <inheritdoc/>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            availability = deviceCapabilities.SystemCapabilities.LOInPowerSupported;
        }
    }

    /// <summary>
    /// This channel level state checker is specific to LOLeakageAvoidanceEnable.
    /// </summary>
    public sealed class LOLeakageAvoidanceEnabledStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Specifies a state checker that uses the corresponding LO device capabilities property to decide
        /// whether the LO Leakage Avoidance Enabled control is available.
        /// </summary>
        public LOLeakageAvoidanceEnabledStateChecker() : base(null, false)
        {

        }

        /// <summary>
        /// Specifies a state checker that uses the corresponding LO device capabilities property to decide
        /// whether the LO Leakage Avoidance Enabled control is available.
        /// </summary>
        /// <param name="autoLOLeakageAvoidanceEnabledAttributeTag">Tag of corresponding Auto control attribute. Recommended that this be the attribute with which the state checker is being associated.
        /// </param>
        public LOLeakageAvoidanceEnabledStateChecker(string autoLOLeakageAvoidanceEnabledAttributeTag)
            : base(autoLOLeakageAvoidanceEnabledAttributeTag, false)
        {

        }

        /// <inheritdoc/>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            availability = deviceCapabilities.SystemCapabilities.LOLeakageAvoidanceEnabledSupported;
        }
    }

    /// <summary>
    /// This channel level state checker is specific to LO Out Power.
    /// </summary>
    public sealed class LOOutPowerStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Specifies a state checker that uses the corresponding LO device capabilities property to decide
        /// whether the LO out Power control is available.
        /// </summary>
        public LOOutPowerStateChecker() : base(null, false)
        {

        }

        /// <summary>
        /// Specifies a state checker that uses the corresponding LO device capabilities property to decide
        /// whether the LO out Power control is available.
        /// </summary>
        /// <param name="autoLOOutPowerAttributeTag">Tag of corresponding Auto control attribute. Recommended that this be the attribute with which the state checker is being associated.
        /// </param>
        public LOOutPowerStateChecker(string autoLOOutPowerAttributeTag)
                  : base(autoLOOutPowerAttributeTag, false)
        { }

        /// <inheritdoc/>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            availability = deviceCapabilities.SystemCapabilities.LOOutPowerSupported;
        }
    }

    /// <summary>
    /// This channel level state checker is specific to LOPLLFractionalMode. Basically determines availability.
    /// </summary>
    public sealed class LOPLLFractionalModeStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Specifies a state checker that uses the corresponding LO device capabilities property to decide
        /// whether the LOPLLFractionalMode control is available.
        /// </summary>
        public LOPLLFractionalModeStateChecker() : base(null, false)
        {

        }

        /// <summary>
        /// Specifies a state checker that uses the corresponding LO device capabilities property to decide
        /// whether the LOPLLFractionalMode control is available.
        /// </summary>
        /// <param name="autoLOPLLFractionalModeAttributeTag">Tag of corresponding Auto control attribute. Recommended that this be the attribute with which the state checker is being associated.
        /// </param>
        public LOPLLFractionalModeStateChecker(string autoLOPLLFractionalModeAttributeTag)
                    : base(autoLOPLLFractionalModeAttributeTag, false)
        {

        }

        /// <inheritdoc/>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            availability = deviceCapabilities.SystemCapabilities.LOPLLFractionalModeSupported;
        }
    }

    /// <summary>
    /// This channel level state checker is specific to LOSource. Basically determines availability.
    /// If not deterimines enabled.
    /// </summary>
    public sealed class LOSourceStateChecker : BaseEnabledStateChecker
    {
        /// <inheritdoc/>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            availability = deviceCapabilities.SystemCapabilities.LOSourceSupported;
        }
    }

    /// <summary>
    /// This channel level state checker is specific to LOTemperature. Basically determines availability.
    /// </summary>
    public sealed class LOTemperatureStateChecker : ReadOnlyStateChecker
    {
        /// <inheritdoc/>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            availability = deviceCapabilities.SystemCapabilities.LOTemperatureSupported;
        }
    }

    /// <summary>
    /// This channel level state checker is specific to LOVCOFrequencyStepSize. Basically determines availability.
    /// </summary>
    public sealed class LOVCOFrequencyStepSizeStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Specifies a state checker that uses the corresponding LO device capabilities property to decide
        /// whether the LOVCOFrequencyStepSize control is available.
        /// </summary>
        public LOVCOFrequencyStepSizeStateChecker() : base(null, false)
        {

        }

        /// <summary>
        /// Specifies a state checker that uses the corresponding LO device capabilities property to decide
        /// whether the LOVCOFrequencyStepSize control is available.
        /// </summary>
        /// <param name="autoLOVCOFrequencyStepSizeTag">Tag of corresponding Auto control attribute. Recommended that this be the attribute with which the state checker is being associated.
        /// </param>
        public LOVCOFrequencyStepSizeStateChecker(string autoLOVCOFrequencyStepSizeTag)
                    : base(autoLOVCOFrequencyStepSizeTag, false)
        {

        }

        /// <inheritdoc/>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            availability = deviceCapabilities.SystemCapabilities.LOVCOFrequencyStepSizeSupported;
        }
    }

    /// <summary>
    /// Specifies a state checker that uses corresponding marker type attribute and corresponding trace attribute to decide visibility,
    /// and the marker type attribute to decide enabled.
    /// </summary>
    public sealed class MarkerLocationStateChecker : BaseEnabledStateChecker
    {
        private readonly string _markerTypeTag;
        private readonly IDictionary<string, int> _markerTypeSelectorString;
        private readonly int _valueDeterminingInvisibility;
        private readonly string _markerTraceTag;
        private readonly IDictionary<long, string> _markerTraceToTraceTagDictionary;
        private EnumAttribute<long> _markerTypeAttribute;
        private EnumAttribute<long> _markerTraceAttribute;

        /// <summary>
        /// Initializes an instance of MarkerLocationStateChecker
        /// Recommended that it be associated with Marker Location Attribute.
        /// </summary>
        /// <param name="markerTypeTag">Tag of the corresponding marker type attribute.</param>
        /// <param name="markerTypeSelectorString">Selector string of the corresponding marker type attribute.</param>
        /// <param name="valueDeterminingInvisibility">Right now it is either ReferencePoint(0), Independant(1), or Delta(2). Associating attribute is hidden when marker type equals this value.</param>
        /// <param name="markerTraceTag">Attribute tag of the trace attribute that determines visibility.</param>
        /// <param name="markertraceToTraceTagDictionary">Map of the values in the marker trace attribute to the 
        /// corresponding trace attribute tag.</param>
        public MarkerLocationStateChecker(string markerTypeTag, IDictionary<string, int> markerTypeSelectorString, int valueDeterminingInvisibility, string markerTraceTag, IDictionary<long, string> markertraceToTraceTagDictionary)
        {
            _markerTypeTag = markerTypeTag;
            _markerTypeSelectorString = markerTypeSelectorString;
            _valueDeterminingInvisibility = valueDeterminingInvisibility;
            _markerTraceTag = markerTraceTag;
            _markerTraceToTraceTagDictionary = markertraceToTraceTagDictionary;
        }

        /// <summary>
        /// Returns whether the control should be visible or not.
        /// </summary>
        public void CheckState(IEnumerable<IDriverAttribute> attributes,
        IDeviceCapabilities deviceCapabilities, out bool visible,
        out bool enabled, out IRFmxTraceAttribute traceAttribute)
        {
            var markerTypeBasedVisibility = GetMarkerTypeBasedVisibility(attributes);
            traceAttribute = GetTraceAttribute(attributes);
            // Shown only when the marker type differs from the invisibility value and the selected
            // trace is both viewable and has samples.
            visible = markerTypeBasedVisibility && traceAttribute.Viewable && traceAttribute.SamplesAvailable;
            // Enabled ignores trace availability, so a marker can be editable while it is hidden
            // because its trace has no samples.
            enabled = markerTypeBasedVisibility;
            // The base checker is asked only when the marker type allows it, and its visibility
            // output is thrown away.
            if (enabled)
            {
                base.CheckState(attributes, deviceCapabilities, out _, out enabled);
            }
        }

        /// <summary>
        /// Unlike other state checker it deosnt return the state.
        /// Instead returns bool to decide if configure is needed.
        /// </summary>
        /// <param name="attributes">All the attributes of the device.</param>
        /// <param name="changedAttributes">Attributes that have changed value.</param>
        /// <param name="deviceCapabilities">Device Capabilities of the device.</param>
        /// <returns>If Configure needed or nor.</returns>
        public bool CheckForConfigure(IEnumerable<IDriverAttribute> attributes, IEnumerable<IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities)
        {
            _markerTypeAttribute = _markerTypeAttribute ?? (EnumAttribute<long>)AttributeUtility.GetAttributeFromTagAndSelectorString(attributes, _markerTypeTag, _markerTypeSelectorString);
            // Only the first changed attribute with a matching tag is checked; if none changed, no
            // configure is needed.
            var changedMarkerTypeAttribute = changedAttributes.FirstOrDefault(attribute => attribute.Tag.Equals(_markerTypeTag));
            if (changedMarkerTypeAttribute == null)
            {
                return false;
            }
            // The changed marker type counts only when its selector string matches this checker's
            // selector string, so changes to other markers of the same type tag are ignored.
            return AttributeUtility.CompareRfmxSelectorString((IRFmxAttribute)changedMarkerTypeAttribute, _markerTypeSelectorString);
        }

        private bool GetMarkerTypeBasedVisibility(IEnumerable<IDriverAttribute> attributes)
        {
            _markerTypeAttribute = _markerTypeAttribute ?? (EnumAttribute<long>)AttributeUtility.GetAttributeFromTagAndSelectorString(attributes, _markerTypeTag, _markerTypeSelectorString);
            // The enum value is compared with the int as numbers. For example, with an
            // invisibility value of 0, a marker type of 0 hides the control and 1 or 2 shows it.
            return _markerTypeAttribute.CurrentValue != _valueDeterminingInvisibility;
        }

        private IRFmxTraceAttribute GetTraceAttribute(IEnumerable<IDriverAttribute> attributes)
        {
            // The marker trace is looked up with the marker type's selector string, so both
            // attributes must share the same selector.
            _markerTraceAttribute = _markerTraceAttribute ?? (EnumAttribute<long>)AttributeUtility.GetAttributeFromTagAndSelectorString(attributes, _markerTraceTag, _markerTypeSelectorString);
            // The dictionary indexer throws if the current marker trace value has no entry, so
            // every possible trace value needs a mapping.
            var traceTag = _markerTraceToTraceTagDictionary[_markerTraceAttribute.CurrentValue];
            // The trace attribute is fetched on every call rather than cached, because the
            // selected trace can change between calls.
            return (IRFmxTraceAttribute)AttributeUtility.GetAttributeFromTag(attributes, traceTag);
        }
    }

    /// <summary>
    /// Specifies a state checker that uses corresponding trace attribute to decide enabled.
    /// </summary>
    public sealed class MarkerTypeStateChecker : BaseEnabledStateChecker
    {
        private readonly IDictionary<string, int> _markerTraceSelectorString;
        private readonly string _markerTraceTag;
        private readonly IDictionary<long, string> _markerTraceToTraceTagDictionary;
        private EnumAttribute<long> _markerTraceAttribute;

        /// <summary>
        /// Initializes an instance of MarkerTypeStateChecker
        /// Recommended that it be associated with Marker type Attribute.
        /// </summary>
        /// <param name="markerTraceTag">Attribute tag of the trace attribute that determines visibility.</param>
        /// <param name="markerTraceSelectorString">Selector string of the corresponding coped marker trace attribute. Can be null.</param>
        /// <param name="markerTraceToTraceTagDictionary">Map of the values in the marker trace attribute to the 
        /// corresponding trace attribute tag.</param>
        public MarkerTypeStateChecker(string markerTraceTag, IDictionary<string, int> markerTraceSelectorString, IDictionary<long, string> markerTraceToTraceTagDictionary)
        {
            _markerTraceTag = markerTraceTag;
            _markerTraceSelectorString = markerTraceSelectorString;
            _markerTraceToTraceTagDictionary = markerTraceToTraceTagDictionary;
        }

        /// <inheritdoc/>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities,
            out bool visible, out bool enabled)
        {
            var traceAttribute = GetTraceAttribute(attributes);
            // Enabled only while the selected trace is viewable and has samples; only then is the
            // base checker consulted as well.
            enabled = traceAttribute.Viewable && traceAttribute.SamplesAvailable;
            if (enabled)
            {
                base.CheckState(attributes, deviceCapabilities, out visible, out enabled);
            }
            // Set after the base call so the control is always visible, whatever the base
            // returned.
            visible = true;
        }

        private IRFmxTraceAttribute GetTraceAttribute(IEnumerable<IDriverAttribute> attributes)
        {
            _markerTraceAttribute = _markerTraceAttribute ?? (EnumAttribute<long>)AttributeUtility.GetAttributeFromTagAndSelectorString(attributes, _markerTraceTag, _markerTraceSelectorString);
            // Throws if the current trace value is missing from the map.
            var traceTag = _markerTraceToTraceTagDictionary[_markerTraceAttribute.CurrentValue];
            return (IRFmxTraceAttribute)AttributeUtility.GetAttributeFromTag(attributes, traceTag);
        }
    }


    /// <summary>
    /// Specifies a state checker that uses a measurement enabled attribute enable/measurements
    /// </summary>
    public class MeasurementResultStateChecker : IStateChecker
    {
        private readonly string _measurementEnabledTag;
        private IBooleanAttribute _measurementEnabledAttribute;

        /// <summary>
        /// Specifies a state checker that uses a measurement enabled attribute enable/measurements.
        /// </summary>
        /// <param name="measurementEnabledTag">Tag of measurement enabled attribute which enables this measurement</param>
        public MeasurementResultStateChecker(string measurementEnabledTag)
        {
            _measurementEnabledTag = measurementEnabledTag;
        }

        /// <inheritdoc/>
        public virtual void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities,
            out bool visible, out bool enabled)
        {
            _measurementEnabledAttribute = _measurementEnabledAttribute ?? (IBooleanAttribute)AttributeUtility.GetAttributeFromTag(attributes, _measurementEnabledTag);
            // Visibility follows the measurement enabled flag, and enabled is always true.
            visible = _measurementEnabledAttribute.CurrentValue;
            enabled = true;
        }

        /// <inheritdoc/>
        public bool CheckForConfigure(IDriverAttribute currentAttribute, IEnumerable<IDriverAttribute> attributes,
            IEnumerable<IDriverAttribute> changedAttributes, IDeviceCapabilities deviceCapabilities)
        {
            return false;
        }

        /// <inheritdoc/>
        public void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            availability = true;
        }

        /// <inheritdoc/>
        public virtual IEnumerable<IDriverAttribute>
            GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            _measurementEnabledAttribute = _measurementEnabledAttribute ?? (BooleanAttribute)AttributeUtility.GetAttributeFromTag(attributes, _measurementEnabledTag);
            return new List<IDriverAttribute>() { (IDriverAttribute)_measurementEnabledAttribute };
        }
    }

    /// <summary>
    /// Specifies a state checker that uses a measurement enabled attribute enable/measurements and also the measurement traces enabled attributes which determines visiblity of traces.
    /// </summary>
    public class MeasurementTraceStateChecker : MeasurementResultStateChecker
    {
        private readonly string _measurementTracesEnabledTag;
        private IBooleanAttribute _measurementTracesEnabledAttribute;
        private IBooleanAttribute _forceAllTracesEnabledAttribute;

        /// <summary>
        /// Specifies a state checker that uses a measurement enabled attribute enable/measurements and also the measurement traces enabled attributes which
        /// determines visiblity of traces.
        /// </summary>
        /// <param name="measurementEnabledTag">Tag of measurement enabled attribute which enables this measurement</param>
        /// <param name="measurementTracesEnabledTag">Tag of measurement traces enabled attribute which enables traces.</param>
        public MeasurementTraceStateChecker(string measurementEnabledTag,
          string measurementTracesEnabledTag) : base(measurementEnabledTag)
        {
            _measurementTracesEnabledTag = measurementTracesEnabledTag;
        }

        /// <inheritdoc/>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes,
        IDeviceCapabilities deviceCapabilities, out bool visible,
        out bool enabled)
        {
            base.CheckState(attributes, deviceCapabilities, out visible, out enabled);
            _measurementTracesEnabledAttribute = _measurementTracesEnabledAttribute ?? (IBooleanAttribute)AttributeUtility.GetAttributeFromTag(attributes, _measurementTracesEnabledTag);
            _forceAllTracesEnabledAttribute = _forceAllTracesEnabledAttribute ?? (IBooleanAttribute)AttributeUtility.GetAttributeFromTag(attributes, ForceAllTracesEnabledAttribute.ForceAllTracesEnabledTag);
            // Traces show only when the measurement is enabled and either its own traces flag or
            // the global force all traces flag is set.
            visible = visible && (_measurementTracesEnabledAttribute.CurrentValue || _forceAllTracesEnabledAttribute.CurrentValue);
            // Enabled mirrors visibility, so a hidden trace is never editable.
            enabled = visible;
        }

        /// <inheritdoc/>
        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            // The force all traces attribute is not returned here, so changing only that attribute
            // does not trigger a recheck through this list.
            _measurementTracesEnabledAttribute = _measurementTracesEnabledAttribute ?? (BooleanAttribute)AttributeUtility.GetAttributeFromTag(attributes, _measurementTracesEnabledTag);
            var driverAttributes = base.GetAttributesCausingVisibilityChange(attributes).ToList();
            driverAttributes.Add((IDriverAttribute)_measurementTracesEnabledAttribute);
            return driverAttributes;
        }
    }

    /// <summary>
    /// This channel level state checker is specific to MechAttenuation.
    /// </summary>
    public sealed class MechAttenuationStateChecker : AutoAttributeStateChecker
    {
        /// <summary>
        /// Specifies a state checker that uses the corresponding device capabilities property to decide
        /// whether the Mechanical Attenuation control is available.
        /// Set to False if the associated capability is false.
        /// </summary>
        public MechAttenuationStateChecker() : base(null, false)
        {

        }

        /// <summary>
        /// Specifies a state checker that uses the corresponding device capabilities property to decide
        /// whether the Mechanical Attenuation control should is available.
        /// </summary>
        /// <param name="autoMechAttenuationTag">Tag of corresponding Auto control attribute. Recommended that this be the attribute with which the state checker is being associated.
        /// </param>
        public MechAttenuationStateChecker(string autoMechAttenuationTag)
            : base(autoMechAttenuationTag, false)
        {

        }

        /// <inheritdoc/>
        public override void CheckAvailability(IDeviceCapabilities deviceCapabilities, out bool availability)
        {
            availability = deviceCapabilities.AmplitudeCapabilities.MechAttenuationSupported;
        }
    }

    /// <summary>
    /// Specifies a state checker that uses an integer attribute to enable another control.
    /// </summary>
    public sealed class MinimumCountValueBasedVisiblityStateChecker : BaseEnabledStateChecker
    {
        private readonly string _countAttributeTag;
        private IntegerCoercibleAttribute _countAttribute;
        private readonly int _minimumCount;

        /// <summary>
        /// Specifies a state checker that uses an integer attribute to enable another control.
        /// Recommended to be associated with the control that needs to be disabled by this attribute.
        /// </summary>
        /// <param name="countAttributeTag">Attribute tag of count attribute which determines Visibility.</param>
        /// <param name="minimumCount">Minimum value of the countAttributeTag attribute which makes the associating control visible.</param>
        public MinimumCountValueBasedVisiblityStateChecker(string countAttributeTag, int minimumCount = 0)
        {
            _countAttributeTag = countAttributeTag;
            _minimumCount = minimumCount;
        }

        /// <inheritdoc/>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes,
        IDeviceCapabilities deviceCapabilities, out bool visible,
        out bool enabled)
        {
            base.CheckState(attributes, deviceCapabilities, out var baseVisibility, out enabled);
            _countAttribute = _countAttribute ?? (IntegerCoercibleAttribute)AttributeUtility.GetAttributeFromTag(attributes, _countAttributeTag);
            // The comparison includes the minimum. For example, with a minimum of 2, a count of 2
            // shows the control and 1 hides it; the default minimum of 0 hides only negative
            // counts.
            visible = baseVisibility && (_countAttribute.CurrentValue >= _minimumCount);
        }

        /// <inheritdoc/>
        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            _countAttribute = _countAttribute ?? (IntegerCoercibleAttribute)AttributeUtility.GetAttributeFromTag(attributes, _countAttributeTag);
            return new List<IDriverAttribute>() { (IDriverAttribute)_countAttribute };
        }
    }

    /// <summary>
    /// This channel level state checker is specific to Min Quiet Time . 
    /// </summary>
    public sealed class MinQuietTimeStateChecker : AutoAttributeBasedVisibilityStateChecker
    {
        private readonly TriggerTypeStateChecker _triggerTypeStateChecker;

        /// <summary>
        /// Specifies a state checker that uses the corresponding device capabilities property to decide
        /// whether the min quite time control is available.
        /// </summary>
        /// <param name="autoMinQuietTimeTag">Tag of the corresponding Auto control attribute. Recomended that this be the attribute with which the state checker is being associated.</param>
        /// <param name="triggerTypeStateChecker">Instance of a state checker to determine visiblity based on the Trigger Control.
        /// Minquietstate Checker is visible only when trigger type is not None and enabled only when method is Absolute.</param>
        public MinQuietTimeStateChecker(string autoMinQuietTimeTag, TriggerTypeStateChecker triggerTypeStateChecker) : base(autoMinQuietTimeTag)
        {
            _triggerTypeStateChecker = triggerTypeStateChecker;
        }

        /// <inheritdoc/>
        public override void CheckState(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out bool visible, out bool enabled)
        {
            // Both checks must pass: the auto and capability based state from the base and the
            // trigger type state are combined with AND.
            base.CheckState(attributes, deviceCapabilities, out var deviceCapabilityBasedVisible, out var deviceCapabilityBasedEnabled);
            _triggerTypeStateChecker.CheckState(attributes, deviceCapabilities, out visible, out enabled);
            visible = visible && deviceCapabilityBasedVisible;
            enabled = enabled && deviceCapabilityBasedEnabled;
        }

        /// <inheritdoc/>
        public override IEnumerable<IDriverAttribute> GetAttributesCausingVisibilityChange(IEnumerable<IDriverAttribute> attributes)
        {
            // The trigger type attributes come first, followed by those from the base, so changes
            // to either cause a recheck.
            var driverAttributes = _triggerTypeStateChecker.GetAttributesCausingVisibilityChange(attributes).ToList();
            driverAttributes.AddRange(base.GetAttributesCausingVisibilityChange(attributes));
            return driverAttributes;
        }
    }
}
