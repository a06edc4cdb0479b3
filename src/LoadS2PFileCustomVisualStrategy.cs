/*
 * Holds the deferred action behind the load S2P file button. ToExecute is null until Initialize
 * captures its arguments, and running the action then opens the de-embedding popup with them.
 */
using System;
using NationalInstruments.InstrumentFramework.RF;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    internal sealed class LoadS2PFileCustomVisualStrategy : NationalInstruments.InstrumentFramework.RFSigAn.ActionAttributeCustomVisualStrategy
    {
        private Action _toExecute;
        public override Action ToExecute => this._toExecute;

        public void Initialize(NationalInstruments.InstrumentFramework.RFSigAn.EnumAttribute<NationalInstruments.InstrumentFramework.RF.Port> selectedPortAttribute, NationalInstruments.InstrumentFramework.RFSigAn.EnumAttribute<string> activeTableNameAttribute, NationalInstruments.InstrumentFramework.RFSigAn.ISettingsPanelBuilder settingsPanelBuilder, bool isInterpolationTypeSupported)
        {
            // Each call replaces any earlier action.
            _toExecute = () =>
            {
                settingsPanelBuilder.CreateDeembeddingPopup(selectedPortAttribute, activeTableNameAttribute, isInterpolationTypeSupported);
            };
        }
    }
}
