// Stand-in for AndroidX's FileProvider as the app's manifest declares it (files-path "files"): a content URI for a
// file of the app, which another app may read when an intent grants it.
using Android.Content;

namespace AndroidX.Core.Content
{
    public class FileProvider
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
            new Android.Net.Uri($"content://{authority}/files/{System.IO.Path.GetFileName(file.Path)}", System.IO.Path.GetFullPath(file.Path));
    }
}
