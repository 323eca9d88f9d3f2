namespace MelriVan.Helpers
{
    /// <summary>
    /// Klic a inicializacni vektor symetricke sifry
    /// </summary>
    public interface ICryptoKey
    {
        byte[] Key { get; }
        byte[] IV { get; }
    }
}
