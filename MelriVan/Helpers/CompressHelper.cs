using System.IO;
using System.IO.Compression;

namespace MelriVan.Helpers
{
    /// <summary>
    /// Komprese obsahu zprav (priznak MessageOptionsEnum.Compressed): raw deflate
    /// </summary>
    public static class CompressHelper
    {
        /// <summary>
        /// Vraci pole, jehoz prvnich reserveFront bajtu je volnych (pro hlavicku) a za nimi komprimovana data;
        /// resultLen je delka komprimovanych dat.
        /// </summary>
        public static byte[] Compress(byte[] src, int srcOffset, int srcLen, int reserveFront, ref int resultLen)
        {
            using (MemoryStream ms = new MemoryStream(reserveFront + srcLen))
            {
                ms.SetLength(reserveFront);
                ms.Position = reserveFront;
                using (DeflateStream ds = new DeflateStream(ms, CompressionMode.Compress, true))
                {
                    ds.Write(src, srcOffset, srcLen);
                }
                resultLen = (int)ms.Length - reserveFront;
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Vraci jen rozbalena data
        /// </summary>
        public static byte[] Decompress(byte[] buf, int offset, int len)
        {
            using (MemoryStream msIn = new MemoryStream(buf, offset, len, false))
            using (DeflateStream ds = new DeflateStream(msIn, CompressionMode.Decompress))
            using (MemoryStream msOut = new MemoryStream(len * 4))
            {
                ds.CopyTo(msOut);
                return msOut.ToArray();
            }
        }
    }
}
