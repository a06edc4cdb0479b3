using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx
{
    /// <summary>
    /// This type implements the IUnitsChecker interface where the determination of Units is predicated based on an enum driver
    /// attribute value in conjunction with a dictionary of enum member values and corresponding units. This provides
    /// a convenient means to encapsulate the functionality of an IUnitsChecker when the Units are predicated on an
    /// enum driver attribute value.
    /// </summary>
    /// <typeparam name="TEnumType">The enum type associated with the enum driver attribute to which the EnumValueBasedUnitsChecker is bound</typeparam>
    public class EnumValueBasedUnitsChecker<TEnumType> : IUnitsChecker
    {
        /// <summary>
        /// This field is not readonly because it is filled lazily on the first CheckUnits call and
        /// reused after that.
        /// </summary>
        private NationalInstruments.InstrumentFramework.RFSigAn.EnumAttribute<TEnumType> _enumAttribute;
        private readonly string _enumAttributeTag;
        private readonly Dictionary<TEnumType, Units> _unitsBasedOnEnumValue;

        /// <summary>
        /// This type implements the IUnitsChecker interface where the determination of Units is predicated based on an enum driver
        /// attribute value in conjunction with a dictionary of enum member values and corresponding units. This provides
        /// a convenient means to encapsulate the functionality of an IUnitsChecker when the Units are predicated on an
        /// enum driver attribute value.
        /// </summary>
        /// <param name="enumAttributeTag">A string containing the tag of the specified enum driver attribute in the implementor's collection of IDriverAttributes</param>
        /// <param name="unitsBasedOnEnumValue">A dictionary containing enum member keys with corresponding Units values</param>
        public EnumValueBasedUnitsChecker(string enumAttributeTag, Dictionary<TEnumType, Units> unitsBasedOnEnumValue)
        {
            // Neither argument is checked here. A null tag or dictionary only fails later, inside
            // CheckUnits.
            _enumAttributeTag = enumAttributeTag;
            _unitsBasedOnEnumValue = unitsBasedOnEnumValue;
        }

        /// <summary>
        /// The IUnitsChecker interface dictates that an implementor needs to subscribe to and implement the
        /// CheckUnits function. This function is of the form required by a driver attribute subscription.
        /// </summary>
        /// <param name="attributes">A collection of driver attributes</param>
        /// <param name="deviceCapabilities">A reference to the driver's device capabilities instance</param>
        /// <param name="units">A resulting units instance which characterizes the units that are appropriate for this checker instance</param>
        public void CheckUnits(IEnumerable<IDriverAttribute> attributes, IDeviceCapabilities deviceCapabilities, out IUnits units)
        {
            // The attribute is looked up once and then cached. Later calls ignore the attributes
            // passed in and keep reading the instance they found first. The cast throws if the tag
            // refers to an attribute of a different enum type.
            _enumAttribute = _enumAttribute ?? (NationalInstruments.InstrumentFramework.RFSigAn.EnumAttribute<TEnumType>)AttributeUtility.GetAttributeFromTag(attributes, _enumAttributeTag);

            // Every enum value the attribute can take needs an entry in the dictionary. A missing
            // value throws KeyNotFoundException.
            Units defaultUnitsForValue = _unitsBasedOnEnumValue[_enumAttribute.CurrentValue];
            // The mapped units only give the base unit. Metric entry prefixes are added on top of
            // it.
            units = UnitsUtility.CreateMetricUnitsWithSupportedEntryPrefixes(defaultUnitsForValue);
        }
    }
}
