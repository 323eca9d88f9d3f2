/*
 * Its single member, an asynchronous Initialize, returns a Task to await.
 */
using System.Threading.Tasks;

namespace MelriVan.Services.Interface
{
	public interface INavigationService
	{
		Task Initialize();
	}
}
