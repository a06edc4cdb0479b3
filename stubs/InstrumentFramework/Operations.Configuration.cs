// Stand-in for the host framework's driver-operations contract: the configuration-file and revert members the host calls.
namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    public partial interface IDriverOperations
    {
        int ImportConfigurationFile(string filePath, out string sfpOnlyAttributesString);

        void SaveAllForRevert(string filePath);

        void LoadAllForRevert(string filePath);

        ISessionConfiguration GetSessionConfiguration();
    }
}
