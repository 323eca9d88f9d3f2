// Stand-in for Android's Uri: a content URI that a FileProvider gave out, with the file that it stands for.
namespace Android.Net
{
    public sealed class Uri
    {
        readonly string uri;

        internal Uri(string uri, string file)
        {
            this.uri = uri;
            File = file;
        }

        /// <summary>The file behind the content URI, as its provider opens it for a reader that was granted it.</summary>
        internal string File { get; }

        public override string ToString() => uri;
    }
}
