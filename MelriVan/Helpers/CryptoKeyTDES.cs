namespace MelriVan.Helpers
{
    /// <summary>
    /// Klic Triple-DES: 24 bajtu klice a 8 bajtu inicializacniho vektoru
    /// </summary>
    public class CryptoKeyTDES : ICryptoKey
    {
        public byte[] Key { get; }
        public byte[] IV { get; }

        private CryptoKeyTDES(byte[] key, byte[] iv)
        {
            Key = key;
            IV = iv;
        }

        public static ICryptoKey CreateKey(byte[] key24, byte[] iv8)
        {
            return new CryptoKeyTDES(key24, iv8);
        }
    }
}
