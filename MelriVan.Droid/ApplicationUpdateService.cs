/*
 * Update streams the package in 16 KB blocks to a file in the documents folder and posts a
 * progress message after each block. Once the download ends, whether it finished or failed, it
 * posts a final message with downloading set to false. Failure shows an alert and stops there;
 * success opens the file with an install intent. The only state is the activity, used as the
 * context for the content URI and for starting the installer.
 */
using System;
using System.IO;
using System.Net.Http;
using Android.App;
using Android.Content;
using AndroidX.Core.Content;
using MelriVan.Common;
using MelriVan.Models.Core;
using MelriVan.Services.Interface;
using Xamarin.Forms;

namespace MelriVan.Droid
{
    /// <summary>
    /// The app update: an ApplicationUpdateMessage downloads the package into the app's files, reporting each
    /// received block as an ApplicationUpdateProgressMessage on the UI thread (the last one no longer downloading),
    /// then hands the package to Android's installer through the app's FileProvider.
    /// </summary>
    public class ApplicationUpdateService
    {
        /// <summary>
        /// Must match a FileProvider declared in the app's manifest with a path covering the
        /// documents folder, or GetUriForFile fails.
        /// </summary>
        const string FileProviderAuthority = "cz.vellanor.melrivan.fileprovider";
        const string PackageMimeType = "application/vnd.android.package-archive";

        readonly Activity activity;

        public ApplicationUpdateService(Activity activity)
        {
            this.activity = activity;
            // MessagingCenter holds this subscriber weakly, so the caller keeps the instance
            // alive; Update runs on the sender's thread.
            MessagingCenter.Subscribe<ApplicationUpdateMessage>(this, "ApplicationUpdateMessage", Update);
        }

        async void Update(ApplicationUpdateMessage message)
        {
            // File.Create overwrites any earlier package with the same name.
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), message.FileName);
            // Declared outside the try so the catch can still report how far the download got.
            long received = 0, total = 0;
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("User-Agent", AppConstants.IdProdApp);
                    // ResponseHeadersRead returns once the headers arrive, so the body is read in
                    // blocks rather than buffered whole in memory.
                    using (var response = await client.GetAsync(message.FullFilePath, HttpCompletionOption.ResponseHeadersRead))
                    {
                        // Any non-success status throws, which reaches the catch, so no install is
                        // attempted.
                        response.EnsureSuccessStatusCode();
                        // Without a Content-Length header, total stays 0 for every progress
                        // message.
                        total = response.Content.Headers.ContentLength ?? 0;
                        using (var input = await response.Content.ReadAsStreamAsync())
                        using (var output = File.Create(file))
                        {
                            // A 1,000,000-byte package needs at least 62 reads (1,000,000 / 16384
                            // ≈ 61.04), and a read may return less than a full buffer.
                            var buffer = new byte[16384];
                            int read;
                            while ((read = await input.ReadAsync(buffer, 0, buffer.Length)) > 0)
                            {
                                await output.WriteAsync(buffer, 0, read);
                                received += read;
                                Progress(received, total, true);
                            }
                        }
                    }
                }
                // Runs only after all streams are disposed, so the file is closed before the final
                // message and before the installer opens it.
                Progress(received, total, false);
            }
            catch (Exception ex)
            {
                // Receivers still get a final non-downloading message, then the alert is awaited
                // and return skips the install.
                Progress(received, total, false);
                await DependencyService.Resolve<IToast>().ShowAlert("Aktualizaci se nepodařilo stáhnout" + Environment.NewLine + ex.Message);
                return;
            }

            var intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(FileProvider.GetUriForFile(activity, FileProviderAuthority, new Java.IO.File(file)), PackageMimeType);
            // GrantReadUriPermission lets the installer read the content URI.
            intent.AddFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.NewTask);
            activity.StartActivity(intent);
        }

        static void Progress(long received, long total, bool downloading)
        {
            // Each call captures its own values and queues the send on the UI thread without
            // blocking the download loop.
            Device.BeginInvokeOnMainThread(() => MessagingCenter.Send(new ApplicationUpdateProgressMessage
            {
                BytesReceived = received,
                TotalBytesToReceive = total,
                IsApkFileDownloading = downloading
            }, "ApplicationUpdateProgressMessage"));
        }
    }
}
