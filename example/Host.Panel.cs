/*
 * Adds the panel command, which has the mode's settings panel create its view-model attributes
 * through a SettingsPanelBuilder and prints the tags or labels of each tier, group and popup
 * recorded. It needs an enabled mode, since _mode and _attributes come from `mode`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace Example
{
    public sealed partial class Host
    {
        static partial void AddPanelCommands(Dictionary<string, Action<Host, string[]>> commands)
        {
            commands.Add("panel", (host, args) => host.Panel());
        }

        /// <summary>Lays out the mode's settings panel through a recording builder and prints it.</summary>
        private void Panel()
        {
            var panel = _device.CreateModeManager().CreateModeSettingsPanel(_mode);
            var builder = new SettingsPanelBuilder();
            // Collection attributes can repeat a tag, so attributes are grouped by tag and the
            // first kept, where ToDictionary alone would throw on a duplicate key.
            var byTag = _attributes.GroupBy(attribute => attribute.Tag).ToDictionary(group => group.Key, group => group.First());
            var collections = _collections.ToDictionary(collection => collection.IndexAttribute.Tag);
            CheckState();

            PrintRow("tier 1", panel.CreateInstrumentTier1ViewModelAttributes(builder, byTag));
            var (header, signal) = panel.CreateSignalTier1ViewModelAttributes(builder, byTag);
            PrintRow("tier 1 signal", new[] { header }.Concat(signal));
            PrintRow("tier 1 limited configuration change", panel.CreateLimitedConfigurationChangeViewModelAttribute(builder, byTag));
            // The creator delegates are invoked at once so the builder records their groups.
            panel.CreateInstrumentTier2ViewModelAttributeListCreatorDelegate(builder, byTag, collections)();
            panel.CreateTriggerTier2ViewModelAttributeListCreatorDelegate(builder, byTag)();
            // The load-S2P button's action runs only when the attribute exists, is an
            // ActionAttribute and has a custom strategy with an action.
            var loadS2PFileButton = byTag.GetValueOrDefault("DeembeddingLoadS2PFileActionButton") as ActionAttribute;
            (loadS2PFileButton?.CustomVisualStrategy as ActionAttributeCustomVisualStrategy)?.ToExecute?.Invoke();
            foreach (var item in panel.CreateAdditionalModeTierTwoListItems(builder, byTag, collections))
            {
                _output.WriteLine($"tier 2 item {item.Title}");
                item.CreateViewModelAttributes();
            }

            foreach (var group in builder.Groups)
            {
                PrintRow($"group {group.Label}", group.Children);
            }

            builder.Popups.ForEach(popup => _output.WriteLine($"de-embedding popup {popup}"));
        }

        /// <summary>
        /// Null attributes are skipped; each entry shows the driver attribute's tag when it wraps
        /// one, else its label.
        /// </summary>
        private void PrintRow(string name, IEnumerable<IViewModelAttribute> attributes)
            => _output.WriteLine($"{name}: {string.Join(", ", attributes.Where(attribute => attribute != null).Select(attribute => ((attribute as ViewModelAttribute)?.Attribute as IDriverAttribute)?.Tag ?? attribute.Label))}");
    }
}
