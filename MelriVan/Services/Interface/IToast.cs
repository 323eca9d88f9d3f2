/*
 * Contract for brief messages, awaitable alerts and yes/no prompts.
 */
using System.Threading.Tasks;

namespace MelriVan.Services.Interface
{
	public interface IToast
	{
		void Show(string message);
		Task ShowAlert(string message);
		Task<bool> ShowAlertYesNo(string message, string title);
	}
}
