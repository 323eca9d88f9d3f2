namespace MelriVan.Models.Core
{
    /// <summary>
    /// Asks the platform to download and install the application update: FullFilePath is the
    /// download URL, FileName the name the package is saved under.
    /// </summary>
    public class ApplicationUpdateMessage
    {
        public string FileName { get; set; }
        public string FullFilePath { get; set; }
    }
}
