/*
 * Handles grid edits and currency conversion for the customs data, plus a set of thin query
 * wrappers. ModifyData turns one edited cell into one UPDATE per selected entity and runs them as
 * a single list. For the is_check_outorprot column it calls GetSpecialModify to copy the details
 * of a matching customs file. The exchange-rate helpers derive a yyyyMM key from a date string and
 * look up rates in a dictionary or in an HlCodeEntity collection. The rest of the methods build or
 * pass through SQL text and return rows, counts, DataSets or stored procedure names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvmeBex;
using Entities.SC;
using Entities.SC.PIMVerificationEntities;
using Newtonsoft.Json;
using System.Xml;
using ETRIMP_Common;
using System.Text.RegularExpressions;
using DataAccess_CustomsDeclaration;
using ETRIMP_BusinessLogic;
using System.Data;
using CaldaNia;
using Entities;
using System.Collections.ObjectModel;
using Entities.ExchangeRateEntities;
using DDIT.OnlineDeclare;

namespace TalviFen
{
    public partial class BizLogic
    {
        /// <summary>
        /// Returns true once every update has been sent. On any exception it logs the error and
        /// returns false, and erroMessg is empty in both cases.
        /// </summary>
        public bool ModifyData(Dictionary<string, Dictionary<string, string>> _dicEntity, IEnumerable<ParentClass> SelectedCollection, string column, string changetotext, out string erroMessg)
        {
            try
            {
                // The table name is the runtime type name of the first selected entity. An empty
                // selection throws here, and the catch below turns that into false.
                ParentClass entityClass = SelectedCollection.First();
                string name = entityClass.GetType().Name;
                //如果此栏位是日期  需要特殊处理
                if (_dicEntity[column]["Type"].ToUpper().Contains("DATETIME") && changetotext.Trim().Length > 0)
                {
                    DateTime time;
                    bool crrectData = DateTime.TryParse(changetotext, out time);
                    if (crrectData)
                    {
                        changetotext = time.ToString("yyyy-MM-dd");
                    }
                }
                else if (_dicEntity[column]["Type"].ToUpper().Contains("DATETIME") && changetotext.Trim().Length < 1)
                {
                    // A blank date becomes the SQL keyword NULL, which is written without quotes
                    // below.
                    changetotext = "NULL";
                }
                if (changetotext != null)
                {
                    // Quotes are doubled once here. GetSpecialModify receives this already-escaped
                    // text and does not double it again.
                    changetotext = changetotext.Replace("'", "''");
                }
                string sql = "";
                // Any cell whose text is exactly NULL, in any column type, is also written as SQL
                // NULL.
                if ("NULL".Equals(changetotext))
                {
                    sql = string.Format(" {0} = {1} ", column, changetotext);
                }
                else
                {
                    if (YCSDKCommon.SBSQLSource.Equals(name) && ("is_stock_date".Equals(column) || "is_stock_date_ysworksheet".Equals(column)))
                    {
                        // On the SBSQLSource table, setting is_stock_date also clears
                        // is_up_outorprot in the same statement.
                        if ("is_stock_date".Equals(column))
                        {
                            sql = string.Format(" {0} = '{1}' ,is_up_outorprot = '' ", column, changetotext);
                        }
                        else
                        {
                            // The _ysworksheet column is stored in is_stock_date itself. The {0}
                            // argument does not appear in this format string.
                            sql = string.Format(" is_stock_date = '{1}' ", column, changetotext);
                        }
                    }
                    else if (!"is_check_outorprot".Equals(column))
                    {
                        sql = string.Format(" {0} = '{1}' ", column, changetotext);
                    }

                }

                List<string> list = new List<string>();
                foreach (ParentClass p in SelectedCollection)
                {
                    if ("is_check_outorprot".Equals(column))
                    {
                        sql = GetSpecialModify(name, changetotext, p);
                    }
                    // Each row is matched by its own primary-key name and value, and the value is
                    // escaped by SqlLiteral.
                    list.Add(string.Format("update {0} set {1} where {2}='{3}'", name, sql, p.GetPrimaryKeyName(), SqlLiteral(p.GetPrimaryKeyValue())));
                }
                if (list.Count > 0)
                {
                    // All statements go to ExcuteSql in one call, after the loop has built every
                    // one.
                    dataOperate.ExcuteSql(list);
                }
                erroMessg = string.Empty;
                return true;
            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "推送到报关系统失败");
                erroMessg = string.Empty;
                return false;
            }
        }

        /// <summary>
        /// Builds the SET clause for is_check_outorprot. It picks the customs file whose Department
        /// equals the entity's Impid, or otherwise the first file found for that Declare_Type. If
        /// the table is neither of the two handled ones, or no file is found, only the status is
        /// set.
        /// </summary>
        private string GetSpecialModify(string tableName, string changetotext, ParentClass obj)
        {
            string changetomiddle = string.Empty;
            string sql = " select sys_date,Data_source,Self_File_Name,Self_File_File_Path,guid,Department,Declare_Type from Data_OutCustomsFile where Declare_Type='" + changetotext + "' ";
            // One query serves every row of a ModifyData call, but it is repeated once per
            // selected entity.
            IList<CommodityCode> filemodel = dataOperate.QueryData<CommodityCode>(sql);
            switch (tableName)
            {
                case YCSDKCommon.SBSQLJLCK:
                    {
                        // The cast assumes the entity type matches the table constant. A mismatch
                        // throws InvalidCastException, which ModifyData catches.
                        jlck_info jlck = (jlck_info)obj;
                        var content = filemodel.Where<CommodityCode>(d => Convert.ToString(d.Department) == Convert.ToString(jlck.Impid));
                        if (content.ToList().Count > 0)
                        {
                            changetomiddle = string.Format(" is_check_outorprot='{0}',IS_STOCK_CHEKC_FILENAME='{1}',IS_STOCK_CHECK_DATA='{2}',IS_STOCK_CHECK_SOURCE='{3}',IS_STOCK_CHECK_DATE='{4}' ", changetotext, SqlLiteral(content.First().Self_File_Name), SqlLiteral(content.First().Self_File_File_Path), SqlLiteral(content.First().Data_source), SqlLiteral(content.First().sys_date));
                        }
                        else if (filemodel.Count > 0)
                        {
                            changetomiddle = string.Format(" is_check_outorprot='{0}',IS_STOCK_CHEKC_FILENAME='{1}',IS_STOCK_CHECK_DATA='{2}',IS_STOCK_CHECK_SOURCE='{3}',IS_STOCK_CHECK_DATE='{4}' ", changetotext, SqlLiteral(filemodel[0].Self_File_Name), SqlLiteral(filemodel[0].Self_File_File_Path), SqlLiteral(filemodel[0].Data_source), SqlLiteral(filemodel[0].sys_date));
                        }
                    }
                    break;
                case YCSDKCommon.SBSQLJLSB:
                    {
                        jljk_info jljk = (jljk_info)obj;
                        var content = filemodel.Where<CommodityCode>(d => Convert.ToString(d.Department) == Convert.ToString(jljk.Impid));
                        if (content.ToList().Count > 0)
                        {
                            // The SBSQLJLSB table records only the file name and path, in its
                            // LCLQWJ columns.
                            changetomiddle = string.Format(" is_check_outorprot='{0}',IS_STOCK_LCLQWJ_PDF='{1}',IS_STOCK_LCLQWJ_DATA='{2}' ", changetotext, SqlLiteral(content.First().Self_File_Name), SqlLiteral(content.First().Self_File_File_Path));
                        }
                        else if (filemodel.Count > 0)
                        {
                            changetomiddle = string.Format(" is_check_outorprot='{0}',IS_STOCK_LCLQWJ_PDF='{1}',IS_STOCK_LCLQWJ_DATA='{2}' ", changetotext, SqlLiteral(filemodel[0].Self_File_Name), SqlLiteral(filemodel[0].Self_File_File_Path));
                        }
                    }
                    break;
            }
            if (string.IsNullOrEmpty(changetomiddle))
            {
                changetomiddle = string.Format(" is_check_outorprot='{0}' ", changetotext);
            }
            return changetomiddle;
       }

        /// <summary>
        /// Convert.ToString turns null into an empty string, so a null key or field is written as
        /// ''.
        /// </summary>
        private static string SqlLiteral(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Gets the rmb_amt.
        /// </summary>
        /// <param name="date">Date.</param>
        /// <param name="usd_amt">US dollar amount.</param>
        /// <param name="Hldic">Exchange rates by month.</param>
        public decimal GetRmb_amt(string date, decimal usd_amt, Dictionary<string, decimal> Hldic)
        {
            if (!string.IsNullOrEmpty(date))
            {
                // The key uses characters 0-3 and 5-6, so 2014-05-30 gives 201405. A date shorter
                // than seven characters throws ArgumentOutOfRangeException.
                string ckey = date.Substring(0, 4) + date.Substring(5, 2);
                if (Hldic.Keys.Contains(ckey))
                {
                    // Rates are stored per 100 USD. A rate of 620.5 and 1000 USD give 620.5 × 1000
                    // / 100 = 6205.00.
                    return Math.Round(Hldic[ckey] * usd_amt / 100, 2);  // 1美元等于多少人民币
                }
            }

            return decimal.Parse("0.0");
        }

        /// <summary>
        /// 20140530
        /// 根据汇率代码表获取币种金额
        /// </summary>
        /// <param name="date"></param>
        /// <param name="yb_amt"></param>
        /// <param name="yb_bz"></param>
        /// <returns></returns>
        public decimal GetAmt(string date, string yb_bz, ObservableCollection<HlCodeEntity> HlJkbgd, string name, decimal yb_amt)
        {
            List<HlCodeEntity> hlList;
            // The substring runs before any null check, so a null or short date throws here.
            string t_monthBZ = date.Substring(0, 4) + date.Substring(5, 2);
            if (name == "人民币金额")
            {
                // The rate is looked up by currency name and month. Only the first match is used
                // if duplicates exist.
                hlList = HlJkbgd.ToList().Where(a => a.hlmc == yb_bz && a.year_month == t_monthBZ).ToList();
                if (hlList != null && hlList.Count > 0)
                {
                    List<HlCodeEntity> hlListRMB = HlJkbgd.ToList().Where(a => a.hlmc == ("人民币") && a.year_month == t_monthBZ).ToList();//两个都从汇率表里面取 20150729
                    // The RMB rate must be positive. That check avoids a division by zero.
                    if (hlListRMB != null && hlListRMB.Count > 0 && hlListRMB[0].hl > 0)
                    {
                        // This is a cross rate through the RMB entry. For example, amount 100 with
                        // a currency rate of 700 and an RMB rate of 100 gives 100 × 700 / 100 =
                        // 700.00.
                        return Math.Round(yb_amt * hlList[0].hl / hlListRMB[0].hl, 2);
                    }
                }
            }
            else if (name == "美元金额")
            {
                hlList = HlJkbgd.ToList().Where(a => a.hlmc == yb_bz && a.year_month == t_monthBZ).ToList();
                if (hlList != null && hlList.Count > 0)
                {
                    // As in GetRmb_amt, the rate is per 100 units. Amount 50 at rate 650 gives
                    // 325.00.
                    return Math.Round(
                       yb_amt * hlList[0].hl / 100
                    , 2);
                }
            }
            else
            {
                // Any other name returns 0 without a lookup.
                return decimal.Parse("0.0");
            }
            return decimal.Parse("0.0");
        }

        /// <summary>
        /// 20140530
        /// 根据汇率代码表获取汇率
        /// </summary>
        /// <param name="date"></param>
        /// <param name="yb_bz"></param>
        /// <returns></returns>
        public decimal GetHlFromHlCode(string date, string yb_bz, ObservableCollection<HlCodeEntity> HlJkbgd)
        {
            string t_monthBZ = date.Substring(0, 4) + date.Substring(5, 2);
            if (yb_bz == "美元")
            {
                // 美元 always returns 100, matching the per-100 base used by the other helpers.
                return 100;
            }
            List<HlCodeEntity> hlList;
            hlList = HlJkbgd.ToList().Where(a => a.hlmc == yb_bz && a.year_month == t_monthBZ).ToList();
            if (hlList != null && hlList.Count > 0)
            {
                return hlList.First().hl;
            }
            // An unknown currency or month gives 0, not an exception.
            return 0;
        }

        /// <summary>
        /// 更新美元汇率   20140530
        /// </summary>
        /// <param name="date">日期</param>
        /// <param name="usd_amt">美元金额.</param>
        /// <returns></returns>
        public decimal GetRmb_amtHl(string date, decimal usd_amt, ObservableCollection<HlCodeEntity> HlJkbgd)
        {
            if (!string.IsNullOrEmpty(date))
            {
                string ckey = date.Substring(0, 4) + date.Substring(5, 2);
                // Only the month is matched, not hlmc, so the first entry for that month in
                // collection order supplies the rate.
                List<HlCodeEntity> hlList = HlJkbgd.ToList().Where(a => a.year_month == ckey).ToList();
                if (hlList != null && hlList.Count > 0)
                {
                    return Math.Round(hlList[0].hl * usd_amt / 100, 2);  // 1美元等于多少人民币
                }
            }

            return decimal.Parse("0.0");
        }
        /// <summary>
        /// 查询汇率交易代码表
        /// </summary>
        /// <returns></returns>
        public IList<T> SelectHlCodeData<T>(DateTime DateTime)
        {
            // The yyyyMM key is taken from the formatted date, so 2014-05-30 gives 201405.
            string t_date = DateTime.ToString("yyyy-MM-dd").Substring(0, 4).ToString() + DateTime.ToString("yyyy-MM-dd").Substring(5, 2);
            string sqlbgd = "select * from data_HL_code where year_month =" + "'" + t_date + "'" + "";
            return dataOperate.QueryData<T>(sqlbgd);
        }
        public IList<T> SelectBgdFromInfoTable<T>(string sqlWhere)
        {
            // A null review status counts as not passed, through isnull. sqlWhere is inserted
            // right after that condition, so it must start with " and ".
            string sql = @"select * from YSSheet tb where (isnull(is_up_outorprot,'审核不通过')='审核通过') " + sqlWhere + @"
                               and trim(taxation_mode) in ('一般贸易','来料加工','进料加工')
                               and not exists
                                          (select 1 from jlsb_info info inner join jljk_info jk on jk.jljk_id=info.jlsb_id where jk.bgdh=tb.data_number and march_num is not null) 
                               order by data_number";
            return dataOperate.QueryData<T>(sql);
        }

        public IList<T> SelecthgdjcNoFromJlsb<T>()
        {
            string sql = @"select distinct hgdjc_no from jlsb_info";
            return dataOperate.QueryData<T>(sql);
        }

        public int SelectJlsbDataCount()
        {
            string sql = "select count(*) from load_j3_data";
            // count(*) always returns a number, so int.Parse gets a valid value here.
            return int.Parse(dataOperate.ExcuteScalar(sql).ToString());

        }

        public int SelectSzchxDataCount()
        {
            // The explicit NULL test is needed because NOT IN never matches a NULL status.
            string sqlWildcard = "select count(*) from " + "szchx_info" + " where is_check_outorprot not in ('报关完毕','制作中','审核已通过','报关完毕') or is_check_outorprot is NULL";
            return int.Parse(dataOperate.ExcuteScalar(sqlWildcard).ToString());

        }

        public IList<T> GetJlsbData<T>()
        {
            string sql = "select * from load_j3_data";
            return dataOperate.QueryData<T>(sql);

        }

        public IList<T> GetAllBgdData<T>(string sql)
        {
            return dataOperate.QueryData<T>(sql);
        }

        /// <summary>
        /// These three methods only return stored procedure names; the caller runs them.
        /// </summary>
        public string TryCalculate()
        {
            var sql = "usp_share_calculate_bonds";
            return sql;
        }
        public string TryCalculateJM()
        {
            var sql = "usp_share_calculate_bonds4jm";
            return sql;
        }
        public string TryCalculatePrint()
        {
            var sql = "usp_share_calculate_bonds4B";
            return sql;
        }
        /// <summary>
        /// 请求jlsb表中sb_ym最大的向下5条的数据
        /// </summary>
        /// <returns></returns>
        public DataSet SelectMaxSb_ymJlsbData()
        {
            string sqlWildcard = "select top 5  * from jlsb_info order by sb_ym desc ";
            return dataOperate.ReturnDataSet(sqlWildcard);
        }

        public bool SelectMaxssfplJlsbData()
        {
            string sqlWildcard = "select jljk_id from jljk_info ";
            // ExcuteScalar reads only the first column of the first row. The method is true when
            // jljk_info has a row whose first jljk_id is non-empty.
            object b = dataOperate.ExcuteScalar(sqlWildcard);
            if (b != null && b.ToString().Length > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 请求Jlfk_Fk中sb_ym最大的向下5条的数据
        /// </summary>
        /// <returns></returns>
        public DataSet SelectJlfk_FkData()
        {
            string sqlWildcard = "select top 5  * from Jlfk_Fk order by sb_ym desc ";
            return dataOperate.ReturnDataSet(sqlWildcard);
        }

        public int ExcuteInt(string sql)
        {
            return dataOperate.ExecuteNonQuery(sql);
        }

        public IList<T> SelectTryCalData<T>(string sql)
        {
            return dataOperate.QueryData<T>(sql);
        }

        public IList<T> GetTableInfo<T>(string tableName)
        {
            CustomsDeclarationDataAccess dao = new CustomsDeclarationDataAccess();
            return dao.GetTableInfo<T>(tableName);
        }
        /// <summary>
        /// 获取TABLE
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public IList<T> GetTable<T>(string sqlbgdxhWhere, string sqlbgdWhere, string maxDate, string minDate)
        {
            // maxDate and minDate go in unquoted, so callers must pass quoted literals or SQL
            // expressions. Both extra where parts must start with " and ".
            string sql = " select tb.sys_date,fb.invt_rgst_hs_no,fb.dclr_no"
                + " from BGD_info tb inner join List_info fb on tb.xh=fb.list_info_id where  " + maxDate + " >= tb.sys_date"
                + " and tb.sys_date >=" + minDate + " " + sqlbgdWhere + " " + sqlbgdxhWhere
                + " union select tb.sys_date ,fb.invt_rgst_hs_no,fb.dclr_no from BGD_info tb inner join AntidumpingitemExtension"
                + " fb on tb.xh= fb.list_info_id where " + maxDate + " >= tb.sys_date and  "
                + " tb.sys_date >=" + minDate + " " + sqlbgdWhere + " " + sqlbgdxhWhere + " ";

            return dataOperate.QueryData<T>(sql);
        }
        public IList<T> GetTableCmdyInfo<T>(string tableName, string ljdateMAX, string ljdateMin)
        {
            // The date bounds are inserted unquoted here too, just as in GetTable.
            string sql = "select * from " + tableName +
           " where  " + ljdateMAX + " >= sys_date and sys_date >= " + ljdateMin + "";

            return dataOperate.QueryData<T>(sql);
        }
        public IList<T> GetSzchxTotalData<T>()
        {
            string sqlWildcard = "select * from " + "szchx_info" + "";
            return dataOperate.QueryData<T>(sqlWildcard);

        }
        public Dictionary<string, string> Get_NewbzdsDm_List(string keyName, string valueName)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            XmlDocument xmldoc = pageQuery.GetImportList();
            foreach (XmlNode no in xmldoc.DocumentElement["file"].ChildNodes)
            {
                //不添加表头行信息
                Regex reg = new Regex(@"^[a-zA-Z]+$");
                if (!reg.IsMatch(no.OuterXml))
                {
                    // A repeated key makes dict.Add throw. A missing attribute throws
                    // NullReferenceException.
                    dict.Add(no.Attributes[keyName].Value, no.Attributes[valueName].Value);
                }

            }
            return dict;
        }
        /// <summary>
        /// 修改打开表格时统计领域数量
        /// </summary>
        /// <returns></returns>
        public DataSet Get_ysTab_Count()
        {
            // The single count sits in the first cell of the first table of the returned DataSet.
            string sqlWildcard = "select count(*) from YSSheet";
            return dataOperate.ReturnDataSet(sqlWildcard);

        }


    }
}
