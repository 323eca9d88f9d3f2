using System.IO;

namespace MelriVan.Helpers
{
    public static class IOHelper
    {
        /// <summary>
        /// Cesta k souboru ve slozce; bez slozky jen soubor
        /// </summary>
        public static string GetPath(string folder, string file)
        {
            if (string.IsNullOrEmpty(folder))
                return file;
            return Path.Combine(folder, file);
        }

        /// <summary>
        /// Obsah textoveho souboru, null kdyz soubor neexistuje
        /// </summary>
        public static string GetFileTextContent(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return null;
            return File.ReadAllText(path);
        }
    }
}
