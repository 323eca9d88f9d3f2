namespace MelriVan.Models.Core
{
    /// <summary>
    /// Sent by the platform while the update package downloads; IsApkFileDownloading is false
    /// once the download has ended.
    /// </summary>
    public class ApplicationUpdateProgressMessage
    {
        public long BytesReceived { get; set; }
        public long TotalBytesToReceive { get; set; }
        public bool IsApkFileDownloading { get; set; }
    }
}
