using SkiaSharp;
using System;

namespace MelriVan.Helpers
{
    /// <summary>
    /// Nacteni loga provozovny
    /// </summary>
    public static class LogoHelper
    {
        /// <summary>
        /// Decodes the image bytes (PNG, JPEG, BMP...) into image; on failure image is null and
        /// the error is both set in aEx and returned.
        /// </summary>
        public static AppException LogoReadFromArray(byte[] data, ref SKImage image, ref AppException aEx)
        {
            image = null;
            try
            {
                image = SKImage.FromEncodedData(data);
            }
            catch (Exception ex)
            {
                aEx = new AppException("Logo se nepodařilo načíst.", ex);
                return aEx;
            }
            if (image == null)
            {
                aEx = new AppException("Logo se nepodařilo načíst.");
                return aEx;
            }
            return null;
        }
    }
}
