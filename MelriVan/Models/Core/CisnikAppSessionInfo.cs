/*
 * Builds the logged-in waiter's session from the sessioninit reply. Create first checks that the
 * reply carries the waiter and that the waiter's venue is in the venue list. On either failure it
 * sets aEx and returns null; otherwise it copies the settings and turns the two table colours from
 * packed ARGB integers into Color values.
 */
using MelriVan.Models.Network.Contracts;
using MelriVan.Reports;
using System.Collections.Generic;
using System.Drawing;
using static MelriVan.Models.Network.Contracts.JXGSysConnection;

namespace MelriVan.Models.Core
{
    /// <summary>
    /// Relace prihlaseneho cisnika, sestavena z odpovedi sessioninit
    /// </summary>
    public class CisnikAppSessionInfo
    {
        public int IdProvozovna { get; private set; }

        public JXCisnikSessionInfo.PlatbaUctenkaTiskEnum PlatbaUctenkaTisk { get; set; }

        public ReportsCollection ReportsCollection { get; private set; }

        public Color StulBarvaObsazeny { get; set; }

        public Color StulBarvaUzamceny { get; set; }

        /// <summary>
        /// Provozovna cisnika ze seznamu provozoven (s logem)
        /// </summary>
        public JXProvozovnaInfo Provozovna { get; private set; }

        /// <summary>
        /// Vraci null a aEx, kdyz server neposlal cisnika nebo jeho provozovnu
        /// </summary>
        public static CisnikAppSessionInfo Create(JXCisnikSessionInfo cisnik, List<JXProvozovnaInfo> provozovny, ref AppException aEx)
        {
            // Checked first because every later step reads cisnik.
            if (cisnik == null)
            {
                aEx = new AppException("Server neposlal informace o číšníkovi");
                return null;
            }
            // A null list and an id with no match both end in the venue error below; null entries
            // are skipped and the first match wins.
            JXProvozovnaInfo provozovna = provozovny?.Find(p => p != null && p.IdProvozovna == cisnik.IdProvozovna);
            if (provozovna == null)
            {
                aEx = new AppException("Provozovna [" + cisnik.IdProvozovna + "] není v seznamu provozoven");
                return null;
            }
            // ReportsCollection is shared with the reply object, not copied.
            return new CisnikAppSessionInfo()
            {
                IdProvozovna = cisnik.IdProvozovna,
                PlatbaUctenkaTisk = cisnik.PlatbaUctenkaTisk,
                ReportsCollection = cisnik.ReportsCollection,
                StulBarvaObsazeny = Color.FromArgb(cisnik.StulBarvaObsazeny),
                StulBarvaUzamceny = Color.FromArgb(cisnik.StulBarvaUzamceny),
                Provozovna = provozovna
            };
        }
    }
}
