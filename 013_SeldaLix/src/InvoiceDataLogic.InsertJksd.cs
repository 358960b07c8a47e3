/*
 * Converts imported invoice interface data into parameter dictionaries and writes them to the
 * FPGL_JK510_SFPOSFD header table and the FPGL_JK510_SFPOSMX detail table, or hands them to
 * UpdateInvoiceRecords when isC is set. The DataTable overload of InsertJKSD reads header fields
 * from the first row and one detail from every row. The entity overload builds both through
 * GetDataDic reflection, filtered by column-name lists. Each header gets a fresh GUID as SFDID,
 * and that GUID is copied onto each of its details so they point to their parent; empty dates
 * become "1950-01-01". Also updates the FPGL_PASSWORD value with placeholder syntax chosen by
 * declare system type, and counts rows already imported for a seller number.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Globalization;
using ETRIMP_Common;
using EvmeBex;
using Entities.InvoiceEntities;
using System.Reflection;

namespace SeldaLix
{
    /// <summary>
    /// 数据处理类
    /// </summary>
    public partial class InvoiceDataLogic
    {
        #region 公共方法。

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="cdPwd"></param>
        /// <returns></returns>
        public int UpdatePassword(string cdPwd)
        {
            // The ZJ system type uses an @-prefixed parameter and every other type uses a
            // colon-prefixed one; both statements have no WHERE clause, so every row of
            // FPGL_PASSWORD receives the new value.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ZJ)
            {
                //发票管理数据库
                DataOperate u_dataOperate = new DataOperate();
                var sql = "update FPGL_PASSWORD set CDPASSWORD = @CDPASSWORD ";
                var parms1 = new Dictionary<string, object>();
                parms1.Add("@CDPASSWORD", cdPwd);
                return u_dataOperate.Update(sql, parms1);
            }
            else
            {
                DataOperate o_dataOperate = new DataOperate();
                var sql = "update FPGL_PASSWORD set CDPASSWORD = :CDPASSWORD ";
                var parms1 = new Dictionary<string, object>();
                parms1.Add(":CDPASSWORD", cdPwd);
                return o_dataOperate.Update(sql, parms1);
            }
        }

        /// <summary>
        /// 获取售方单号已导入的数量
        /// </summary>
        /// <param name="sd_no"></param>
        /// <returns></returns>
        public int GetImportSdNoInt(string sd_no)
        {
            // A null sd_no is treated as empty, and single quotes are doubled so the value stays
            // inside the SQL literal, e.g. A'B becomes A''B.
            return GetDataAmountValue(new DataOperate(), "", "select COUNT(1) from JK_SFD where sd_no='" + (sd_no ?? "").Replace("'", "''") + "'");
        }

        /// <summary>
        /// 将接口文件插入数据库
        /// </summary>
        /// <param name="dt">从接口文件中读取的数据源</param>
        public int InsertJKSD(DataTable dt, bool isC)
        {
            // Both maps are keyed by generated GUID strings; in this overload the header map only
            // ever holds the single header built from row 0.
            var jksfddic = new Dictionary<string, Dictionary<string, object>>();//插入主表
            var jksfmxdic = new Dictionary<string, Dictionary<string, object>>();//用于插入明细
            int val;
            // An empty table (Rows[0] throws), a missing column, or a date not matching the exact
            // format all end in the catch below and return 0.
            try
            {
                var sfdparams = new Dictionary<string, object>();
                // This GUID is the header's SFDID and is reused as the parent key on every detail
                // built in the loop below.
                var sfdChild_0 = Guid.NewGuid().ToString(); //创建一个子guid

                sfdparams.Add("@SFDID", sfdChild_0);//子表到明细使用
                // Header values come only from the first row, so all rows are expected to carry
                // the same header. A database null arrives as DBNull rather than null, and
                // DBNull.ToString() yields an empty string.
                sfdparams.Add("@SDNO"/* 售方单号GUID */, (dt.Rows[0]["SD_NO"] == null ? "" : dt.Rows[0]["SD_NO"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@DDNO"/* 订单号GUID */, (dt.Rows[0]["DD_NO"] == null ? "" : dt.Rows[0]["DD_NO"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@FLAG"/* 操作标志 */, (dt.Rows[0]["FLAG"] == null ? "" : dt.Rows[0]["FLAG"]).ToString().IsNullOrEmptyRE(""));

                // An empty invoice number is stored as the fixed value "1950-01-01", the same
                // placeholder used below for empty date fields.
                if (!string.IsNullOrEmpty((dt.Rows[0]["FPHM"] == null ? "" : dt.Rows[0]["FPHM"]).ToString().IsNullOrEmptyRE("")))
                {
                    sfdparams.Add("@FPHM"/* 发票号码 */,
                        (dt.Rows[0]["FPHM"] == null ? "" : dt.Rows[0]["FPHM"]).ToString().IsNullOrEmptyRE(""));
                }
                else
                {
                    sfdparams.Add("@FPHM"/* 发票号码 */, "1950-01-01");
                }
                sfdparams.Add("@FPDM"/* 发票代码 */, (dt.Rows[0]["FPDM"] == null ? "" : dt.Rows[0]["FPDM"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@SPLX"/* 税票类型代码 */, (dt.Rows[0]["SPLX"] == null ? "" : dt.Rows[0]["SPLX"]).ToString().IsNullOrEmptyRE(""));
                // An empty SFZZ value gets the same "1950-01-01" placeholder instead of an empty
                // string.
                if (!string.IsNullOrEmpty((dt.Rows[0]["SFZZ"] == null ? "" : dt.Rows[0]["SFZZ"]).ToString().IsNullOrEmptyRE("")))
                {
                    sfdparams.Add("@SFZZ"/* 是否作废 */, (dt.Rows[0]["SFZZ"] == null ? "" : dt.Rows[0]["SFZZ"]).ToString().IsNullOrEmptyRE(""));
                }
                else
                {
                    sfdparams.Add("@SFZZ"/* 是否作废 */, "1950-01-01");
                }
                sfdparams.Add("@SFYD"/* 是否失控 */, (dt.Rows[0]["SFYD"] == null ? "" : dt.Rows[0]["SFYD"]).ToString().IsNullOrEmptyRE(""));

                sfdparams.Add("@XFMC"/* 销方企业名称 */, (dt.Rows[0]["XFMC"] == null ? "" : dt.Rows[0]["XFMC"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@NSRSBH"/* 销方企业纳税人识别号 */, (dt.Rows[0]["NSRSBH"] == null ? "" : dt.Rows[0]["NSRSBH"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@XFDZ"/* 销方企业地址 */, (dt.Rows[0]["XFDZ"] == null ? "" : dt.Rows[0]["XFDZ"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@XFDH"/* 销方电话 */, (dt.Rows[0]["XFDH"] == null ? "" : dt.Rows[0]["XFDH"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@KHYH"/* 销方开户银行 */, (dt.Rows[0]["KHYH"] == null ? "" : dt.Rows[0]["KHYH"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@YHZH"/* 销方银行账户 */, (dt.Rows[0]["YHZH"] == null ? "" : dt.Rows[0]["YHZH"]).ToString().IsNullOrEmptyRE(""));

                sfdparams.Add("@GFMC"/* 购方企业名称 */, (dt.Rows[0]["GFMC"] == null ? "" : dt.Rows[0]["GFMC"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@GFNSRSBH"/* 购方企业纳税人识别号 */, (dt.Rows[0]["GFNSRSBH"] == null ? "" : dt.Rows[0]["GFNSRSBH"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@GFDZ"/* 购方企业地址 */, (dt.Rows[0]["GFDZ"] == null ? "" : dt.Rows[0]["GFDZ"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@GFDH"/* 购方电话 */, (dt.Rows[0]["GFDH"] == null ? "" : dt.Rows[0]["GFDH"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@GFYH"/* 购方开户银行 */, (dt.Rows[0]["GFYH"] == null ? "" : dt.Rows[0]["GFYH"]).ToString().IsNullOrEmptyRE(""));

                // A non-empty value must match "yyyy-MM-dd HH:mm:ss" exactly under en-US culture;
                // it is re-emitted with seven fractional digits, so a second-precision input gains
                // ".0000000". Any other format throws FormatException and the whole import returns
                // 0.
                if (!string.IsNullOrEmpty((dt.Rows[0]["RED_CONFIRM_TIME"] == null ? "" : dt.Rows[0]["RED_CONFIRM_TIME"]).ToString().IsNullOrEmptyRE("")))
                {
                    var dateTime = DateTime.ParseExact((dt.Rows[0]["RED_CONFIRM_TIME"] == null ? "" : dt.Rows[0]["RED_CONFIRM_TIME"]).ToString().IsNullOrEmptyRE(""),
                        "yyyy-MM-dd HH:mm:ss", new CultureInfo("en-US"));
                    sfdparams.Add("@RED_CONFIRM_TIME"/* 红字单审批完成时间 */, dateTime.ToString("yyyy-MM-dd HH:mm:ss.fffffff"));
                }
                else
                {
                    sfdparams.Add("@RED_CONFIRM_TIME"/* 红字单审批完成时间 */, "1950-01-01");
                }

                sfdparams.Add("@GFZH"/* 购方银行账户 */, (dt.Rows[0]["GFZH"] == null ? "" : dt.Rows[0]["GFZH"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@REF_SDH"/* 红字购方销方信息确认单编号 */, (dt.Rows[0]["REF_SDH"] == null ? "" : dt.Rows[0]["REF_SDH"]).ToString().IsNullOrEmptyRE(""));
                // Amounts are passed through as text; nothing here parses or checks them as
                // numbers.
                sfdparams.Add("@CE"/* 金额 */, (dt.Rows[0]["CE"] == null ? "" : dt.Rows[0]["CE"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@SE"/* 税额 */, (dt.Rows[0]["SE"] == null ? "" : dt.Rows[0]["SE"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@JE"/* 价格 */, (dt.Rows[0]["JE"] == null ? "" : dt.Rows[0]["JE"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@FPBBH"/* 发票版本号 */, (dt.Rows[0]["FPBBH"] == null ? "" : dt.Rows[0]["FPBBH"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@LSPSBM"/* 零税率标识 */, (dt.Rows[0]["LSPSBM"] == null ? "" : dt.Rows[0]["LSPSBM"]).ToString().IsNullOrEmptyRE(""));

                // KPRQ follows the same exact-format parsing and "1950-01-01" fallback as
                // RED_CONFIRM_TIME.
                if (!string.IsNullOrEmpty((dt.Rows[0]["KPRQ"] == null ? "" : dt.Rows[0]["KPRQ"]).ToString().IsNullOrEmptyRE("")))
                {
                    var dateTime = DateTime.ParseExact((dt.Rows[0]["KPRQ"] == null ? "" : dt.Rows[0]["KPRQ"]).ToString().IsNullOrEmptyRE(""), "yyyy-MM-dd HH:mm:ss",
                        new CultureInfo("en-US"));
                    sfdparams.Add("@KPRQ"/* 开票日期 */, dateTime.ToString("yyyy-MM-dd HH:mm:ss.fffffff"));
                }
                else
                {
                    sfdparams.Add("@KPRQ"/* 开票日期 */, "1950-01-01");
                }

                sfdparams.Add("@ZYSPMC"/* 货物或服务名称 */, (dt.Rows[0]["ZYSPMC"] == null ? "" : dt.Rows[0]["ZYSPMC"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@KPJH"/* 开票机号 */, (dt.Rows[0]["KPJH"] == null ? "" : dt.Rows[0]["KPJH"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@KPR"/* 开票人 */, (dt.Rows[0]["KPR"] == null ? "" : dt.Rows[0]["KPR"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@SKY"/* 收款人 */, (dt.Rows[0]["SKY"] == null ? "" : dt.Rows[0]["SKY"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@FHR"/* 复核人 */, (dt.Rows[0]["FHR"] == null ? "" : dt.Rows[0]["FHR"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@ZSFS"/* 征税方式 */, (dt.Rows[0]["ZSFS"] == null ? "" : dt.Rows[0]["ZSFS"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@YWBZ"/* 业务标志 */, (dt.Rows[0]["YWBZ"] == null ? "" : dt.Rows[0]["YWBZ"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@JSHJ"/* 价税合计 */, (dt.Rows[0]["JSHJ"] == null ? "" : dt.Rows[0]["JSHJ"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@KCE"/* 扣除额 */, (dt.Rows[0]["KCE"] == null ? "" : dt.Rows[0]["KCE"]).ToString().IsNullOrEmptyRE(""));
                sfdparams.Add("@TKJE"/* 退款金额 */, (dt.Rows[0]["TKJE"] == null ? "" : dt.Rows[0]["TKJE"]).ToString().IsNullOrEmptyRE(""));

                // The key is a GUID created just above in an empty map, so this check always
                // passes and the header is always added.
                if (!jksfddic.ContainsKey(sfdChild_0))
                {
                    jksfddic.Add(sfdChild_0, sfdparams);
                }

                // Every row, including row 0 which also supplied the header, becomes one detail,
                // so n rows give one header and n details.
                foreach (DataRow row in dt.Rows)
                {
                    //明细表插入数据
                    Dictionary<string, object> jksfmxparams = new Dictionary<string, object>();

                    var sfdmxChild_0 = Guid.NewGuid().ToString(); //创建一个子guid

                    jksfmxparams.Add("@SFDMXID"/* 子明细ID */, sfdmxChild_0);
                    jksfmxparams.Add("@SFDID"/* 父ID */, sfdChild_0);
                    jksfmxparams.Add("@SDNO"/* 售方单号 */, (row["SD_NO"] == null ? "" : row["SD_NO"]).ToString().IsNullOrEmptyRE(""));
                    jksfmxparams.Add("@SKM"/* 税控码 */, (row["SKM"] == null ? "" : row["SKM"]).ToString().IsNullOrEmptyRE(""));
                    jksfmxparams.Add("@SPBM"/* 商品编码 */, (row["SPBM"] == null ? "" : row["SPBM"]).ToString().IsNullOrEmptyRE(""));
                    jksfmxparams.Add("@SPMC"/* 商品名称 */, (row["SPMC"] == null ? "" : row["SPMC"]).ToString().IsNullOrEmptyRE(""));
                    jksfmxparams.Add("@GGXH"/* 规格型号 */, (row["GGXH"] == null ? "" : row["GGXH"]).ToString().IsNullOrEmptyRE(""));
                    jksfmxparams.Add("@XH"/* 序号 */, (row["XH"] == null ? "" : row["XH"]).ToString().IsNullOrEmptyRE(""));
                    jksfmxparams.Add("@LX"/* 商品类型 */, (row["LX"] == null ? "" : row["LX"]).ToString().IsNullOrEmptyRE(""));
                    jksfmxparams.Add("@SL"/* 商品数量 */, (row["SL"] == null ? "" : row["SL"]).ToString().IsNullOrEmptyRE(""));
                    jksfmxparams.Add("@JLDW"/* 计量单位 */, (row["JLDW"] == null ? "" : row["JLDW"]).ToString().IsNullOrEmptyRE(""));
                    jksfmxparams.Add("@DJ"/* 单价 */, (row["DJ"] == null ? "" : row["DJ"]).ToString().IsNullOrEmptyRE(""));
                    jksfmxparams.Add("@SE"/* 税额 */, (row["SE"] == null ? "" : row["SE"]).ToString().IsNullOrEmptyRE(""));

                    if (!jksfddic.ContainsKey(sfdmxChild_0))
                    {
                        jksfmxdic.Add(sfdmxChild_0, jksfmxparams);
                    }
                }

                // When isC is true both maps go to UpdateInvoiceRecords on a new instance;
                // otherwise InsertBatch writes them. Either result becomes the return value.
                if (isC)
                {
                    val = new InvoiceDataLogic().UpdateInvoiceRecords(jksfddic, jksfmxdic);
                }
                else
                {
                    val = new InvoiceDataLogic().InsertBatch(jksfddic, jksfmxdic);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged under the tag "InsertJKSD" and the caller only sees 0,
                // which InsertBatch can also return after a successful write with no details.
                CommonFunctions.WriteExceptionLog(ex, "InsertJKSD");
                val = 0;
            }

            return val;
        }

        /// <summary>
        /// 将接口文件插入数据库 FPGL_JK510_SFPOSFD和FPGL_JK510_SFPOSMX
        /// </summary>
        /// <param name="sfd">从接口文件中读取的数据源</param>
        public int InsertJKSD(jksfd_info sfd, List<string> sfdColumns, List<jksfd_mx> list, List<string> mxColumns, bool isC)
        {
            // Same flow as the DataTable overload, but fields come from the entity objects; only
            // properties named in sfdColumns and mxColumns become parameters.
            var jksfddic = new Dictionary<string, Dictionary<string, object>>();//插入主表
            var jksfmxdic = new Dictionary<string, Dictionary<string, object>>();//用于插入明细
            int val;
            try
            {
                // GetDataDic keys are bare property names, while the generated IDs below are
                // stored under "@SFDID" and "@SFDMXID" keys.
                var sfdparams = GetDataDic(sfd, sfdColumns);
                var sfdChild_0 = System.Guid.NewGuid().ToString(); //创建一个子guid
                sfdparams["@SFDID"]= sfdChild_0;//子表到明细使用
                // Add is safe here because the map is new and the key is a fresh GUID.
                jksfddic.Add(sfdChild_0, sfdparams);

                // A null list throws and is caught, returning 0; an empty list still sends the
                // header with no details.
                list.ForEach(x =>
                {
                    var jksfmxparams = GetDataDic(x, mxColumns);
                    var sfdmxChild_0 = System.Guid.NewGuid().ToString(); //创建一个子guid

                    // Indexer assignment overwrites any value already under these keys instead of
                    // throwing as Add would.
                    jksfmxparams["@SFDMXID"]= sfdmxChild_0;//子明细ID
                    jksfmxparams["@SFDID"]= sfdChild_0;//父ID
                    jksfmxdic.Add(sfdmxChild_0, jksfmxparams);
                });

                if (isC)
                {
                    val = new InvoiceDataLogic().UpdateInvoiceRecords(jksfddic, jksfmxdic);
                }
                else
                {
                    val = new InvoiceDataLogic().InsertBatch(jksfddic, jksfmxdic);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "InsertJKSD");
                val = 0;
            }

            return val;
        }

        /// <summary>
        /// Builds a parameter map from the public instance properties of DataEntity whose names
        /// appear in listColNams, matched case-sensitively. A null string property is set to empty
        /// on the passed entity itself and then added as "". A null DateTime? property, other than
        /// one named KPRQ in any letter case, is added as a DateTime of 1950-01-01. Any other null
        /// property, including a null KPRQ, is left out of the map entirely.
        /// </summary>
        public Dictionary<string, object> GetDataDic(object DataEntity, List<string> listColNams)
        {
            Dictionary<string, object> Params = new Dictionary<string, object>();

            foreach (var info in DataEntity.GetType().GetProperties())
            {
                if (listColNams.Contains(info.Name))
                {
                    if (info.GetValue(DataEntity, null) == null)
                    {
                        if (info.PropertyType.Equals(typeof(string)))
                        {
                            info.SetValue(DataEntity, string.Empty, null);
                        }
                        else if (info.PropertyType.Equals(typeof(DateTime?)) && !info.Name.ToUpper().Equals("KPRQ"))
                        {
                            Params.Add(info.Name, Convert.ToDateTime("1950-01-01"));
                            continue;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    // An unset DateTime (MinValue, formatting as "0001-01-01 00:00:00.0000000") is
                    // replaced by "1950-01-01"; other values become a string with seven fractional
                    // digits.
                    if (info.PropertyType.Equals(typeof(DateTime)))
                    {
                        DateTime dt = (DateTime)info.GetValue(DataEntity, null);
                        string date = dt.ToString("yyyy-MM-dd HH:mm:ss.fffffff");
                        if (date.Equals("0001-01-01 00:00:00.0000000"))
                        {
                            date = "1950-01-01";
                        }
                        Params.Add(info.Name, date);
                    }
                    else if (info.PropertyType.Equals(typeof(DateTime?)))
                    {
                        string value;
                        if (info.GetValue(DataEntity, null) == null)
                        {
                            value = "1950-01-01";
                        }
                        else
                        {
                            value = ((DateTime?)info.GetValue(DataEntity, null)).Value.ToString("yyyy-MM-dd HH:mm:ss.fffffff");
                            if (value.Equals("0001-01-01 00:00:00.0000000"))
                            {
                                value = "1950-01-01";
                            }
                        }

                        Params.Add(info.Name, value);
                    }
                    else
                    {
                        // Any other type is added as its boxed property value without conversion.
                        Params.Add(info.Name, info.GetValue(DataEntity, null));
                    }
                }
            }
            return Params;
        }

        /// <summary>
        /// 按照插入数据List统一插入数据
        /// </summary>
        /// <param name="sfdic"></param>
        /// <param name="sfmxdic"></param>
        /// <returns></returns>
        private int InsertBatch(Dictionary<string, Dictionary<string, object>> sfdic /*发票数据源*/, Dictionary<string, Dictionary<string, object>> sfmxdic /*发票明细数据源*/)
        {
            // Headers are written before details. Only detail insert results are summed, so the
            // return value counts details: a header with two details whose inserts each return 1
            // gives 2, and a header with none gives 0.
            int val = 0;
            foreach (var lst in sfdic.Values)
            {
                // The header insert result is discarded and does not affect the return value.
                dataOperate.Insert("FPGL_JK510_SFPOSFD", lst);//从发票接口中插入发票数据
            }
            foreach (var lst in sfmxdic.Values)
            {
                val = val + dataOperate.Insert("FPGL_JK510_SFPOSMX", lst);//从发票接口中插入发票明细
            }

            return val;
        }

        #endregion 公共方法。
    }
}
