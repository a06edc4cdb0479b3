/*
 * Declares an internal attribute that carries a byte array of flags and can be placed once on
 * classes, properties, fields, events, parameters, return values or generic parameters, without
 * being inherited. Warning 1591 is disabled around it and restored after.
 */
#pragma warning disable 1591

namespace System.Runtime.CompilerServices
{
    [global::System.AttributeUsage(
        global::System.AttributeTargets.Class |
        global::System.AttributeTargets.Property |
        global::System.AttributeTargets.Field |
        global::System.AttributeTargets.Event |
        global::System.AttributeTargets.Parameter |
        global::System.AttributeTargets.ReturnValue |
        global::System.AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableAttribute : global::System.Attribute
    {
        /// <summary>
        /// Because the field is readonly, its array reference is fixed after construction, but the
        /// array's elements can still be changed.
        /// </summary>
        public readonly byte[] NullableFlags;

        /// <summary>
        /// Wraps the single byte in a new one-element array.
        /// </summary>
        public NullableAttribute(byte e)
        {
            NullableFlags = new byte[] { e };
        }

        /// <summary>
        /// Stores the caller's array itself, so later changes to that array show through
        /// NullableFlags.
        /// </summary>
        public NullableAttribute(global::System.Byte[] e)
        {
            this.NullableFlags = e;
        }
    }
}

#pragma warning restore 1591
