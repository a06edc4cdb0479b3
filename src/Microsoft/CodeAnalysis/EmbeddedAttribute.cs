/*
 * Declares an empty internal sealed attribute, with warning 1591 disabled only around it.
 */
#pragma warning disable 1591

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : global::System.Attribute
    {
    }
}

#pragma warning restore 1591
