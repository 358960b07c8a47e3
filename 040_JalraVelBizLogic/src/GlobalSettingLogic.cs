/*
 * Checks the system's global parameter array. A non-null, non-empty array is stored through
 * GlobalSystemParam.SetGlobalParams and then validated by SystemInfo.CheckGlobleParamWpf, whose
 * result is returned.
 */
using ETRIMP_BusinessLogic;

namespace JalraVelBizLogic
{
   public class GlobalSettingLogic
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public GlobalSettingLogic() { }
        #endregion


        #region  检查全局参数
        /// <summary>
        /// 检查全局参数是否正确
        /// </summary>
        /// <param name="strs">系统全局参数</param>
        /// <returns>正确返回true 相反 返回false</returns>
        public bool CheckGlobleParam(string[] strs)
        {
            if (strs != null)
            {
                if (strs.Length > 0)
                {
                    // Storing happens before validation, so the parameters stay set even when the
                    // check returns false. Null or empty input stores nothing and returns false.
                    ETRIMP_Common.GlobalSystemParam.SetGlobalParams(strs);

                    SystemInfo _SystemInfo = new SystemInfo();
                    return _SystemInfo.CheckGlobleParamWpf(strs);
                }
            }
            return false;
        }
        #endregion

    }
}
