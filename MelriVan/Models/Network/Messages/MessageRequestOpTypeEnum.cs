using System;

namespace MelriVan.Models.Network.Messages
{
    /// <summary>
    /// Enum - Operation type for message call between Client and Service.
    /// </summary>
    /// <remarks>Enum propojený s Enum na serveru. Obě verze je NUTNÉ synchronizovat.</remarks>
    public enum MessageRequestOpTypeEnum : byte
	{
		/// <summary>
		/// Values are not in declaration order (OpCreate 0x04 follows Save 0x0A), and the
		/// underlying byte limits them to 0–255.
		/// </summary>
		None = 0x00,
		Info = 0x01,
		Select = 0x02,
		LoadList = 0x08, 
		LoadDetail = 0x09,
		Save = 0x0A,
		OpCreate = 0x04,
		OpUpdate = 0x05,
		OpDelete = 0x06,
		/// <summary>
		/// The values are grouped by high nibble: 0x1x methods, 0x2x commands, 0x3x call results.
		/// </summary>
		Method = 0x10,
		CmdStart = 0x20,
		CmdStop = 0x21,
		CmdEnable = 0x22,
		CmdDisable = 0x23,
		CallCompleted = 0x30, //48
		CallFailed = 0x31 //49
	}
}
