/*
 * Supplies one constant name string that identifies this message type.
 */
namespace MelriVan.Models.Core
{
	public class LoginCompletedMessage
	{
		public const string Name = "LoginCompletedMessage";
	}
}
