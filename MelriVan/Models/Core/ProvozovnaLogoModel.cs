/*
 * Data contract with ProvId, ProvUId, LogoBatchId and two strings, LogoB64 and LogoThumbB64,
 * serialized under the keys Logo and LogoTumb.
 */
using System;
using System.Runtime.Serialization;

namespace MelriVan.Models.Core
{
	[DataContract]
	public class ProvozovnaLogoModel
	{
		[DataMember]
		public int ProvId { get; set; }

		[DataMember]
		public Guid ProvUId { get; set; }

		[DataMember]
		public int LogoBatchId { get; set; }

		[DataMember(Name = "Logo")]
		public string LogoB64 { get; set; }

		[DataMember(Name = "LogoTumb")]
		public string LogoThumbB64 { get; set; }
	}
}
