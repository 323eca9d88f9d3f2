/*
 * GetDevices returns the names of bonded Bluetooth devices whose major class is imaging. Print
 * looks up a bonded device by exact name, connects an RFCOMM socket to the service record of
 * SerialPortProfile and writes the whole buffer; text is sent as UTF-8. Store overwrites print.bin
 * in the documents folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.Bluetooth;
using Java.Util;
using MelriVan.Services.Interface;

namespace MelriVan.Droid
{
    /// <summary>
    /// Printing to paired Bluetooth printers over the serial port profile (RFCOMM).
    /// </summary>
    public class PrintService : IPrintService
    {
        private static readonly UUID SerialPortProfile = UUID.FromString("00001101-0000-1000-8000-00805F9B34FB");

        public IList<string> GetDevices()
        {
            // Returns an empty list when the device has no Bluetooth adapter.
            return BluetoothAdapter.DefaultAdapter?.BondedDevices
                .Where(d => d.BluetoothClass?.MajorDeviceClass == MajorDeviceClass.Imaging)
                .Select(d => d.Name)
                .ToList() ?? new List<string>();
        }

        public Task Print(string deviceName, string text)
        {
            return Print(deviceName, Encoding.UTF8.GetBytes(text));
        }

        public async Task Print(string deviceName, byte[] buffer)
        {
            // With duplicate names, the first bonded match is used.
            BluetoothDevice device = BluetoothAdapter.DefaultAdapter?.BondedDevices.FirstOrDefault(d => d.Name == deviceName);
            if (device == null)
                throw new IOException($"Tiskárna {deviceName} není spárovaná");

            using (BluetoothSocket socket = device.CreateRfcommSocketToServiceRecord(SerialPortProfile))
            {
                // A failed connect or write throws to the caller.
                await socket.ConnectAsync();
                await socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);
                socket.Close();
            }
        }

        public void Store(byte[] data)
        {
            File.WriteAllBytes(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "print.bin"), data);
        }
    }
}
