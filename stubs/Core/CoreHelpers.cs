// Stand-in for the host's core helpers (logging, argument checks, preferences, event sources, paths, enumerable and string helpers), composition host and feature toggles.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.IO;
using System.Linq;
using System.Threading;

namespace NationalInstruments
{
    public static class EnumerableHelper
    {
        public static IEnumerable<T> ToEnumerable<T>(this T item)
        {
            yield return item;
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }
    }

    public static class DictionaryHelper
    {
        /// <summary>Adds every entry; a key already there throws, as Add does.</summary>
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<KeyValuePair<TKey, TValue>> entries)
        {
            foreach (var entry in entries)
            {
                dictionary.Add(entry.Key, entry.Value);
            }
        }

        /// <summary>Adds each entry whose key is not in the dictionary yet; the first entry for a key wins.</summary>
        public static void AddRangeIfNew<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<KeyValuePair<TKey, TValue>> entries)
        {
            foreach (var entry in entries)
            {
                if (!dictionary.ContainsKey(entry.Key))
                {
                    dictionary.Add(entry.Key, entry.Value);
                }
            }
        }
    }

    public static class StringUtilities
    {
        public static string RemoveAllWhiteSpace(string value) => new string(value.Where(character => !char.IsWhiteSpace(character)).ToArray());

        /// <summary>Replaces the first occurrence of the match, wherever it is; the text is unchanged when there is none.</summary>
        public static string ReplaceFirstMatch(this string value, string match, string replacement)
        {
            var index = string.IsNullOrEmpty(match) ? -1 : value.IndexOf(match, StringComparison.Ordinal);
            return index < 0 ? value : value.Substring(0, index) + replacement + value.Substring(index + match.Length);
        }
    }
}

namespace NationalInstruments.Core
{
    /// <summary>The host log: entries are kept in a list.</summary>
    public static class Log
    {
        private static readonly List<string> _entries = new List<string>();

        public static IReadOnlyList<string> Entries
        {
            get
            {
                lock (_entries)
                {
                    return _entries.ToList();
                }
            }
        }

        public static void LogError(Exception exception, string message) => LogError(0, exception, message);

        public static void LogError(int code, Exception exception, string message) => Add($"Error {code}: {message}: {exception?.Message}");

        public static void ReportErrorInternal(string message) => Add("Internal error: " + message);

        private static void Add(string entry)
        {
            lock (_entries)
            {
                _entries.Add(entry);
            }
        }
    }

    /// <summary>The project calls this both as a plain static (also through "using static") and as an extension, so there are two classes.</summary>
    public static class ExceptionHelper
    {
        /// <summary>False for the exceptions a process cannot recover from.</summary>
        public static bool ShouldExceptionBeCaught(Exception exception)
            => !(exception is OutOfMemoryException || exception is StackOverflowException || exception is AccessViolationException
                 || exception is ThreadAbortException || exception is InvalidProgramException);
    }

    public static class ExceptionHelperExtensions
    {
        public static bool ShouldExceptionBeCaught(this Exception exception) => ExceptionHelper.ShouldExceptionBeCaught(exception);
    }

    public static class Verifier
    {
        public static void VerifyArgumentIsNotNull(object argument, string argumentName)
        {
            if (argument == null)
            {
                throw new ArgumentNullException(argumentName);
            }
        }
    }

    /// <summary>The host's preferences; none is stored here, so each read gives its default.</summary>
    public static class PreferencesHelper
    {
        public static string GetPreference(object context, string name, string defaultValue) => defaultValue;
    }

    public interface IEventSourceProvider
    {
        string EventSourceName { get; }
    }

    public abstract class EventSourceBase : EventSource
    {
        protected EventSourceBase()
        {
        }
    }
}

namespace NationalInstruments.Core.IO
{
    public static class LongPath
    {
        public static string GetExtension(string path) => Path.GetExtension(path);

        public static string GetFullPath(string path) => Path.GetFullPath(path);
    }
}

namespace NationalInstruments.Composition
{
    public interface ICompositionHost
    {
        T GetSharedExportedValue<T>();
    }

    /// <summary>The host's shared values by type; the host registers each one.</summary>
    public sealed class CompositionHost : ICompositionHost
    {
        private readonly ConcurrentDictionary<Type, object> _values = new ConcurrentDictionary<Type, object>();

        public void Register<T>(T value) => _values[typeof(T)] = value;

        public T GetSharedExportedValue<T>()
            => _values.TryGetValue(typeof(T), out var value)
                ? (T)value
                : throw new InvalidOperationException($"No shared value of type {typeof(T).Name} is registered.");
    }
}

namespace NationalInstruments.FeatureToggles
{
    /// <summary>Feature toggles by name: off unless the host turns one on.</summary>
    public static class FeatureToggleSupport
    {
        private static readonly ConcurrentDictionary<string, bool> _toggles = new ConcurrentDictionary<string, bool>();

        public static bool IsFeatureEnabled(string featureToggle) => _toggles.TryGetValue(featureToggle, out var enabled) && enabled;

        public static void SetFeatureEnabled(string featureToggle, bool enabled) => _toggles[featureToggle] = enabled;
    }

    public static class IFRFSigAnFeatureToggles
    {
        public const string RFmx240Features = "InstrumentFramework.RFSigAn.FeatureToggle.RFmx240Features";
        public const string RFmxSM2Features = "InstrumentFramework.RFSigAn.FeatureToggle.RFmxSM2Features";
        public const string FixedMarker = "InstrumentFramework.RFSigAn.FeatureToggle.FixedMarker";

        public static bool AreRFmx240FeaturesEnabled => FeatureToggleSupport.IsFeatureEnabled(RFmx240Features);

        public static bool AreRFmxSM2FeaturesEnabled => FeatureToggleSupport.IsFeatureEnabled(RFmxSM2Features);

        public static bool IsFixedMarkerEnabled => FeatureToggleSupport.IsFeatureEnabled(FixedMarker);
    }

    public static class IFConvertersFeatureToggles
    {
        public const string DisableDriverVersionChecks = "InstrumentFramework.Converters.FeatureToggle.DisableDriverVersionChecks";
        public const string ShowUnsupportedRemoteRFProtocols = "InstrumentFramework.Converters.FeatureToggle.ShowUnsupportedRemoteRFProtocols";

        public static bool IsDisableDriverVersionChecksEnabled => FeatureToggleSupport.IsFeatureEnabled(DisableDriverVersionChecks);

        public static bool IsShowUnsupportedRemoteRFProtocolsEnabled => FeatureToggleSupport.IsFeatureEnabled(ShowUnsupportedRemoteRFProtocols);
    }
}
