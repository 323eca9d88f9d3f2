/*
 * Stores one EnvironmentEnum value and also exposes it as its name and as its int value.
 */
using Xamarin.Essentials;

namespace MelriVan.Models.Core
{
	public class RunEnvironment
	{
		public string EnvironmentName
		{
			get { return this.EnvironmentItem.ToString(); }
			// Enum.Parse here is case-sensitive and throws on null or an unknown name. The int
			// setter, by contrast, accepts any value without a check.
			set { this.EnvironmentItem = (EnvironmentEnum)System.Enum.Parse(typeof(EnvironmentEnum), value); }
		}

		public int EnvironmentId
		{
			get { return (int)this.EnvironmentItem; }
			set { this.EnvironmentItem = (EnvironmentEnum)value; }
		}

		public EnvironmentEnum EnvironmentItem
		{
			get;
			set;
		}
	}
}
