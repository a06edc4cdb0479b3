using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Contains information about an RFmx enum attribute.
    /// The purpose of this class is to associate an RFmx attribute with its selector string specifier. Specifiers are defined
    /// in <see cref="SelectorStringSpecifier"/>.
    /// </summary>
    public class RFmxEnumAttributeInfo : RFmxAttributeInfo
    {
        /// <summary>
        /// Initializes a new instance of <see cref="RFmxEnumAttributeInfo"/>.
        /// </summary>
        /// <param name="identifier">Attribute identifier defined in the native RFmx C API.</param>
        /// <param name="selectorStringSpecifier">The selector string specifier associated with the attrbute.</param>
        /// <param name="attributeTag">The attribute tag.</param>
        /// <param name="supportedEnumValuePairs">The dictionary mapping the supported enum value pairs.</param>
        public RFmxEnumAttributeInfo(int identifier, string selectorStringSpecifier, string attributeTag, Dictionary<long, string> supportedEnumValuePairs)
            : this(identifier, new Dictionary<string, int> { { selectorStringSpecifier, 0 } }, attributeTag, true, supportedEnumValuePairs)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="RFmxEnumAttributeInfo"/>.
        /// </summary>
        /// <param name="selectorStringSpecifier">The selector string specifier associated with the attrbute.</param>
        /// <param name="attributeTag">The attribute tag.</param>
        /// <param name="supportedEnumValuePairs">The dictionary mapping the supported enum value pairs.</param>
        public RFmxEnumAttributeInfo(string selectorStringSpecifier, string attributeTag, Dictionary<long, string> supportedEnumValuePairs)
            : this(0, new Dictionary<string, int> { { selectorStringSpecifier, 0 } }, attributeTag, true, supportedEnumValuePairs)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="RFmxEnumAttributeInfo"/>.
        /// </summary>
        /// <param name="identifier">Attribute identifier defined in the native RFmx C API.</param>
        /// <param name="selectorStringSpecifier">The selector string specifier associated with the attrbute.</param>
        /// <param name="attributeTag">The attribute tag.</param>
        /// <param name="isSupported">Indicates whether the attribute is supported.</param>
        /// <param name="supportedEnumValuePairs">The dictionary mapping the supported enum value pairs.</param>
        public RFmxEnumAttributeInfo(int identifier, string selectorStringSpecifier, string attributeTag, bool isSupported, Dictionary<long, string> supportedEnumValuePairs)
            : this(identifier, new Dictionary<string, int> { { selectorStringSpecifier, 0 } }, attributeTag, isSupported, supportedEnumValuePairs)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="RFmxEnumAttributeInfo"/>.
        /// </summary>
        /// <param name="identifier">Attribute identifier defined in the native RFmx C API.</param>
        /// <param name="selectorString">The selector string specifier associated with the attrbute.</param>
        /// <param name="attributeTag">The attribute tag.</param>
        /// <param name="isSupported">Indicates whether the attribute is supported.</param>
        /// <param name="supportedEnumValuePairs">The dictionary mapping the supported enum value pairs.</param>
        public RFmxEnumAttributeInfo(int identifier, Dictionary<string, int> selectorString, string attributeTag, bool isSupported, Dictionary<long, string> supportedEnumValuePairs)
            : base(identifier, selectorString, attributeTag, isSupported)
        {
            // Stored by reference; a null map is accepted here and passed through unchanged.
            SupportedEnumValuePairs = supportedEnumValuePairs;
        }

        /// <summary>
        /// Dictionary mapping the supported enum integer value to its name.
        /// </summary>
        public Dictionary<long, string> SupportedEnumValuePairs { get; }
    }
}
