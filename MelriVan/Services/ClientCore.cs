/*
 * Extends the client base as one shared instance. It clears setup data when a connect attempt
 * fails and logs out by closing the network and popping navigation to the root page. Restart sets
 * a props flag before logging out.
 */
using MelriVan.Models.Network.Contracts;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MelriVan.Services
{
	public class ClientCore : ClientCoreBase
	{
		/// <summary>
		/// Returns current ClientCore instance
		/// </summary>
		public static new ClientCore This => (ClientCore)ClientCoreBase.This;

		public JXConfigSetupExt JXConfigSetup { get; set; }
		public bool IsLoggingOut { get; private set; }


		/// <summary>
		/// Reuses the instance the base class already holds; in that case startupArgs are ignored.
		/// </summary>
		public static ClientCore CreateInstance(string[] startupArgs)
		{
			return ClientCoreBase.This == null
				? new ClientCore(startupArgs)
				: (ClientCore)ClientCoreBase.This;
		}

		private ClientCore(string[] startupArgs) : base()
		{
		}

		protected internal override void OnConnectUnsuccesfull(AppException aEx)
		{
			JXConfigSetup = null;
		}

		protected internal override void OnLoginComplete()
		{

			base.OnLoginComplete();

		}

		internal async Task Logout()
		{
			// IsLoggingOut is true while the close and navigation run, and it is reset even if
			// navigation throws, because the catch swallows the exception.
			IsLoggingOut = true;
			try
			{
				this.NetworkClose(false);

				await Application.Current.MainPage.Navigation.PopToRootAsync();
			}
			catch (Exception)
			{
				//exception if no page is presented yet
			}
			IsLoggingOut = false;
		}

		internal async Task Restart()
		{
			This.Props.FirstViewLoginPage = true;            
			await this.Logout();
		}

	}
}
