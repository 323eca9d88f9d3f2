// Stand-in for a paired ESC/POS Bluetooth printer: each connection's bytes go to NNNN.bin in its folder, and
// the GS v 0 raster images in them are drawn one below the other into NNNN.png beside it.
using System;
using System.Collections.Generic;
using System.IO;
using SkiaSharp;

namespace Android.Bluetooth
{
    sealed class BluetoothPrinter
    {
        readonly string folder;

        public BluetoothPrinter(string folder) => this.folder = folder;

        public void Receive(byte[] data)
        {
            lock (this)
            {
                Directory.CreateDirectory(folder);
                var number = Directory.GetFiles(folder, "*.bin").Length + 1;
                var name = Path.Combine(folder, number.ToString("0000"));
                File.WriteAllBytes(name + ".bin", data);
                var rasters = Rasters(data);
                if (rasters.Count > 0)
                    Render(data, rasters, name + ".png");
            }
        }

        static List<(int WidthBytes, int Height, int Offset)> Rasters(byte[] data)
        {
            var rasters = new List<(int, int, int)>();
            for (int i = 0; i + 8 <= data.Length; i++)
            {
                if (data[i] != 29 || data[i + 1] != 118 || data[i + 2] != 48)
                    continue;
                // The mode byte after GS v 0 is skipped, so images are drawn at normal size, where
                // a printer scales them by that mode.
                int widthBytes = data[i + 4] + data[i + 5] * 256, height = data[i + 6] + data[i + 7] * 256;
                int length = Math.Min(widthBytes * height, data.Length - i - 8);
                rasters.Add((widthBytes, length / Math.Max(1, widthBytes), i + 8));
                i += 7 + length;
            }
            return rasters;
        }

        static void Render(byte[] data, List<(int WidthBytes, int Height, int Offset)> rasters, string path)
        {
            int width = 8, height = 0;
            foreach (var r in rasters)
            {
                width = Math.Max(width, r.WidthBytes * 8);
                height += r.Height;
            }
            using var bitmap = new SKBitmap(width, Math.Max(1, height), SKColorType.Gray8, SKAlphaType.Opaque);
            bitmap.Erase(SKColors.White);
            int top = 0;
            foreach (var (widthBytes, rows, offset) in rasters)
            {
                for (int y = 0; y < rows; y++)
                    for (int x = 0; x < widthBytes * 8; x++)
                        if ((data[offset + y * widthBytes + x / 8] & (0x80 >> (x % 8))) != 0)
                            bitmap.SetPixel(x, top + y, SKColors.Black);
                top += rows;
            }
            using var image = SKImage.FromBitmap(bitmap);
            using var png = image.Encode(SKEncodedImageFormat.Png, 100);
            using var file = File.Create(path);
            png.SaveTo(file);
        }
    }
}
