using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Contains information about an RFmx attribute.
    /// The purpose of this class is to associate an RFmx attribute with its selector string specifier. Specifiers are defined
    /// in <see cref="SelectorStringSpecifier"/>.
    /// </summary>
    public class RFmxAttributeInfo
    {
        /// <summary>
        /// Initializes a new instance of <see cref="RFmxAttributeInfo"/>.
        /// </summary>
        /// <param name="identifier">Attribute identifier defined in the native RFmx C API.</param>
        /// <param name="selectorStringSpecifier">The selector string specifier associated with the attrbute.</param>
        /// <param name="attributeTag">The attribute tag.</param>
        public RFmxAttributeInfo(int identifier, string selectorStringSpecifier, string attributeTag)
            : this(identifier, new Dictionary<string, int> { { selectorStringSpecifier , 0 } }, attributeTag, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="RFmxAttributeInfo"/>.
        /// </summary>
        /// <param name="selectorStringSpecifier">The selector string specifier associated with the attrbute.</param>
        /// <param name="attributeTag">The attribute tag.</param>
        public RFmxAttributeInfo(string selectorStringSpecifier, string attributeTag)
            : this(0, new Dictionary<string, int> { { selectorStringSpecifier, 0 } }, attributeTag, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="RFmxAttributeInfo"/>.
        /// </summary>
        /// <param name="identifier">Attribute identifier defined in the native RFmx C API.</param>
        /// <param name="selectorStringSpecifier">The selector string specifier associated with the attrbute.</param>
        /// <param name="attributeTag">The attribute tag.</param>
        /// <param name="isSupported">Indicates whether the attribute is supported.</param>
        public RFmxAttributeInfo(int identifier, string selectorStringSpecifier, string attributeTag, bool isSupported)
            : this(identifier, new Dictionary<string, int> { { selectorStringSpecifier, 0 } }, attributeTag, isSupported)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="RFmxAttributeInfo"/>.
        /// </summary>
        /// <param name="identifier">Attribute identifier defined in the native RFmx C API.</param>
        /// <param name="selectorString">The selector string specifier associated with the attrbute.</param>
        /// <param name="attributeTag">The attribute tag.</param>
        /// <param name="isSupported">Indicates whether the attribute is supported.</param>
        public RFmxAttributeInfo(int identifier, Dictionary<string, int> selectorString, string attributeTag, bool isSupported)
        {
            // Every other constructor funnels into this one, so the single-specifier overloads all
            // end up with a dictionary holding that specifier mapped to index 0.
            Identifier = identifier;
            // The dictionary is stored by reference, not copied; a caller that mutates it
            // afterwards changes this attribute's selector string too.
            SelectorString = selectorString;
            AttributeTag = attributeTag;
            // The overloads without an isSupported argument always pass true, so only this path
            // and the four-argument string overload can mark an attribute unsupported.
            IsSupported = isSupported;
        }

        /// <summary>
        /// Attribute Identifier defined in the native RFmx C API.
        /// </summary>
        public int Identifier { get; }

        /// <summary>
        /// The selector string associated with the attribute.
        /// </summary>
        public Dictionary<string, int> SelectorString { get; }

        /// <summary>
        /// The attribute tag.
        /// </summary>
        public string AttributeTag { get; }

        /// <summary>
        /// Indicates whether the attribute is supported.
        /// </summary>
        public bool IsSupported { get; }
    }
}
