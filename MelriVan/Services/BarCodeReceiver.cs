/*
 * Filters scanned strings and raises a static event for those that look like 13-digit codes; all
 * other input is dropped without notice.
 */
using System;

namespace MelriVan.Services
{
	public class BarCodeReceiver
	{
		public class BarCodeReceivedEventArgs : EventArgs
		{
			public long EAN { get; private set; }

			internal BarCodeReceivedEventArgs(long ean)
			{
				this.EAN = ean;
			}
		}

		public static event EventHandler<BarCodeReceivedEventArgs> BarCodeReceivedEvent;

		public static void BarCodeProcess(string bcd)
		{
			if (null == bcd || bcd == "")
				return;

			long ean;
			// Int64.TryParse with default styles also accepts a leading sign or surrounding
			// whitespace, so "+123456789012" passes this check.
			if (13 == bcd.Length && Int64.TryParse(bcd, out ean))
				EANReceived(ean);
		}

		private static void EANReceived(long ean)
		{
            BarCodeReceivedEvent?.Invoke(null, new BarCodeReceivedEventArgs(ean));
		}
	}
}
