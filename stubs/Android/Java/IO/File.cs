// Stand-in for Java's java.io.File and IOException, handed on to System.IO.
using System.IO;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string pathname)
        {
            Path = pathname;
        }

        public string Path { get; }
        public string AbsolutePath { get { return System.IO.Path.GetFullPath(Path); } }
        public string Name { get { return System.IO.Path.GetFileName(Path); } }
        public bool IsDirectory { get { return Directory.Exists(Path); } }
        public bool IsFile { get { return System.IO.File.Exists(Path); } }

        public bool Exists() { return IsFile || IsDirectory; }
        public bool CanRead() { return Exists(); }
        public bool CanWrite() { return Exists(); }
        public long Length() { return IsFile ? new FileInfo(Path).Length : 0; }

        /// <summary>Makes the directory if its parent exists, as java.io does.</summary>
        public bool Mkdir()
        {
            string parent = System.IO.Path.GetDirectoryName(AbsolutePath);
            if (Exists() || (parent != null && !Directory.Exists(parent)))
                return false;
            Directory.CreateDirectory(Path);
            return true;
        }

        public bool Mkdirs()
        {
            if (Exists())
                return false;
            Directory.CreateDirectory(Path);
            return true;
        }

        public bool CreateNewFile()
        {
            if (Exists())
                return false;
            System.IO.File.WriteAllBytes(Path, new byte[0]);
            return true;
        }

        public bool Delete()
        {
            if (IsFile)
                System.IO.File.Delete(Path);
            else if (IsDirectory && Directory.GetFileSystemEntries(Path).Length == 0)
                Directory.Delete(Path);
            else
                return false;
            return true;
        }

        public override string ToString() { return Path; }
    }

    public class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message)
        {
        }
    }
}
