/*
 * Mutable bag of internal runtime state: configuration setup, operator data, establishment id,
 * layouts, day menu, tables, batch ids, auth token, session id and payments.
 */
using System;
using System.Collections.Generic;

namespace MelriVan.Models.Core
{
    public class CoreRuntimeProps
    {
        internal Network.Contracts.JXConfigSetup JXConfigSetup { get; set; }

        internal Network.Contracts.JXGProvozovatele.JXProvozovatele JXProvozovatele { get; set; }

        internal int ProvozovnaId { get; set; }

        internal bool FirstViewLoginPage { get; set; }

        internal KodyRozlozeni KodyRozlozeni { get; set; }

        internal MenuDenPolozky MenuDenPolozky { get; set; }

        internal ProvozovnaCastiStolyModel ProvozovnaCastiStoly { get; set; }

        internal int ProvStolyBatchId { get; set; }

        internal int ProvLogoBatchId { get; set; }

        /// <summary>
        /// Nothing is initialised here, so AuthToken and Platby start as null and SessionId as
        /// Guid.Empty until assigned.
        /// </summary>
        internal String AuthToken { get; set; }

        internal Guid SessionId { get; set; }

        internal List<PlatbaInfo_DC> Platby { get; set; }
    }
}
