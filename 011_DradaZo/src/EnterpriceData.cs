/*
 * Wraps one SystemInfo instance, created in the constructor, and forwards each call to it
 * unchanged. Every method except QueryTaxReFundRate catches any exception and returns a fallback
 * value instead: null, an empty string or 0. Callers must therefore test for those values rather
 * than catch errors.
 */
using System.Collections.Generic;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;

namespace DradaZo
{
    /// <summary>
    /// 获取从金三下载的数据和状态
    /// </summary>
    public class EnterpriceData
    {
        /// <summary>
        /// Shared by all methods and created once for each EnterpriceData instance, so every call
        /// goes through the same SystemInfo object.
        /// </summary>
        SystemInfo sys;

        /// <summary>
        /// 构造方法
        /// </summary>
        public EnterpriceData()
        {
            sys = new SystemInfo();
        }

        /// <summary>
        /// 查询出注册企业信息
        /// </summary>
        public IList<Entities.PlatFormEntities.EnterpriceEntity> GetEnterpriceInfo()
        {
            try
            {
                return sys.GetEnterpriceInfo();
            }
            catch
            {
                // Any failure becomes null, so callers must null-check before enumerating the
                // result.
                return null;
            }
        }

        /// <summary>
        /// 获取企业版本
        /// </summary>
        /// <returns></returns>
        public string GetSbVersion()
        {
            try
            {
                return sys.GetSbVersion();
            }
            catch
            {
                // An empty string stands for any exception.
                return "";
            }
        }

        /// <summary>
        /// 校验用户 如果成功返回统一社会编码
        /// </summary>
        public string TssbLogin(string userName)
        {
            try
            {
                return sys.TssbLogin(userName);
            }
            catch
            {
                // Any exception yields an empty string in place of the code that a successful
                // check returns.
                return "";
            }
        }

        public int CheckCpinfo(string cpcode, string nsrdjNo, string shxyNo)
        {
            try
            {
                return sys.CheckCpinfo(cpcode, nsrdjNo, shxyNo);
            }
            catch (System.Exception)
            {
                // Any exception is reported as 0, which callers receive like an ordinary result.
                return 0;
            }
        }

        public IList<Entities.PlatFormEntities.TaxRefundRateEntity> QueryTaxReFundRate(string tableName, string where, int pageSize, int currentIndex, out int recordOut)
        {
            // No try/catch here, so exceptions from SystemInfo reach the caller.
            return sys.QueryTaxReFundRate(tableName, where, pageSize, currentIndex, out recordOut);
        }
    }
}
