/*
 * One-method contract: implementers return a string from GetIdentifier.
 */
namespace MelriVan.Services.Interface
{
	public interface IDevice
	{
		string GetIdentifier();
	}
}
