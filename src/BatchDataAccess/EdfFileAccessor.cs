/*
 * Reads packed binary EDF files into structs. GetSpecifiedContent reads the header at offset 0
 * with ReadStruct, looks up a named entry among the header's content elements and returns that
 * content's raw bytes, which callers can turn into record structs through Deserialize.
 * UintToDatetime turns stored second counts into DateTime values.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using Welbetor.IA.iPCS.Platform.Infra.Common;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    class EdfFileAccessor
    {
        #region Generic File Access
        /// <summary>
        /// Seeks to an absolute offset and reads Marshal.SizeOf(T) bytes; if the stream ends early,
        /// the unread tail of the buffer stays zero.
        /// </summary>
        public static T ReadStruct<T>(Stream fileStream, uint offset)
        {
            byte[] bytes = new byte[Marshal.SizeOf(typeof(T))];

            fileStream.Seek(offset, SeekOrigin.Begin);
            fileStream.Read(bytes, 0, Marshal.SizeOf(typeof(T)));
            return Deserialize<T>(ref bytes);
        }

        public static T Deserialize<T>(ref byte[] bytes)
        {
            // Pinning keeps the array fixed while PtrToStructure copies from its address; the
            // handle is freed once the copy is made.
            GCHandle gch = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            T temp = (T)Marshal.PtrToStructure(gch.AddrOfPinnedObject(), typeof(T));
            gch.Free();

            return temp;
        }

        public static byte[] GetSpecifiedContent(FileStream handle, string contentName)
        {
            byte[] content = null;
            if (handle == null || String.IsNullOrEmpty(contentName))
            {
                return content;
            }

            EdfFileHeader header = new EdfFileHeader();

            try
            {
                header = ReadStruct<EdfFileHeader>(handle, 0);
            }
            catch (Exception ex)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex.Message);
                return content;
            }

            bool isFounded = false;
            // Only the first element whose NUL-trimmed name equals contentName exactly is used;
            // later duplicates are ignored.
            foreach (EdfFileHeaderContentElement element in header.Contents)
            {
                if (element.Item != contentName)
                {
                    continue;
                }

                isFounded = true;
                // Size is record count times record size; for example, 10 records of 32 bytes give
                // a 320-byte buffer.
                content = new byte[element.Number * element.Pitch];

                try
                {
                    handle.Seek(element.Offset, SeekOrigin.Begin);
                    // A short read or any exception yields null, so callers get either the whole
                    // content or nothing.
                    if (handle.Read(content, 0, (int)(element.Number * element.Pitch)) != content.Length)
                    {
                        content = null;
                        Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), string.Format("{0} content is cut short in {1}", contentName, handle.Name));
                    }
                }
                catch (Exception ex)
                {
                    content = null;
                    Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex.Message);
                }

                break;
            }

            if (!isFounded)
            {
                Logger.SetLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), string.Format("No {0} content is found in {1}", contentName, handle.Name));
                return content;
            }

            return content;
        }
        #endregion

        #region Misc

        /// <summary>
        /// Convert UNIX time (the number of seconds since 1970-01-01) to DateTime
        /// </summary>
        /// <param name="timeSecond">Number of seconds since 1970-01-01</param>
        /// <returns>Normal DateTime object</returns>
        public static DateTime UintToDatetime(uint timeSecond)
        {
            // If the conversion throws ArgumentOutOfRangeException, this origin is returned
            // unchanged; for example, 86400 gives the origin plus one day in local time.
            DateTime dt = Misc.UNIX_ORIGAL_TIME;

            try
            {
                // Converts UTC to local time  
                dt = dt.AddSeconds(timeSecond).ToLocalTime();
            }
            catch (ArgumentOutOfRangeException)
            {
            }

            return dt;
        }
        #endregion
    }
}
