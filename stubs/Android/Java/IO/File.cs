// Stand-in for java.io.File: a path name.
namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string pathname) => Path = pathname;

        public string Path { get; }
    }
}
