/*
 * Decides whether a dialled number is free of charge by checking it against the list from
 * PhoneRateConfigManager, first for an exact match and then for a shared prefix.
 */
using System;
using System.Collections.Generic;

namespace PMS.Client.Phone
{
    /// <summary>
    /// 免费电话管理
    /// </summary>
    public static class FreePhoneManager
    {
        /// <summary>
        /// 是否免费电话(T_FreePhone): 号码相同, 或两个号码前4位以上相同
        /// </summary>
        public static bool IsFreePhone(string phoneNo)
        {
            List<string> freePhoneList = PhoneRateConfigManager.GetFreePhoneList();
            if (freePhoneList.Contains(phoneNo))
            {
                return true;
            }
            foreach (string freePhone in freePhoneList)
            {
                // The 4-character prefix is tested first, so a match means the first four
                // characters agree; an entry or number shorter than 4 matches only exactly.
                // Example: entry 8001 and number 80015 share 8001.
                for (int i = 4; i <= 20; i++)
                {
                    if (freePhone.Length < i || phoneNo.Length < i)
                    {
                        break;
                    }
                    if (freePhone.Substring(0, i) == phoneNo.Substring(0, i))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
