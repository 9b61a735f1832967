using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace WelriTec
{
    /// <summary>
    /// One entry of a package folder: its name, its path inside Pakiety (with '/') and whether it
    /// is a folder.
    /// </summary>
    public class DataEntry
    {
        public string name;
        public string path;
        public bool isDir;
    }

    /// <summary>
    /// Reads the symbol packages in the folder Pakiety beside the program. A package path is
    /// PKG_PREFIX followed by the path inside Pakiety, e.g. "pkg://package/folder/name.png".
    /// </summary>
    public class DataRouter
    {
        public const string PKG_PREFIX = "pkg://";

        private static DataRouter instance;

        public static DataRouter getInstance()
        {
            if (instance == null)
            {
                instance = new DataRouter(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Pakiety"));
            }
            return instance;
        }

        private string root;

        public DataRouter(string root)
        {
            this.root = root;
        }

        private string ToFile(string path)
        {
            string rel = path.Substring(PKG_PREFIX.Length).Trim('/');
            return Path.Combine(root, rel.Replace('/', Path.DirectorySeparatorChar));
        }

        private DataEntry MakeEntry(string file, bool isDir)
        {
            string rel = file.Substring(root.Length).Replace(Path.DirectorySeparatorChar, '/').Trim('/');
            return new DataEntry { name = Path.GetFileName(file), path = rel, isDir = isDir };
        }

        public string[] getPackagesNames()
        {
            if (!Directory.Exists(root)) return new string[0];
            return Directory.GetDirectories(root).Select(Path.GetFileName).ToArray();
        }

        /// <summary>
        /// The entries of a folder inside a package; the path must name a package first.
        /// </summary>
        public List<DataEntry> list(string path)
        {
            string dir = ToFile(path);
            if (dir == root) return new List<DataEntry>();
            return Directory.GetDirectories(dir).Select(d => MakeEntry(d, true))
                .Concat(Directory.GetFiles(dir).Select(f => MakeEntry(f, false))).ToList();
        }

        /// <summary>
        /// The files anywhere in a package whose name holds the phrase, case ignored. The path is
        /// PKG_PREFIX + package + "/" + phrase.
        /// </summary>
        public List<DataEntry> find(string path)
        {
            int slash = path.IndexOf('/', PKG_PREFIX.Length);
            string dir = ToFile(path.Substring(0, slash));
            string phrase = path.Substring(slash + 1);
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Where(f => Path.GetFileName(f).IndexOf(phrase, StringComparison.OrdinalIgnoreCase) >= 0)
                .Select(f => MakeEntry(f, false)).ToList();
        }

        public bool HasEntry(string path)
        {
            return File.Exists(ToFile(path));
        }

        public Stream getStream(string path)
        {
            return new MemoryStream(File.ReadAllBytes(ToFile(path)));
        }

        /// <summary>
        /// The copy held by an opened board file where it holds the path, else the package's file.
        /// </summary>
        public Stream getStream(FileContent fc, string path)
        {
            if (fc != null && fc.HasEntry(path))
            {
                return fc.getStream(path);
            }
            return getStream(path);
        }
    }
}
