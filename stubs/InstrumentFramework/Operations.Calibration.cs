// Stand-in for the host framework's self-calibration, de-embedding and port members of the driver-operations contracts.
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.RF.Calibration;
using NationalInstruments.InstrumentFramework.RF.Deembedding;

namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    public partial interface IDriverOperations
    {
        IEnumerable<string> GetAvailablePorts();

        void GetSelectedPorts(out string selectedPorts);

        void LoadSParameterExternalAttenuationTableFromS2pFile(DeembeddingParameters deembeddingParameters);

        void SelectActiveExternalAttenuationTable(string selectorString, string tableName);

        void GetCalibrationPlaneNames(ref string[] calibrationPlaneNames);

        bool GetCalibrationPlaneEnabled(string calibrationPlaneName);

        void EnableCalibrationPlane(string calibrationPlaneName);

        void DisableCalibrationPlane(string calibrationPlaneName);

        void GetExternalAttenuationTableNames(string calibrationPlaneName, string portName, ref string[] externalAttenuationTableNames);

        void GetActiveTableName(string calibrationPlaneName, string portName, out string activeTableName);

        int ConfigureSParameterExternalAttenuationType(string calibrationPlaneName, string portName, long value);

        int GetSParameterExternalAttenuationType(string calibrationPlaneName, string portName, out long value);
    }
}

namespace NationalInstruments.InstrumentFramework.RF.Calibration
{
    public partial interface ISelfCalOperations
    {
        void SelfCalibrate(string source, SelfCalStepsToOmitParameters selfCalStepsToOmitParameters);

        void SelfCalibrateRange(string source, SelfCalStepsToOmitParameters selfCalStepsToOmitParameters, SelfCalRangeParameters selfCalRangeParameters);

        int GetAvailablePaths(ref string[] availablePaths);
    }
}
