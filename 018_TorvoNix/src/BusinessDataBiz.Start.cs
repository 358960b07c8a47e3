using ETRIMP_BusinessLogic;
using ETRIMP_Common;

namespace TorvoNix
{
    public partial class BusinessDataBiz
    {
        /// <summary>
        /// 检查全局参数 (the start-argument check of the detail-collection program): the
        /// parameters are made global, then checked by SystemInfo.CheckGlobleParamWpf.
        /// </summary>
        /// <param name="strs">启动参数</param>
        /// <returns>正确返回true</returns>
        public bool CheckGlobleParam(string[] strs)
        {
            if (strs == null || strs.Length == 0)
                return false;

            GlobalSystemParam.SetGlobalParams(strs);
            return new SystemInfo().CheckGlobleParamWpf(strs);
        }
    }
}
