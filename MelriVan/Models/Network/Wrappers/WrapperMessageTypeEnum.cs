/*
 * Three implicitly numbered kinds, 0 to 2; Text is the default.
 */
namespace MelriVan.Models.Network.Wrappers
{
	public enum WrapperMessageTypeEnum
    {
		Text,
		Binary,
		Close
    }
}
