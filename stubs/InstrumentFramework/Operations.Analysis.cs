// Stand-in for the host framework's driver-operations contract: the analysis-from-file member the host calls.
namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    public partial interface IDriverOperations
    {
        bool TryAnalyzeFromFile(string filePath);
    }
}
