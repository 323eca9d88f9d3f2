/*
 * Assigns a fixed integer code to every request command, grouped by name prefix into numeric
 * blocks: Server 0–26, Tasks 30–34, Data 40–43, Gate and Qerko 60–63, GateServer and DB 70–74,
 * Update 80–81, other App members 91–191, and App_Pokladna members 500–581 plus 10000–10006. Every
 * member has an explicit value and no two share one, so a number converts back to exactly one
 * member. Unlisted codes such as 3 or 50 still cast to this type but match no named member.
 */
using System;

namespace MelriVan.Models.Network
{
    /// <summary>
    /// Enum - command value for WebSocket request
    /// </summary>
	public enum MessageRequestTypeEnum
    {
		/// <summary>
		/// Zero is the enum's default, so an unassigned or zero-initialised value reads as
		/// Server_Exception.
		/// </summary>
		Server_Exception = 0,
		Server_ServerAuthorization = 1,
		Server_ClientShouldClose = 2,
		Server_SessionsGet = 12,
		Server_SessionKill = 13,
		Server_InfoGet = 15,
		Server_Restart = 16,
		Server_OwnerAdd = 20,
		Server_EETCertUpload = 25,
		Server_EETCertDelete = 26,

		Tasks_TaskStart = 30,
		Tasks_TokenInfo = 31,
		Tasks_PlanGet = 32,
		Tasks_PlanStore = 33,
		Tasks_TaskGet = 34,

		Data_Select = 40,
		Data_Methods = 41,
		Data_CollectionSave = 42,
		Data_CollectionLoad = 43,
		
		Gate_ServiceRequest = 60,
		Qerko_Start = 61,
		Qerko_Stop = 62,
		Qerko_GetState = 63,

		GateServer_Restart = 70,
		DB_BackupExecute = 74,
		
		Update_ManifestGet = 80,
		Update_PackageDownload = 81,

		App_Reports_InventuraGenerate = 91,
		App_Uzaverka_Email = 92,
		

		App_Device_Prepare = 130,
		App_Device_Register = 131,

		App_Provozovna_Logo = 140,
		App_Provozovna_Cast = 143,
		App_Provozovna_Stul = 144,

		App_Ext_StolyCastiGet = 171,

		/// <summary>
		/// This shares the App_Reports prefix with the code 91 member but sits in the 180 block, so
		/// the prefix alone does not fix the range.
		/// </summary>
		App_Reports_PrintersGet = 180,
		App_Reports_PrintReport = 181,

		App_RFID_Info = 190,
		App_Ext_StulPlatbaStornovatDoklad = 191,

		App_Pokladna_Init = 500,
		/// <summary>
		/// The App_Pokladna_Prodej members and App_Pokladna_NahledUctenky sit in a separate 10000
		/// block, not in the 500–581 block used by the other App_Pokladna members.
		/// </summary>
		App_Pokladna_ProdejStulZamkyZrusit = 10000,
		App_Pokladna_ProdejStulObjednavkaDokoncit = 10001,
		App_Pokladna_ProdejKartaOp = 10002,
		App_Pokladna_ProdejStulPolozkaAdd = 10003,
		App_Pokladna_ProdejStulPresaditOtevrit = 10004,
		App_Pokladna_NahledUctenky = 10005,
		App_Pokladna_ProdejStulPlatba = 10006,
		/// <summary>
		/// Listed after the 10000 range but numbered in the 500 range, so do not infer a code from
		/// its position in the list.
		/// </summary>
		App_Pokladna_StolySeznamGet = 505,
		App_Pokladna_StulCreate = 521,
		App_Pokladna_StulObjednavkaZahajit = 522,
		App_Pokladna_StulObjednavkaDokoncit = 524,
		App_Pokladna_StulObjednavkaZrusit = 525,
		App_Pokladna_StulPresaditNovy = 531,
		App_Pokladna_StulPresaditOtevrit = 532,
		App_Pokladna_StulRozdelitNovy = 534,
		App_Pokladna_StulRozdelitOtevrit = 535,
		App_Pokladna_StulRozdeleniUlozit = 536,
		App_Pokladna_StulPresaditRozdelitDokoncit = 537,
		App_Pokladna_StulDetailPolozkaAdd = 541,
		App_Pokladna_StulDetailPolozkaStorno = 542,
		App_Pokladna_StulDetailPolozkaZmenit = 543,
		App_Pokladna_StulDetailPoznamkaZmenit = 544,
		App_Pokladna_StulDetailObjednavkyGet = 545,
		App_Pokladna_StulDetailNahledUctenky = 548,
		App_Pokladna_StulPlatbaZahajit = 551,
		App_Pokladna_StulPlatbaZrusit = 552,
		App_Pokladna_StulPlatbaDokoncit = 553,
		App_Pokladna_StulPlatbaInfo = 555,
		App_Pokladna_StulPlatbaKartaPridat = 562,
		App_Pokladna_StulPlatbaKartaZrusit = 563,
		App_Pokladna_StulPlatbaBodyUplatnit = 564,
		App_Pokladna_UzaverkaZpracovat = 571,
		App_Pokladna_UctenkaOpakovanyTisk = 572,
		App_Pokladna_UctenkaInfoGet = 573,
		App_Pokladna_InvPripravaPredchoziTisk = 574,
		App_Pokladna_InvPripravaPrazdnaTisk = 575,
		App_Pokladna_Kupon_Info = 577,
		App_Pokladna_Kupon_Aktivovat = 578,
		App_Pokladna_ReportsParamsGet = 580,
		App_Pokladna_ReportsParamsSet = 581
	}
}
