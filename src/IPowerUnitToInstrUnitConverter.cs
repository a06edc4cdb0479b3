namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Driver attributes of family for converting <see cref="Converters.PowerUnits"/> to the power unit in underlying instrument's native format.
    /// </summary>
    public interface IPowerUnitToInstrUnitConverter
    {
        /// <summary>
        /// Converts <see cref="Converters.PowerUnits"/> to the power unit in underlying instrument's native format
        /// </summary>
        /// <param name="powerUnit">The power unit value to convert</param>
        /// <returns>Power unit in underlying instrument's native format</returns>
        NationalInstruments.RFmx.InstrMX.RFmxInstrMXPowerUnits ConvertUnit(long powerUnit);
    }
}
