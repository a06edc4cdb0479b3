/*
 * Two visibility states, and default(Visibility) is Hidden because it holds 0.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public enum Visibility
    {
        Hidden = 0,

        Visible = 1,
    }
}
