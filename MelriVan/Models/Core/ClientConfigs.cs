using MelriVan.Models.Network;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;

namespace MelriVan.Models.Core
{
	[DataContract]
	public class ClientConfigs
	{
		Guid m_SelectedConfig;

		/// <summary>
		/// Vybraný výchozí profil
		/// </summary>
		[DataMember]
		public Guid SelectedConfig
		{
			get => m_SelectedConfig;
			set
			{
				// Setting an id that is unknown or belongs to a disabled profile stores Guid.Empty
				// instead, so the selection never points at an unusable profile.
				var item = this.FindItem(value);
				if (item == null || !item.Enabled)
				{
					value = Guid.Empty;
					item = null;
				}
				m_SelectedConfig = value;
				// Fires on every assignment, even an unchanged one; the handler gets null when the
				// selection was cleared.
				this.SelectedConfigChanged?.Invoke(this, item);
			}
		}

		/// <summary>
		/// Rezim pro login uživatele
		/// </summary>
		[DataMember]
		public LoginTypeEnum LoginType { get; set; }

		/// <summary>
		/// Seznam profilů
		/// </summary>
		[DataMember]
		public List<ClientConfigItem> Items { get; set; }

		public event EventHandler<ClientConfigItem> SelectedConfigChanged;


		/// <summary>
		/// Konfigurace mobilniho Cisnika
		/// </summary>
		public ClientConfigCisnik MelriVan { get; set; }

		/// <summary>
		/// Items starts empty so FindItem and GetActiveConfigs can enumerate it without a null
		/// check.
		/// </summary>
		internal ClientConfigs()
		{
			this.Items = new List<ClientConfigItem>();
		}

		/// <summary>
		/// Verze o kterou se ma pokouset o update (pouze pokud je SelectedConfig lower version)
		/// </summary>
		[DataMember]
		public Version UpdateVersion { get; set; }

		internal ClientConfigItem FindItem(Guid id)
		{
			ClientConfigItem item = null;

			// Guid.Empty means no selection, so it returns null without scanning the list.
			if (id == Guid.Empty)
				return null;

			foreach (var cfg in Items)
			{
				if (cfg.Id == id)
				{
					item = cfg;
					break;
				}
			}
			return item;
		}

		/// <summary>
		/// Returns a new list holding only the enabled profiles; adding to or removing from it
		/// leaves Items unchanged.
		/// </summary>
		internal BindingList<ClientConfigItem> GetActiveConfigs()
		{
			var res = new BindingList<ClientConfigItem>();
			foreach (var item in this.Items)
			{
				if (item.Enabled)
					res.Add(item);
			}
			return res;
		}

		/// <summary>
		/// Mobilny cisnik
		/// </summary>
		[DataContract]
		public class ClientConfigCisnik
		{
			[DataMember]
			public UserLoginTypeEnum LoginType { get; set; }

			[DataMember]
			public Color StulBarvaObsazeny { get; set; }
			[DataMember]
			public Color StulBarvaZamceny { get; set; }
			[DataMember]
			public bool PokladniZasuvka { get; set; }
			[DataMember]
			public bool MenuStavZobrazit { get; set; }
			[DataMember]
			public bool SeznamStoluZobrazitObsah { get; set; }
			public bool NewSession { get; set; }
		}

		/// <summary>
		/// Config profile pro mobile
		/// </summary>
		[DataContract]
		public class ClientConfigItem
		{
			/// <summary>
			/// Název profilu
			/// </summary>
			[DataMember]
			public string Name { get; set; }
			/// <summary>
			/// ID profilu
			/// </summary>
			[DataMember]
			public Guid Id { get; set; }

			/// <summary>
			/// Zda je konfigurace povolena
			/// </summary>
			[DataMember]
			public bool Enabled { get; set; }


			/// <summary>
			/// Vnitřní URL
			/// </summary>
			[DataMember]
			public ClientConfigItemURL InternURL { get; set; }

			/// <summary>
			/// Venkovní URL
			/// </summary>
			[DataMember]
			public ClientConfigItemURL ExternURL { get; set; }

			/// <summary>
			/// The external address is set to null when it is missing or equals the internal one,
			/// so callers try a distinct fallback only.
			/// </summary>
			public void GetURL(NetworkProtocolTypeEnum protocolType, string suffix, ref string urlInternal, ref string urlExternal)
			{
				if (this.InternURL == null)
					urlInternal = ClientConfigItemURL.Empty.GetUrl(protocolType, suffix);
				else
					urlInternal = this.InternURL.GetUrl(protocolType, suffix);


				if (this.ExternURL == null)
					urlExternal = null;
				else
				{
					urlExternal = this.ExternURL.GetUrl(protocolType, suffix);
					if (urlExternal == urlInternal)
						urlExternal = null;
				}
			}


			
		}
	}


	/// <summary>
	/// Config item url
	/// </summary>
	[DataContract]

	public class ClientConfigItemURL
	{
		/// <summary>
		/// Shared instance with all defaults, used when a profile has no internal address.
		/// </summary>
		internal static ClientConfigItemURL Empty = new ClientConfigItemURL();

		[DataMember]
		public string Addr { get; set; }

		[DataMember]
		public int? Port { get; set; }

		[DataMember]
		public bool Secured { get; set; }

		/// <summary>
		/// ID profilu
		/// </summary>
		[DataMember]
		public int Id { get; set; }

		/// <summary>
		/// Název profilu
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Připojení přes cloudovou službu
		/// </summary>
		[DataMember]
		public bool IsCloud { get; set; }

		/// <summary>
		/// Testovací prostředí
		/// </summary>
		[DataMember]
		public bool IsTest { get; set; }

		/// <summary>
		/// Vybraný profil
		/// </summary>
		[DataMember]
		public bool IsSelected { get; set; }

		/// <summary>
		/// Profil se teprve zakládá; neukládá se
		/// </summary>
		public bool IsNewProfile { get; set; }

		public string GetUrl(NetworkProtocolTypeEnum protocolType, string suffix)
		{
			string url;

			switch (protocolType)
			{
				case NetworkProtocolTypeEnum.HTTP:
					url = "http";
					break;
				case NetworkProtocolTypeEnum.WS:
					url = "ws";
					break;
				default:
					url = "http";
					break;
			}


			if (suffix == null)
				suffix = "";

			// Secured appends "s", turning http into https and ws into wss.
			if (this.Secured)
				url += "s";

			url += "://";

			if (string.IsNullOrEmpty(this.Addr))
				url += "127.0.0.1:";
			else
				url += this.Addr + ":";

			// Port 0 is treated like a missing port and falls back to the default.
			if (this.Port == null || this.Port == 0)
				url += StartupInfo.DefNetworkPort;
			else
				url += this.Port.Value;

			url += "/";


			if (!string.IsNullOrEmpty(StartupInfo.DefNetworkAddressSuffix))
			{
				url += StartupInfo.DefNetworkAddressSuffix;
				// Guarantees a trailing slash before the suffix is appended, whether or not
				// the setting ends with one.
				if (!url.EndsWith("/"))
					url += "/";
			}

			if (suffix != "")
			{
				url += suffix + "/";
			}

			return url;

		}
	}
}
