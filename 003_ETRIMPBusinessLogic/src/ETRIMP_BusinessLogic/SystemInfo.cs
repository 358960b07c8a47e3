/*
 * Business-layer facade over the data-access EnterpriseInfo class: each data method creates a new
 * EnterpriseInfo and forwards to it. Several wrappers catch any exception and return a default (""
 * or 0) instead. CheckGlobleParam parses a semicolon-separated startup string into the static
 * GlobalSystemParam fields that the rest of the client reads. CheckGlobleParamWpf compares a
 * launch argument against GlobalSystemParam.CheckMark. QueryExchangeRate filters the full rate
 * table down to a limittime range.
 */
using System;
using System.Collections.Generic;
using Entities.PlatFormEntities;
using static Entities.PlatFormEntities.SystemInfoEntities;
using DataAccess_SystemInfo;
using System.Data;
using System.Collections;
using ETRIMP_Common;

namespace ETRIMP_BusinessLogic
{
    public class SystemInfo
    {   
        /// <summary>
        /// 获取当前企业信息
        /// </summary>
        /// <returns></returns>
        public IList<EnterpriceEntity> GetEnterpriceInfo()
        {
            EnterpriseInfo ei = new EnterpriseInfo();
            return ei.GetEnterpriceInfo();
        }

        /// <summary>
        /// 获取申报程序版本
        /// </summary>
        /// <returns></returns>
        public string GetSbVersion()
        {
            try
            {
                EnterpriseInfo ei = new EnterpriseInfo();
                // A null declaration-info result also ends up in the catch below, because reading
                // Sb_version from it throws.
                return ei.GetDeclarationInfo().Sb_version;
            }
            catch
            {
                return "";
            }

        }

        /// <summary>
        /// 登录云端系统查询用户信息
        /// </summary>
        /// <returns></returns>
        public string TssbLogin(string userName)
        {
            try
            {
                EnterpriseInfo ei = new EnterpriseInfo();
                return ei.TssbLogin(userName);
            }
            catch
            {
                return "";
            }

        }


        /// <summary>
        /// 登录企业操作人员，企业操作人账号管理
        /// </summary>
        /// <returns></returns>
        public int CheckCpinfo(string cpcode, string nsrdjNo, string shxyNo)
        {
            try
            {
                EnterpriseInfo ei = new EnterpriseInfo();
                return ei.CheckCpinfo(cpcode, nsrdjNo, shxyNo);
            }
            catch
            {
                // Any exception from the data layer returns 0.
                return 0;
            }
        } 


        /// <summary>
        /// 统计退税率
        /// </summary>
        /// <returns></returns>
        public IList<TaxRefundRateEntity> QueryTaxReFundRate(string tableName, string where, int pageSize, int currentIndex, out int recordOut)
        {
            EnterpriseInfo ei = new EnterpriseInfo();
            return ei.QueryTaxReFundRate(tableName, where, pageSize, currentIndex, out recordOut);
        }

        /// <summary>
        /// 检查wpf传入的参数是否合法
        /// </summary>
        /// <returns></returns>
        public bool CheckGlobleParamWpf(string[] param)
        {
            // Only the part of the first argument before its first ';' is compared, so "ABC;x" is
            // checked as "ABC". A null or empty array throws here, because nothing in this method
            // catches it.
            string cpcode = param[0];
            if (param[0].IndexOf(';') > -1)
            {
                cpcode = param[0].Split(';')[0];
            }
            // string.Equals is an ordinal, case-sensitive comparison.
            if (cpcode.Equals(GlobalSystemParam.CheckMark))
            {
                return true;
            }
            return false;
        }

        public bool CheckGlobleParam(string appStartParam)
        {
            // A missing string throws instead of returning false, unlike the parse failures below.
            if (string.IsNullOrEmpty(appStartParam))
                throw new Exception("ETRIMP客户端启动失败。错误信息：程序刚开始启动时未获取全局变量值！");

            // Fields are read by position: 0 to 16, then 19 (17 and 18 are skipped). A string with
            // fewer than 20 fields throws IndexOutOfRangeException, which the catch turns into
            // false. Values assigned before the failing index stay in GlobalSystemParam.
            string[] thisData = appStartParam.Split(new char[] { ';' });
            try
            {
                // The config and skin objects are replaced on every call before their members are
                // filled.
                GlobalSystemParam.SystmeConfig = new SystemConfigurationEntity();
                GlobalSystemParam.SystmeConfig.DeclareLocal = new DeclareLocal ();

                GlobalSystemParam.Currentskin = new PlatformSkinEntity(); //当前皮肤放在公有参数里
                GlobalSystemParam.Cpcode = thisData[0];
                GlobalSystemParam.Cpname = thisData[1]; //往程序的公有参数里赋值
                // The literal text "null" leaves the existing NsrdjNo value unchanged rather than
                // clearing it.
                if (thisData[2] != "null")
                {
                    GlobalSystemParam.NsrdjNo = thisData[2];
                }
                if (thisData[3] != "null")
                {
                    GlobalSystemParam.ShxyNo = thisData[3];
                }
                GlobalSystemParam.AppBase = thisData[4];
                GlobalSystemParam.ExportFilePath = thisData[5];
                GlobalSystemParam.SystmeConfig.DeclareLocal.User = thisData[6];
                if (thisData[7] != "null")
                {
                    GlobalSystemParam.SystmeConfig.DeclareLocal.Password = thisData[7];
                }
                GlobalSystemParam.ExportRebateWebsite = thisData[8];//导出数据网址
                // bool.Parse accepts only "true" or "false", in any case; other text throws, so
                // the method returns false.
                GlobalSystemParam.IsExit = bool.Parse(thisData[9]);//是否退出时进行数据备份标记
                GlobalSystemParam.IsUnSave = bool.Parse(thisData[10]);//是否退出未保存的单据标记
                GlobalSystemParam.sysDownloadPath = thisData[11];
                GlobalSystemParam.sysDownLoadFileName = thisData[12];
                // The enum is parsed case-insensitively, by member name or numeric value.
                GlobalSystemParam.CurrentSBVersionType = (CommonEnum.DeclareSystemType)Enum.Parse(typeof(CommonEnum.DeclareSystemType), thisData[13], true);
                GlobalSystemParam.NewSysVersion = thisData[14];
                GlobalSystemParam.UpdatePage = thisData[15];//用于更新的网页路径

                GlobalSystemParam.Serial_sy_flag = bool.Parse(thisData[16]);

                GlobalSystemParam.SystmeConfig.SkinStyle = thisData[19];
                return true;
            }
            catch
            {
                return false;
            }
        }

        #region 查询外部汇率接口
        public DataTable QueryExchangeRate(string startDate, string endDate)
        {
            DataTable dtNBHL = null;
            DataRow[] insertRows = null;

            dtNBHL = (new EnterpriseInfo()).QueryExchangeRate();

            // Embedded quotes are doubled so the filter expression stays valid, and null dates
            // become "". Select runs on a copy, so the matched rows do not belong to dtNBHL and
            // survive the Rows.Clear below.
            insertRows = dtNBHL.Copy().Select("limittime >= '" + (startDate ?? "").Replace("'", "''") + "' and limittime <= '" + (endDate ?? "").Replace("'", "''") + "'");
            // No matches gives null, not an empty table.
            if (insertRows.Length == 0)
                return null;

            // The original table is reused so the result keeps its column schema.
            dtNBHL.Rows.Clear();

            for (int i = 0; i < insertRows.Length; i++)
            {
                dtNBHL.Rows.Add(insertRows[i].ItemArray);
            }

            return dtNBHL;
            
        }
        #endregion
    }
}
