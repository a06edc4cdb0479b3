using System;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.RFmx.InstrMX;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Defines the extensions to the <see cref="NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute"/> for updating its states.
    /// </summary>
    public static class RFmxAttributeExtensions
    {
        /// <summary>
        /// Updates the <see cref="NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute"/> states on UI.
        /// </summary>
        /// <param name="attributeToUpdate">The driver attribute for which the states should be updated.</param>
        /// <param name="visible">Whether it should be visible or not.</param>
        /// <param name="enabled">Whether it should be enabled or not.</param>
        public static void UpdateState(this NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute attributeToUpdate, bool visible, bool enabled)
        {
            // The Viewable setter is called only when the value actually changes.
            if (attributeToUpdate.Viewable != visible)
            {
                attributeToUpdate.Viewable = visible;
            }

            if (enabled)
            {
                // This is called on every update, so adding or removing the modifier must work
                // even when it is already in the requested state.
                attributeToUpdate.RemoveAccessModifier(AttributeAccessModifier.DisabledControl);
            }
            else
            {
                attributeToUpdate.AddAccessModifier(AttributeAccessModifier.DisabledControl);
            }
        }

        /// <summary>
        /// Update availability property.
        /// </summary>
        /// <param name="attributeToUpdate">Attribute to update</param>
        /// <param name="available">Availability boolean</param>
        public static void UpdateAvailability(this NationalInstruments.InstrumentFramework.RFSigAn.IDriverAttribute attributeToUpdate, bool available)
        {
            if (available)
            {
                attributeToUpdate.RemoveAvailabilityModifierFlag(NationalInstruments.InstrumentFramework.RFSigAn.AvailabilityModifierFlags.ApplicationReasons);
            }
            else
            {
                attributeToUpdate.AddAvailabilityModifierFlag(NationalInstruments.InstrumentFramework.RFSigAn.AvailabilityModifierFlags.ApplicationReasons);
            }
        }

        /// <summary>
        /// Fetch the data for trace attribute and update the attribute availability and value
        /// </summary>
        /// <param name="traceAttribute">Trace attribute on which this method is being called</param>
        /// <param name="fetchDataAction">Action to be used for fetching the data</param>
        /// <returns>True if fetch was successful, false otherwise</returns>
        public static bool TryQueryTrace(this IRFmxTraceAttribute traceAttribute, Action fetchDataAction)
        {
            try
            {
                fetchDataAction();
                return true;
            }
            catch (Exception exception)
            {
                // Only a trace-unavailable error is absorbed: the value is reset to its default
                // and false is returned. Every other exception is rethrown with its original
                // stack.
                if (exception.IsUnavailableTraceException())
                {
                    traceAttribute.ResetValueToDefault();
                    return false;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Check if the attribute is user authored and is available.
        /// </summary>
        /// <param name="attribute">Attribute</param>
        /// <param name="driverOperations">DriverOperations</param>
        /// <param name="selectorStringBuilder">Selector string builder</param>
        /// <returns>Whether the attribute is authored by user.</returns>
        public static bool IsUserAuthored(this IRFmxAttribute attribute, NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, ISelectorStringBuilder selectorStringBuilder)
        {
            // Attributes that are not sent to RFmx, or are unavailable, are never treated as user
            // authored.
            if (attribute.ConfigureToRFmx && attribute.Available)
            {
                var selectorString = selectorStringBuilder.GetSelectorString((IDriverOperations)driverOperations, SelectorStringUtility.QueryDesiredActions);
                // When the driver cannot report authorship, the attribute's own IsAuthored flag is
                // used.
                if (((IDriverOperations)driverOperations).TryGetAttributeAuthorship(selectorString, attribute.Identifier, out var attributeAuthorship))
                {
                   return attributeAuthorship == RFmxInstrMXAttributeAuthor.FromPropertiesOrApis;
                }
                else
                {
                    return attribute.IsAuthored;
                }
            }

            return false;
        }
    }
}
