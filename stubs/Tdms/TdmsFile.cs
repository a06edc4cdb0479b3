// Stand-in for the TDMS file library: a small managed reader of the TDMS binary layout (little-endian, non-interleaved).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace NationalInstruments.Tdms
{
    public enum TdmsFileFormat { Version20, WriteMode_Header }

    public enum TdmsFileAccess { Read }

    public enum TdmsByteOrder { Native }

    /// <summary>
    /// Options for opening a file. This reader only reads and takes the byte order from each
    /// segment's lead-in, so the options do not change how the file is read.
    /// </summary>
    public sealed class TdmsFileOptions
    {
        public TdmsFileOptions(TdmsFileFormat fileFormat, TdmsFileAccess fileAccess, bool flag1, bool flag2, TdmsByteOrder byteOrder)
        {
        }
    }

    /// <summary>
    /// One named property value of a group or channel.
    /// </summary>
    public sealed class TdmsProperty
    {
        private readonly object _value;

        internal TdmsProperty(object value)
        {
            _value = value;
        }

        /// <summary>
        /// Returns the value as T, converting between numeric types (e.g. a float32 read as double).
        /// </summary>
        public T GetValue<T>()
        {
            return _value is T value ? value : (T)Convert.ChangeType(_value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Common part of groups and channels: a name and properties.
    /// </summary>
    public abstract class TdmsObject
    {
        internal readonly Dictionary<string, TdmsProperty> Properties = new Dictionary<string, TdmsProperty>();

        internal TdmsObject(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// Throws KeyNotFoundException when the object has no property of that name.
        /// </summary>
        public TdmsProperty GetProperty(string name)
        {
            if (!Properties.TryGetValue(name, out var property))
            {
                throw new KeyNotFoundException($"TDMS property '{name}' not found on '{Name}'.");
            }
            return property;
        }
    }

    public sealed class TdmsChannelGroup : TdmsObject
    {
        internal readonly List<TdmsChannel> Channels = new List<TdmsChannel>();

        internal TdmsChannelGroup(string name) : base(name)
        {
        }

        public List<TdmsChannel> GetChannels() => new List<TdmsChannel>(Channels);
    }

    public sealed class TdmsChannel : TdmsObject
    {
        // Raw data of the channel: (file position, value count) of each chunk, in file order.
        internal readonly List<(long Position, long Count)> Chunks = new List<(long, long)>();
        private readonly TdmsFile _file;

        internal TdmsChannel(string name, TdmsFile file) : base(name)
        {
            _file = file;
        }

        internal uint DataType { get; set; }
        internal long ValuesPerChunk { get; set; }

        /// <summary>
        /// The "description" property, or an empty string when the channel has none.
        /// </summary>
        public string Description => Properties.TryGetValue("description", out var property) ? property.GetValue<string>() : string.Empty;

        /// <summary>
        /// Reads all values of the channel from every segment, converted to T.
        /// </summary>
        public T[] GetData<T>()
        {
            var values = new List<T>();
            foreach (var (position, count) in Chunks)
            {
                _file.Reader.BaseStream.Position = position;
                for (long i = 0; i < count; i++)
                {
                    values.Add((T)Convert.ChangeType(TdmsFile.ReadValue(_file.Reader, DataType), typeof(T)));
                }
            }
            return values.ToArray();
        }
    }

    public sealed class TdmsFile : IDisposable
    {
        private const int TocMetaData = 1 << 1;
        private const int TocNewObjectList = 1 << 2;
        private const int TocRawData = 1 << 3;
        private const int TocInterleavedData = 1 << 5;
        private const int TocBigEndian = 1 << 6;
        private const int TocDAQmxRawData = 1 << 7;
        private const uint NoRawData = 0xFFFFFFFF;
        private const uint SameRawDataAsBefore = 0;

        private readonly List<TdmsChannelGroup> _groups = new List<TdmsChannelGroup>();
        internal readonly BinaryReader Reader;

        public TdmsFile(string path, TdmsFileOptions options)
        {
            Reader = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read), Encoding.UTF8);
            try
            {
                ReadSegments();
            }
            catch
            {
                Reader.Dispose();
                throw;
            }
        }

        public TdmsChannelGroup GetChannelGroup(string name)
        {
            return _groups.Find(group => group.Name == name) ?? throw new KeyNotFoundException($"TDMS channel group '{name}' not found.");
        }

        public List<TdmsChannelGroup> GetChannelGroups() => new List<TdmsChannelGroup>(_groups);

        public void Dispose() => Reader.Dispose();

        private void ReadSegments()
        {
            var stream = Reader.BaseStream;
            var activeChannels = new List<TdmsChannel>();
            while (stream.Length - stream.Position >= 28)
            {
                if (Encoding.ASCII.GetString(Reader.ReadBytes(4)) != "TDSm")
                {
                    throw new InvalidDataException("Not a TDMS segment: the lead-in tag is missing.");
                }
                int toc = Reader.ReadInt32();
                Reader.ReadInt32(); // version
                ulong nextSegmentOffset = Reader.ReadUInt64();
                long rawDataOffset = (long)Reader.ReadUInt64();
                long segmentStart = stream.Position;
                // A segment flagged big-endian, interleaved or DAQmx raw data throws
                // NotSupportedException here, and that aborts opening the whole file. The TDMS
                // library reads each of these layouts of its own format.
                if ((toc & (TocBigEndian | TocInterleavedData | TocDAQmxRawData)) != 0)
                {
                    throw new NotSupportedException("Only little-endian, non-interleaved TDMS data is supported.");
                }
                // An unfinished last segment has an offset of all ones and runs to the end of the file.
                long segmentEnd = nextSegmentOffset == ulong.MaxValue ? stream.Length : segmentStart + (long)nextSegmentOffset;
                if ((toc & TocMetaData) != 0)
                {
                    ReadMetaData(activeChannels, (toc & TocNewObjectList) != 0);
                }
                if ((toc & TocRawData) != 0)
                {
                    AddChunks(activeChannels, segmentStart + rawDataOffset, segmentEnd);
                }
                stream.Position = segmentEnd;
            }
        }

        private void ReadMetaData(List<TdmsChannel> activeChannels, bool newObjectList)
        {
            if (newObjectList)
            {
                activeChannels.Clear();
            }
            uint objectCount = Reader.ReadUInt32();
            for (uint i = 0; i < objectCount; i++)
            {
                var names = ParsePath(ReadString(Reader));
                TdmsObject tdmsObject = null;
                if (names.Count >= 1)
                {
                    var group = _groups.Find(g => g.Name == names[0]);
                    if (group == null)
                    {
                        group = new TdmsChannelGroup(names[0]);
                        _groups.Add(group);
                    }
                    tdmsObject = group;
                    if (names.Count == 2)
                    {
                        var channel = group.Channels.Find(c => c.Name == names[1]);
                        if (channel == null)
                        {
                            channel = new TdmsChannel(names[1], this);
                            group.Channels.Add(channel);
                        }
                        tdmsObject = channel;
                    }
                }
                uint rawDataIndex = Reader.ReadUInt32();
                if (tdmsObject is TdmsChannel dataChannel)
                {
                    if (rawDataIndex == NoRawData)
                    {
                        activeChannels.Remove(dataChannel);
                    }
                    else
                    {
                        if (rawDataIndex != SameRawDataAsBefore)
                        {
                            dataChannel.DataType = Reader.ReadUInt32();
                            Reader.ReadUInt32(); // array dimension, always 1
                            dataChannel.ValuesPerChunk = (long)Reader.ReadUInt64();
                            if (rawDataIndex > 20)
                            {
                                Reader.ReadUInt64(); // total size, only given for strings
                            }
                        }
                        if (!activeChannels.Contains(dataChannel))
                        {
                            activeChannels.Add(dataChannel);
                        }
                    }
                }
                else if (rawDataIndex != NoRawData && rawDataIndex != SameRawDataAsBefore)
                {
                    Reader.ReadBytes((int)rawDataIndex - 4);
                }
                uint propertyCount = Reader.ReadUInt32();
                for (uint p = 0; p < propertyCount; p++)
                {
                    string name = ReadString(Reader);
                    object value = ReadValue(Reader, Reader.ReadUInt32());
                    if (tdmsObject != null)
                    {
                        tdmsObject.Properties[name] = new TdmsProperty(value);
                    }
                }
            }
        }

        private static void AddChunks(List<TdmsChannel> activeChannels, long rawDataStart, long segmentEnd)
        {
            long chunkSize = 0;
            foreach (var channel in activeChannels)
            {
                chunkSize += channel.ValuesPerChunk * TypeSize(channel.DataType);
            }
            long position = rawDataStart;
            while (chunkSize > 0 && position + chunkSize <= segmentEnd)
            {
                foreach (var channel in activeChannels)
                {
                    channel.Chunks.Add((position, channel.ValuesPerChunk));
                    position += channel.ValuesPerChunk * TypeSize(channel.DataType);
                }
            }
        }

        // Splits "/'group'/'channel'" into its names; a quote inside a name is written twice.
        private static List<string> ParsePath(string path)
        {
            return Regex.Matches(path, "/'((?:[^']|'')*)'").Select(match => match.Groups[1].Value.Replace("''", "'")).ToList();
        }

        private static string ReadString(BinaryReader reader)
        {
            return Encoding.UTF8.GetString(reader.ReadBytes((int)reader.ReadUInt32()));
        }

        /// <summary>
        /// String channels (type 0x20) have no size in this switch. So AddChunks throws
        /// NotSupportedException for any segment whose raw data includes a string channel, whereas
        /// the TDMS library reads string channels.
        /// </summary>
        private static int TypeSize(uint dataType)
        {
            switch (dataType)
            {
                case 1: case 5: case 0x21: return 1;
                case 2: case 6: return 2;
                case 3: case 7: case 9: return 4;
                case 4: case 8: case 10: return 8;
                case 0x44: return 16;
                default: throw new NotSupportedException($"TDMS raw data type 0x{dataType:X} is not supported.");
            }
        }

        internal static object ReadValue(BinaryReader reader, uint dataType)
        {
            switch (dataType)
            {
                case 1: return reader.ReadSByte();
                case 2: return reader.ReadInt16();
                case 3: return reader.ReadInt32();
                case 4: return reader.ReadInt64();
                case 5: return reader.ReadByte();
                case 6: return reader.ReadUInt16();
                case 7: return reader.ReadUInt32();
                case 8: return reader.ReadUInt64();
                case 9: return reader.ReadSingle();
                case 10: return reader.ReadDouble();
                case 0x20: return ReadString(reader);
                case 0x21: return reader.ReadByte() != 0;
                case 0x44:
                    // Fractions of a second (2^-64 units), then whole seconds since 1904-01-01 UTC.
                    ulong fraction = reader.ReadUInt64();
                    long seconds = reader.ReadInt64();
                    return new DateTime(1904, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds + fraction / 18446744073709551616.0);
                default: throw new NotSupportedException($"TDMS data type 0x{dataType:X} is not supported.");
            }
        }
    }
}
