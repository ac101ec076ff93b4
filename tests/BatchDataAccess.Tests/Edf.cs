using System;
using System.IO;
using System.Text;

namespace BatchDataAccess.Tests
{
    /// <summary>
    /// Writes EDF files: the 512-byte header (name, editor id, modify time, table of sections), then the sections.
    /// </summary>
    internal static class Edf
    {
        /// <summary>
        /// Builds a record of the given size with values at the given offsets (strings as ASCII, numbers little-endian)
        /// </summary>
        /// <param name="size">Record size</param>
        /// <param name="offsetsAndValues">Offset, value, offset, value...</param>
        /// <returns>The record</returns>
        public static byte[] Record(int size, params object[] offsetsAndValues)
        {
            // The array starts zero-filled, so bytes no pair sets stay 0. A string shorter than
            // its field is followed by zero bytes.
            byte[] record = new byte[size];
            for (int i = 0; i < offsetsAndValues.Length; i += 2)
            {
                object value = offsetsAndValues[i + 1];
                // Any value that is not a string, byte or ushort is unboxed as uint. A boxed int
                // throws InvalidCastException here, which is why callers pass (uint)(int) or
                // (ushort) casts.
                byte[] bytes = (value is string) ? Encoding.ASCII.GetBytes((string)value)
                    : (value is byte) ? new byte[] { (byte)value }
                    : (value is ushort) ? BitConverter.GetBytes((ushort)value)
                    : BitConverter.GetBytes((uint)value);
                // The values are not checked against each other. A string longer than its field
                // overwrites the next field, and one running past the end of the record throws
                // ArgumentException.
                bytes.CopyTo(record, (int)offsetsAndValues[i]);
            }

            return record;
        }

        /// <summary>
        /// Writes an EDF file
        /// </summary>
        /// <param name="path">File path</param>
        /// <param name="fileName">Name in the header (file kind)</param>
        /// <param name="editorId">Editor id in the header (file kind)</param>
        /// <param name="modifyTime">Modify time, seconds since 1970</param>
        /// <param name="sections">Item name, pitch, records (byte[][]), item name, pitch, records...</param>
        public static void Write(string path, string fileName, uint editorId, uint modifyTime, params object[] sections)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (MemoryStream body = new MemoryStream())
            {
                // Header layout: name at 0, editor id at 12, modify time at 52. The section table
                // starts at 64.
                byte[] header = Record(512, 0, fileName, 12, editorId, 52, modifyTime);
                for (int i = 0; i < sections.Length; i += 3)
                {
                    byte[][] records = (byte[][])sections[i + 2];
                    // Each table entry is 16 bytes: name, absolute offset of the first record (512
                    // plus the bytes already in the body), record count and pitch. For example,
                    // one 512-byte record in the first section puts the second section at 1024.
                    // Since i steps by 3, entry k lands at 64 + 16k. The table holds 28 entries
                    // before CopyTo runs past the header.
                    Record(16, 0, (string)sections[i], 4, (uint)(512 + body.Length), 8, (uint)records.Length, 12, (uint)(int)sections[i + 1])
                        .CopyTo(header, 64 + (16 * i / 3));
                    foreach (byte[] record in records)
                    {
                        body.Write(record, 0, record.Length);
                    }
                }

                // The header goes first and the body straight after it, so the offsets counted
                // from 512 hold.
                using (FileStream file = File.Create(path))
                {
                    file.Write(header, 0, header.Length);
                    body.WriteTo(file);
                }
            }
        }
    }
}
