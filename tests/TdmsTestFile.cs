// Test helper: writes a small TDMS file (one segment, one group, one channel of float32 data).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Tests
{
    internal static class TdmsTestFile
    {
        private const uint TypeFloat = 9;
        private const uint TypeDouble = 10;
        private const uint TypeString = 0x20;

        /// <summary>
        /// Writes <paramref name="path"/> (or a segment appended to it) with "/'group'/'channel'" holding <paramref name="data"/>.
        /// Property values must be string or double.
        /// </summary>
        public static void Write(string path, string groupName, string channelName, IDictionary<string, object> channelProperties, float[] data,
            IDictionary<string, object> groupProperties = null, bool append = false)
        {
            var metaData = new MemoryStream();
            using (var writer = new BinaryWriter(metaData, Encoding.UTF8, true))
            {
                writer.Write(2u);                           // objects: group and channel
                WriteString(writer, $"/'{groupName}'");
                writer.Write(0xFFFFFFFFu);                  // the group has no raw data
                WriteProperties(writer, groupProperties ?? new Dictionary<string, object>());
                WriteString(writer, $"/'{groupName}'/'{channelName}'");
                writer.Write(20u);                          // raw data index: type, dimension, count
                writer.Write(TypeFloat);
                writer.Write(1u);
                writer.Write((ulong)data.Length);
                WriteProperties(writer, channelProperties);
            }

            using (var writer = new BinaryWriter(new FileStream(path, append ? FileMode.Append : FileMode.Create)))
            {
                writer.Write(Encoding.ASCII.GetBytes("TDSm"));
                writer.Write((1 << 1) | (1 << 2) | (1 << 3));  // metadata, new object list, raw data
                writer.Write(4713);                             // format version 2.0
                writer.Write((ulong)(metaData.Length + data.Length * sizeof(float)));
                writer.Write((ulong)metaData.Length);
                writer.Write(metaData.ToArray());
                foreach (var value in data)
                {
                    writer.Write(value);
                }
            }
        }

        private static void WriteProperties(BinaryWriter writer, IDictionary<string, object> properties)
        {
            writer.Write((uint)properties.Count);
            foreach (var property in properties)
            {
                WriteString(writer, property.Key);
                if (property.Value is string text)
                {
                    writer.Write(TypeString);
                    WriteString(writer, text);
                }
                else
                {
                    writer.Write(TypeDouble);
                    writer.Write(Convert.ToDouble(property.Value));
                }
            }
        }

        private static void WriteString(BinaryWriter writer, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            writer.Write((uint)bytes.Length);
            writer.Write(bytes);
        }
    }
}
