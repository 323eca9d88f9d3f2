/*
 * Settings request holding establishment and device ids, two System.Drawing colours for table
 * states, and a nullable PlatbaUctenkaTiskEnum print setting.
 */
using static MelriVan.Models.Network.Contracts.JXCisnikSessionInfo;
using System.Drawing;

namespace MelriVan.Models.Api
{
    public class UlozitNastaveniRequest
    {
        public int IdProvozovna { get; set; }
        public int DeviceId { get; set; }

        public Color StulBarvaObsazeny { get; set; }
        public Color StulBarvaUzamceny { get; set; }
        public PlatbaUctenkaTiskEnum? PlatbaUctenkaTisk { get; set; }
    }
}
