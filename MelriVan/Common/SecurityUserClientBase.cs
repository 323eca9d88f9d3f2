/*
 * Static helpers for client login and user levels. Password bytes come from
 * SecurityHelper.GetPwdBytes, using the core's CryptoKey and a second argument chosen by login
 * type, and the string variant encodes them as Base64. The user-level helpers expect each item's
 * array position to equal its Key: UserLevelsPrepare builds such an array and UserLevelGetName
 * relies on it.
 */
using System;
using System.Collections.Generic;
using System.Security;
using MelriVan.Helpers;
using MelriVan.Models.Arrays;
using MelriVan.Models.Core;
using MelriVan.Services;

namespace MelriVan.Common
{
    public class SecurityUserClientBase
    {
        /// <summary>
        /// Vrátí heslo v bytech podle typu přihlášení
        /// </summary>
        [SecurityCritical]
        internal static byte[] GetPwdBytesFromLoginInfo(ClientCoreBase core, LoginTypeEnum loginType, string user, string pwd, ref AppException aEx)
        {
            byte[] pwdBytes = null;
            // User logins pass the user name as the second argument, while PIN and RFID logins
            // pass a fixed string and ignore user. Any other type sets aEx with code 20200 and
            // returns null.
            switch (loginType)
            {
                case LoginTypeEnum.User:
                    pwdBytes = SecurityHelper.GetPwdBytes(core.CryptoKey, user, pwd);
                    break;
                case LoginTypeEnum.PIN:
                    pwdBytes = SecurityHelper.GetPwdBytes(core.CryptoKey, "PIN_SALT_PLACEHOLDER", pwd);
                    break;
                case LoginTypeEnum.RFID:
                    pwdBytes = SecurityHelper.GetPwdBytes(core.CryptoKey, "RFID_SALT_PLACEHOLDER", pwd);
                    break;
                default:
                    aEx = new AppException("Neplatný typ přihlášení", 20200);
                    break;
            }
            return pwdBytes;
        }

        /// <summary>
        /// Vrátí heslo podle typu přihlášení jako Base64 text
        /// </summary>
        [SecurityCritical]
        internal static string GetPwdBytesFromLoginInfoString(ClientCoreBase core, LoginTypeEnum loginType, string user, string pwd, ref AppException aEx)
        {
            byte[] pwdBytes = GetPwdBytesFromLoginInfo(core, loginType, user, pwd, ref aEx);
            // aEx is only assigned on failure, so callers must pass it in as null; a non-null
            // value on entry makes this return null.
            if (aEx != null)
                return null;
            return Convert.ToBase64String(pwdBytes);
        }

        /// <summary>
        /// Název uživatelské úrovně
        /// </summary>
        public static string UserLevelGetName(KeyValueItem[] userLevels, int userLevel)
        {
            // Looks up by array position, not by Key; an index outside the array or an empty slot
            // gives null.
            if (userLevels == null || userLevel < 0 || userLevel > userLevels.Length - 1 || userLevels[userLevel] == null)
                return null;
            return userLevels[userLevel].Value;
        }

        /// <summary>
        /// Uživatelské úrovně nižší než zadaná úroveň
        /// </summary>
        public static KeyValueItem[] UserLevelsGetToLevel(KeyValueItem[] userLevels, int toUserLevel)
        {
            if (userLevels == null || userLevels.Length == 0)
                return new KeyValueItem[0];
            List<KeyValueItem> items = new List<KeyValueItem>(10);
            foreach (KeyValueItem item in userLevels)
            {
                // Keeps input order and compares Key strictly: a toUserLevel of 3 keeps keys 0, 1
                // and 2, and null items are skipped.
                if (item != null && item.Key < toUserLevel)
                    items.Add(item);
            }
            return items.ToArray();
        }

        /// <summary>
        /// Rozmístí uživatelské úrovně 0 až 10 podle klíče
        /// </summary>
        internal static KeyValueItem[] UserLevelsPrepare(KeyValueItem[] userLevels)
        {
            KeyValueItem[] levels = new KeyValueItem[11];
            if (userLevels != null)
            {
                foreach (KeyValueItem item in userLevels)
                {
                    // Keys outside 0 to 10 are dropped, a repeated key keeps the last item, and
                    // slots with no item stay null.
                    if (item != null && item.Key >= 0 && item.Key <= 10)
                        levels[item.Key] = item;
                }
            }
            return levels;
        }
    }
}
