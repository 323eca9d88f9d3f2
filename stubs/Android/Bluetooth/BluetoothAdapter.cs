// Stand-in for Android's Bluetooth: the adapter's bonded (paired) devices and an RFCOMM socket whose output
// stream reaches the device. The device side pairs printers here (BluetoothPrinter).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Java.Util;

namespace Android.Bluetooth
{
    public sealed class BluetoothAdapter
    {
        readonly List<BluetoothDevice> bonded = new List<BluetoothDevice>();

        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

        public ICollection<BluetoothDevice> BondedDevices
        {
            get
            {
                lock (bonded)
                    return bonded.ToArray();
            }
        }

        /// <summary>Device side: pairs a printer that keeps what it receives in the given folder.</summary>
        public void Pair(string name, string folder)
        {
            lock (bonded)
                bonded.Add(new BluetoothDevice(name, new BluetoothPrinter(folder)));
        }
    }

    public enum MajorDeviceClass
    {
        Imaging = 0x0600
    }

    public sealed class BluetoothClass
    {
        internal BluetoothClass(MajorDeviceClass major) => MajorDeviceClass = major;

        public MajorDeviceClass MajorDeviceClass { get; }
    }

    public sealed class BluetoothDevice
    {
        readonly BluetoothPrinter printer;

        internal BluetoothDevice(string name, BluetoothPrinter printer)
        {
            Name = name;
            this.printer = printer;
        }

        public string Name { get; }

        /// <summary>
        /// This stub always gives Imaging, where Android reports each remote device's own class.
        /// </summary>
        public BluetoothClass BluetoothClass => new BluetoothClass(MajorDeviceClass.Imaging);

        /// <summary>
        /// The UUID is ignored here, where on Android it picks the service record that the socket
        /// connects to.
        /// </summary>
        public BluetoothSocket CreateRfcommSocketToServiceRecord(UUID uuid) => new BluetoothSocket(printer);
    }

    public sealed class BluetoothSocket : IDisposable
    {
        readonly BluetoothPrinter printer;
        MemoryStream received;

        internal BluetoothSocket(BluetoothPrinter printer) => this.printer = printer;

        public Stream OutputStream => received ?? throw new IOException("socket not connected");

        public void Connect() => received = new MemoryStream();

        public Task ConnectAsync() => Task.Run(Connect);

        public void Close()
        {
            if (received == null)
                return;
            printer.Receive(received.ToArray());
            received = null;
        }

        public void Dispose() => Close();
    }
}
