/*
 * Message carrying major and minor version numbers, identified by its fixed Name constant.
 */
namespace MelriVan.Models.Core
{
    public class UpgradeNeededMessage
    {
        public const string Name = "UpgradeNeededMessage";
        public int MajorVersion { get; set; }
        public int MinorVersion { get; set; }
    }
}
