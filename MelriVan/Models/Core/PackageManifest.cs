/*
 * Data contract with an app id, a version string, Size and a list of file entries, written in
 * ascending Order values. FileManifest and FilePackage have no DataMember attribute, so the data
 * contract serializer neither writes nor reads them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MelriVan.Models.Core
{
	[DataContract]
	public class PackageManifest
	{
		public PackageManifest() { }

		/// <summary>
		/// A null version leaves Version null. filesCnt only presizes Files, which starts empty
		/// either way; for example, 3 gives an empty list with capacity 3. The parameterless
		/// constructor leaves Files null.
		/// </summary>
		public PackageManifest(Guid productAppId, Version version, int filesCnt)
		{
			this.ProductAppId = productAppId;
			if (version != null)
				this.Version = version.ToString();
			if (filesCnt > 0)
				this.Files = new List<JXPackageFileInfo>(filesCnt);
			else
				this.Files = new List<JXPackageFileInfo>();
		}

		[DataMember(Order = 5)]
		public Guid ProductAppId { get; set; }

		[DataMember(Order = 10)]
		public string Version { get; set; }

		[DataMember(Order = 20)]
		public int Size { get; set; }

		[DataMember(Order = 30)]
		public List<JXPackageFileInfo> Files { get; set; }

		public string FileManifest { get; set; }
		public string FilePackage { get; set; }

		/// <summary>
		/// With EmitDefaultValue false, a null FileName or Manifest and a zero Size are left out of
		/// the output.
		/// </summary>
		[DataContract]
		public class JXPackageFileInfo
		{
			[DataMember(Order = 10)]
			public string Name { get; set; }

			[DataMember(EmitDefaultValue = false, Order = 20)]
			public string FileName { get; set; }

			[DataMember(EmitDefaultValue = false, Order = 25)]
			public string Manifest { get; set; }

			[DataMember(Order = 30)]
			public string FileVersion { get; set; }

			[DataMember(Order = 40)]
			public DateTime DateModified { get; set; }

			[DataMember(EmitDefaultValue = false, Order = 50)]
			public int Size { get; set; }
		}
	}
}
