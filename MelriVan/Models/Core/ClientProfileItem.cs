/*
 * Plain settable holder for one client profile: id, name, description, endpoint URL, and new and
 * selected flags.
 */
namespace MelriVan.Models.Core
{
	public class ClientProfileItem
	{
		public int Id { get; set; }

		public string ProfileName { get; set; }

		public string ProfileDescription { get; set; }

		public string EndpointUrl { get; set; }

		public bool IsNewProfile { get; set; }

		public bool IsSelected { get; set; }
	}
}
