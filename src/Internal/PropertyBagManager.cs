/*
 * Reads and writes properties of one hardware item on the local hardware manager, identified by
 * its GUID. The property bag is fetched once in the constructor and reused. Each write sets the
 * property on that bag, saves the bag back under the GUID, and then asks the manager to refresh
 * that item for the changed tag.
 */
using System;
using NationalInstruments.SystemApi;
using NationalInstruments.SystemApi.Hardware;
using System.Threading.Tasks;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    internal sealed class PropertyBagManager
    {
        private readonly Guid _guid;
        private readonly PropertyBag _devicePropertyBag;
        private readonly HardwareManager _localhostManager = HardwareManager.LocalInstance;

        public PropertyBagManager(Guid guid)
        {
            _guid = guid;
            _devicePropertyBag = _localhostManager.GetItem(_guid);
        }

        public T GetPropertyOrDefault<T>(AttributeTag attributeTag, T defaultValue)
        {
            // Returns defaultValue when the tag is absent; otherwise the stored value is cast to
            // T, which throws if that value is not a T.
            return _devicePropertyBag.ContainsProperty(attributeTag) ?
                GetProperty<T>(attributeTag) :
                defaultValue;
        }
        
        public async Task<int> SetPropertyAsync(AttributeTag tagOfChangedAttribute, uint value)
        {
            return await SetPropertyAsync(tagOfChangedAttribute, new SysProperty(value));
        }

        public async Task<int> SetPropertyAsync(AttributeTag tagOfChangedAttribute, bool value)
        {
            return await SetPropertyAsync(tagOfChangedAttribute, new SysProperty(value));
        }

        /// <summary>
        /// The save's return code is passed back unchanged, and the refresh still runs when the
        /// save reports a nonzero code.
        /// </summary>
        private async Task<int> SetPropertyAsync(AttributeTag tagOfChangedAttribute, SysProperty sysProperty)
        {
            _devicePropertyBag.SetProperty(tagOfChangedAttribute, sysProperty, true);
            int returnCode = Save(_devicePropertyBag);
            await RefreshAttributesAsync(tagOfChangedAttribute);

            return returnCode;
        }

        private int Save(PropertyBag saveBag)
        {
            int returnCode =_localhostManager.SaveItem(_guid, saveBag, null, null, out _, out var outValue);
            string.IsNullOrEmpty(outValue); //Unused warning check removal.
            return returnCode;
        }

        private async Task RefreshAttributesAsync(params AttributeTag[] tagsToRefresh)
        {
            await _localhostManager.RefreshSingleItemAsync(_guid, tagsToRefresh);
        }

        private T GetProperty<T>(AttributeTag attributeTag)
        {
            return (T)_devicePropertyBag.GetProperty(attributeTag).Value;
        }
    }
}
