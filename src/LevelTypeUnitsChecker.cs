using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Instance of UnitsChecker
    /// Generates Units based on LevelType attribute
    /// </summary>
    public sealed class LevelTypeUnitsChecker : EnumValueBasedUnitsChecker<long>
    {
        /// <summary>
        /// Construct LevelType units checker
        /// </summary>
        /// <param name="levelTypeTag">driver attribute tag corresponding to LevelType units</param>
        public LevelTypeUnitsChecker(string levelTypeTag) : base(levelTypeTag, new Dictionary<long, Units>
        {
            {  0, Units.Decibel },
            {  1, Units.RootMeanSquare }
        })
        {

        }
    }
}
