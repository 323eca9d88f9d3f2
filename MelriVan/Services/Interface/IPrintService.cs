/*
 * Contract for listing printer devices and sending text or raw bytes to one by name.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MelriVan.Services.Interface
{
	public interface IPrintService
	{
		IList<string> GetDevices();
		Task Print(string deviceName, string text);
		Task Print(string deviceName, byte[] buffer);
        void Store(byte[] data);
	}
}
