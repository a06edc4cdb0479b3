namespace NationalInstruments.InstrumentFramework.RFmx.Mode
{
    /// <summary>
    /// Interface for getting a specific <see cref="IModeFactory"/>
    /// </summary>
    public interface IModeFactories
    {
        /// <summary>
        /// Retrieves a mode from its name.
        /// </summary>
        /// <param name="modeName">The name of the mode such as "NR".</param>
        IModeFactory GetModeFactory(string modeName);

        /// <summary>
        /// Retrieves all available modes.
        /// </summary>
        System.Collections.Generic.IEnumerable<string> GetAvailableModes();

        /// <summary>
        /// Retrieves the name of the defined mode.
        /// </summary>
        string GetModeFactoryName(NationalInstruments.RFmx.InstrMX.RFmxInstrMXPersonalities modeID);

        /// <summary>
        /// Retrieves the ID of the defined mode.
        /// </summary>
        NationalInstruments.RFmx.InstrMX.RFmxInstrMXPersonalities GetModeFactoryID(string modeName);

        /// <summary>
        /// Retrieves the display name of the defined mode.
        /// </summary>
        string GetModeFactoryDisplayName(string modeName);

        /// <summary>
        /// Retrieves the short display name of the defined mode.
        /// </summary>
        string GetModeFactoryShortDisplayName(string mode);
    }
}
