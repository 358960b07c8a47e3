/*
 * Returns false for an empty array; otherwise only the first entry is checked by
 * SystemInfo.CheckGlobleParam.
 */
using ETRIMP_BusinessLogic;

namespace PrisaTia
{
    public class GlobalSettingLogic
    {
        public bool CheckGlobleParam(string[] strs)
        {
            if (strs.Length == 0)
            {
                return false;
            }
            var util = new SystemInfo();
            return util.CheckGlobleParam(strs[0]);
        }
    }
}
