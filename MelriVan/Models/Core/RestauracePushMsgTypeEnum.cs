/*
 * Restaurant push message kinds whose values are taken from the matching PushTypeEnum members, so
 * a cast between the two enums keeps its meaning.
 */
namespace MelriVan.Models.Core
{
    /// <summary>
    /// Restaurace, typ Push notifikace pro zařízení
    /// </summary>
    public enum RestauracePushMsgTypeEnum : int
    {
        Unknown = 0,
        StulNovy            = (int)PushTypeEnum.RestauraceStulNovy,
        StulLock            = (int)PushTypeEnum.RestauraceStulLock,
        StolyUnlock         = (int)PushTypeEnum.RestauraceStolyUnlock,
        PoznamkaZmena       = (int)PushTypeEnum.RestauracePoznamkaZmena
    }
}
