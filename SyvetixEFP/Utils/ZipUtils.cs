/*
 * Reads a zip archive held in memory and returns each file's full name with its bytes, copying
 * everything out before the archive is closed.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Syvetix.Utils
{
    public static class ZipUtils
    {
        /// <summary>
        /// The files of a zip archive: each entry's full name and its bytes, folders left out.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, byte[]>> UnzipFiles(byte[] zip)
        {
            // The list is filled before returning, so callers can enumerate it after the archive
            // is disposed.
            var files = new List<KeyValuePair<string, byte[]>>();
            using (var archive = new ZipArchive(new MemoryStream(zip), ZipArchiveMode.Read))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    // A folder entry such as "docs/" has an empty Name and is skipped.
                    if (entry.Name.Length == 0)
                    {
                        continue;
                    }
                    using (var content = entry.Open())
                    using (var bytes = new MemoryStream())
                    {
                        content.CopyTo(bytes);
                        files.Add(new KeyValuePair<string, byte[]>(entry.FullName, bytes.ToArray()));
                    }
                }
            }
            return files;
        }
    }
}
