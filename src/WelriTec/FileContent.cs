using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace WelriTec
{
    /// <summary>
    /// The entries of an opened board file: a zip holding the board's description and a copy of
    /// each picture, stored under its path.
    /// </summary>
    public class FileContent
    {
        public const string DESCRIPTION = "description.json";

        private Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>();

        public FileContent(string fname)
        {
            using (ZipArchive zip = ZipFile.OpenRead(fname))
            {
                foreach (ZipArchiveEntry e in zip.Entries)
                {
                    using (Stream s = e.Open())
                    {
                        MemoryStream ms = new MemoryStream();
                        s.CopyTo(ms);
                        entries[e.FullName] = ms.ToArray();
                    }
                }
            }
        }

        public string Description
        {
            get { return Encoding.UTF8.GetString(entries[DESCRIPTION]); }
        }

        public bool HasEntry(string path)
        {
            return entries.ContainsKey(path);
        }

        public Stream getStream(string path)
        {
            return new MemoryStream(entries[path]);
        }
    }
}
