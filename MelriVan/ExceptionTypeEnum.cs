/*
 * Byte-backed exception kinds; after Info, each value is a separate bit, from 1 up to 32.
 */
namespace MelriVan
{
    /// <summary>
    /// Druh výjimky
    /// </summary>
    public enum ExceptionTypeEnum : byte
    {
        Info = 0,
        Warning = 1,
        Critical = 2,
        SQLError = 4,
        SQLErrorOwn = 8,
        FatalAndStop = 16,
        Security = 32
    }
}
