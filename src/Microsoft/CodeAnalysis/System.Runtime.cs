/*
 * Declares two internal attributes: an empty marker attribute, and one that holds a byte array of
 * nullability flags and can be placed on classes, members, parameters, return values and generic
 * parameters.
 */
namespace Microsoft.CodeAnalysis
{
    using global::System;

    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
namespace System.Runtime.CompilerServices
{
    using global::System;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        /// <summary>
        /// Wraps one flag in a one-element array, so both constructors expose the flags the same
        /// way.
        /// </summary>
        public NullableAttribute(byte flag)
        {
            NullableFlags = new[] { flag };
        }

        public NullableAttribute(byte[] flags)
        {
            // Keeps a reference to the caller's array rather than a copy.
            NullableFlags = flags;
        }
    }
}
