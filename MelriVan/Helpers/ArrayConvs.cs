/*
 * Reads and writes big-endian integers in byte arrays, so the first byte is always the most
 * significant. AtoIS and IStoA form a matching two-byte pair. AtoL supplies the ticks that AtoDT
 * turns into a DateTime. AtoSTR reads a two-byte length followed by that many UTF-8 bytes and
 * moves the caller's offset past them.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace MelriVan.Helpers
{
    /// <summary>
    /// Konverze bloku s binarnimi daty
    /// </summary>
    public static class ArrayConvs
    {
        public static int AtoI(byte[] b, int offset = 0)
        {
            // A top byte above 0x7F sets the sign bit, so 00 00 01 02 gives 258 and FF FF FF FF
            // gives -1.
            return (Convert.ToInt32(b[offset]) << 24)
                + (Convert.ToInt32(b[1 + offset]) << 16)
                + (Convert.ToInt32(b[2 + offset]) << 8)
                + b[3 + offset];
        }

        public static short AtoIS(byte[] b, int offset = 0)
        {
            // The sum is computed as int and then cast, so 01 02 gives 258, while FF FE gives
            // 65534, which wraps to -2.
            return (short)((Convert.ToInt16(b[offset]) << 8) + b[1 + offset]);
        }

        /// <summary>
        /// Copy short to byte array
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static byte[] IStoA(short val)
        {
            // The low byte goes to index 1 and the high byte to index 0, the order AtoIS reads
            // back, so -2 becomes FF FE.
            byte[] a = new byte[] { 0x00, (byte)(val & 0x00ff) };
            val >>= 8;
            a[0] = (byte)(val & 0x00ff);
            return a;
        }
        public static int IStoA(short val, ref byte[] toArray, int offset)
        {
            toArray[offset + 1] = (byte)(val & 0x00ff);
            val >>= 8;
            toArray[offset] = (byte)(val & 0x00ff);
            // Returns the number of bytes written, so the caller can advance its own offset by it.
            return 2;
        }

        public static string AtoSTR(byte[] b, ref int offset)
        {
            // The length counts bytes, not characters; a prefix with its top bit set reads as
            // negative, and GetString then throws.
            int len = AtoIS(b, offset);
            string str = System.Text.Encoding.UTF8.GetString(b, 2 + offset, len);
            // Example: offset 0 with prefix 00 03 and three text bytes leaves offset at 5, ready
            // for the next field.
            offset += len + 2;
            return str;
        }

        public static DateTime AtoDT(byte[] b, int offset = 0)
        {
            // The eight bytes are taken as ticks; a value outside the DateTime range throws.
            return new DateTime(AtoL(b, offset));
        }

        public static long AtoL(byte[] b, int offset = 0)
        {
            return (Convert.ToInt64(b[offset]) << 56)
                + (Convert.ToInt64(b[1 + offset]) << 48)
                + (Convert.ToInt64(b[2 + offset]) << 40)
                + (Convert.ToInt64(b[3 + offset]) << 32)
                + (Convert.ToInt64(b[4 + offset]) << 24)
                + (Convert.ToInt64(b[5 + offset]) << 16)
                + (Convert.ToInt64(b[6 + offset]) << 8)
                + b[7 + offset];
        }

        /// <summary>
        /// Copy array content
        /// </summary>
        /// <param name="srcArray">source of datas</param>
        /// <param name="destArray">destination array</param>
        /// <param name="destOffset">destination offset</param>
        /// <param name="count">number of bytes to be copied</param>
        public static void Copy(byte[] srcArray, ref byte[] destArray, int destOffset, int count)
        {
            // The source is always read from index 0; a count of zero or less copies nothing.
            for (int i = 0; i <= count - 1; i++)
            {
                destArray[destOffset + i] = srcArray[i];
            }
        }

        public static void Copy2B(byte[] srcarray, ref byte[] destArray, int destOffset)
        {
            destArray[destOffset + 0] = srcarray[0];
            destArray[destOffset + 1] = srcarray[1];
        }


    }
}
