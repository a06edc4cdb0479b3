// Stand-in for the hardware registry API: an in-memory registry of devices that the host or a test fills.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.SystemApi.Core;

namespace NationalInstruments.SystemApi
{
    /// <summary>
    /// Identifies one registry property. The numbers of the named tags are this stand-in's own choice.
    /// </summary>
    public readonly struct AttributeTag
    {
        private readonly int _value;

        public AttributeTag(int value)
        {
            _value = value;
        }

        public static AttributeTag DriverProgName0 { get; } = new AttributeTag(0x11001000);
        public static AttributeTag DriverUserAlias0 { get; } = new AttributeTag(0x11002000);
        public static AttributeTag DriverItemName0 { get; } = new AttributeTag(0x11003000);
        public static AttributeTag ProvidesLinkName { get; } = new AttributeTag(0x11004000);
        public static AttributeTag ConnectsToLinkName { get; } = new AttributeTag(0x11005000);
        public static AttributeTag ModelName { get; } = new AttributeTag(0x11006000);
        public static AttributeTag ModelNumber { get; } = new AttributeTag(0x11007000);
        public static AttributeTag SerialNumber { get; } = new AttributeTag(0x11008000);

        public static explicit operator AttributeTag(int value) => new AttributeTag(value);
    }

    /// <summary>
    /// One property value. A property that a bag does not hold reads as a SysProperty with a null value.
    /// </summary>
    public sealed class SysProperty
    {
        public SysProperty(uint value) : this((object)value)
        {
        }

        public SysProperty(bool value) : this((object)value)
        {
        }

        public SysProperty(string value) : this((object)value)
        {
        }

        internal SysProperty(object value)
        {
            Value = value;
        }

        public object Value { get; }

        public static explicit operator string(SysProperty property) => property?.Value?.ToString();

        public static explicit operator uint(SysProperty property) => Convert.ToUInt32(property?.Value);

        public static bool operator ==(SysProperty property, string text) => Equals((string)property, text);

        public static bool operator !=(SysProperty property, string text) => !(property == text);

        /// <summary>
        /// Compares values: with another SysProperty, or directly with a plain value such as a string.
        /// </summary>
        public override bool Equals(object obj) => Equals(Value, obj is SysProperty other ? other.Value : obj);

        public override int GetHashCode() => Value?.GetHashCode() ?? 0;

        public override string ToString() => Value?.ToString() ?? string.Empty;
    }
}

namespace NationalInstruments.SystemApi.Core
{
    /// <summary>
    /// Return codes of <see cref="Hardware.HardwareManager.SaveItem"/>.
    /// </summary>
    public static class SystemApiStatus
    {
        public const int Success = 0;
        public const int ItemNotFound = -1;
    }
}

namespace NationalInstruments.SystemApi.Hardware
{
    /// <summary>
    /// The properties of one registry item.
    /// </summary>
    public sealed class PropertyBag
    {
        private readonly Dictionary<AttributeTag, SysProperty> _properties = new Dictionary<AttributeTag, SysProperty>();

        public bool ContainsProperty(AttributeTag tag) => _properties.ContainsKey(tag);

        public SysProperty GetProperty(AttributeTag tag) => GetPropertyOrDefault(tag, null);

        public SysProperty GetPropertyOrDefault(AttributeTag tag, object defaultValue)
        {
            return _properties.TryGetValue(tag, out var property) ? property : new SysProperty(defaultValue);
        }

        /// <summary>
        /// Sets the property; an existing value is kept when <paramref name="replace"/> is false.
        /// </summary>
        public void SetProperty(AttributeTag tag, SysProperty property, bool replace)
        {
            if (replace || !_properties.ContainsKey(tag))
            {
                _properties[tag] = property;
            }
        }

        internal PropertyBag Copy()
        {
            var copy = new PropertyBag();
            foreach (var pair in _properties)
            {
                copy._properties.Add(pair.Key, pair.Value);
            }
            return copy;
        }
    }

    /// <summary>
    /// The registry. Items are kept in the order they were added; readers get copies, and
    /// <see cref="SaveItem"/> stores a bag back.
    /// </summary>
    public sealed class HardwareManager
    {
        private readonly Dictionary<Guid, PropertyBag> _items = new Dictionary<Guid, PropertyBag>();

        public static HardwareManager LocalInstance { get; } = new HardwareManager();

        /// <summary>
        /// The registry is in memory, so it is always refreshed.
        /// </summary>
        public Task RefreshAllTask => Task.CompletedTask;

        /// <summary>
        /// Adds or replaces a device. This is how a host or a test fills the registry.
        /// </summary>
        public void AddItem(Guid id, PropertyBag bag)
        {
            lock (_items)
            {
                _items[id] = bag.Copy();
            }
        }

        public void ForEachItem(Action<Guid, PropertyBag> action)
        {
            ForEachItem(bag => true, action);
        }

        public void ForEachItem(Func<PropertyBag, bool> filter, Action<Guid, PropertyBag> action)
        {
            List<KeyValuePair<Guid, PropertyBag>> items;
            lock (_items)
            {
                items = _items.Select(item => new KeyValuePair<Guid, PropertyBag>(item.Key, item.Value.Copy())).ToList();
            }
            foreach (var item in items.Where(item => filter(item.Value)))
            {
                action(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Returns a copy of the item's properties; an unknown id (Guid.Empty too) gives an empty bag.
        /// </summary>
        public PropertyBag GetItem(Guid id)
        {
            lock (_items)
            {
                return _items.TryGetValue(id, out var bag) ? bag.Copy() : new PropertyBag();
            }
        }

        /// <summary>
        /// Stores the bag as the item's properties. Only items already in the registry can be saved.
        /// </summary>
        public int SaveItem(Guid id, PropertyBag bag, object unused1, object unused2, out int detailCode, out string message)
        {
            lock (_items)
            {
                if (!_items.ContainsKey(id))
                {
                    detailCode = SystemApiStatus.ItemNotFound;
                    message = $"No hardware item with id {id}.";
                    return SystemApiStatus.ItemNotFound;
                }
                _items[id] = bag.Copy();
                detailCode = SystemApiStatus.Success;
                message = string.Empty;
                return SystemApiStatus.Success;
            }
        }

        /// <summary>
        /// Nothing to refresh: saved values are already in the registry.
        /// </summary>
        public Task RefreshSingleItemAsync(Guid id, params AttributeTag[] tags) => Task.CompletedTask;
    }
}
