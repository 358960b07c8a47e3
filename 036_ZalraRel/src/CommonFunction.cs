/*
 * Reads, inserts, updates and deletes rows in customs-declaration, invoice, ledger and
 * business-number tables, and reads a ListPage.config XML file into nested dictionaries. Most
 * methods build SQL text from their arguments, run each value through EscapeSql and each column or
 * table name used by the generic Update through QuoteName, and hand the text to a data helper.
 * Some calls go through the single shared _dataOpe instance, while others create a new DataOperate
 * per call. GetMaxldlp_no relies on Get_max_ldlp to read the current maximum linkage number before
 * deriving the next one. The two XML readers turn the same config file into lookups keyed by
 * element name, ControlID or Name attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EvmeBex;
using ETRIMP_Common;
using System.Xml;
using System.Data;

namespace ZalraRel
{
    public class CommonFunction
    {
        /// <summary>
        /// One helper instance shared by every method of this object that calls QueryData,
        /// InsertData, GetDataScalar, ExecuteSqlInt or the three-argument Update; the remaining
        /// methods construct their own DataOperate on each call instead.
        /// </summary>
        readonly DataOperationFunctions _dataOpe = new DataOperationFunctions();

        #region 海关提供的出口报关单表体
        /// <summary>
        /// 海关提供的出口报关单表体
        /// </summary>
        /// <returns></returns>
        public IList<Entities.CustomsDeclaration.CustomsDeclarationForExport> GetCustomsDeclaration()
        {         
            // The condition 1=1 holds for every row, so the whole table is returned unfiltered.
            return _dataOpe.QueryData<Entities.CustomsDeclaration.CustomsDeclarationForExport>("[WM].[CustomsDeclarationForExport]", "WHERE 1=1");
        }
        #endregion

        #region 发票表体+预制结算表发票
        /// <summary>
        /// 发票表体+预制结算表发票
        /// </summary>
        /// <returns></returns>
        public IList<Entities.MatchingDocuments.Invoice> GetInvoice()
        {
            // Only invoices whose Sfktq flag is 'N' are loaded; the prepaid-settlement rows
            // fetched next use the same filter.
            IList<Entities.MatchingDocuments.Invoice> result = _dataOpe.QueryData<Entities.MatchingDocuments.Invoice>("[WM].[Invoice]", "WHERE Sfktq = 'N'");
            IList<Entities.MatchingDocuments.InvoiceYzjs> listinvoiceYzjs = GetInvoiceYzjs();
    
            // A left outer join keyed on the code and number concatenated into one string;
            // invoices with no settlement row still appear once with t2 null, and an invoice
            // matching several settlement rows appears once per match.
            var query = from invoice in result.AsEnumerable()
                        join invoiceYzjs in listinvoiceYzjs.AsEnumerable() on
                        invoice.fp_dm + invoice.fp_no equals invoiceYzjs.fp_dm + invoiceYzjs.fp_no
                        into temp
                        from tem in temp.DefaultIfEmpty()
                        select new { t1 = invoice, t2 = tem};
            // Because t1 is the same object held in result, adding to yzjs_amt here changes the
            // list that is returned. For example, yzjs_amt 100 with one match of jh_amt 10,
            // jhsb_amt 5 and ckjh_amt 2 ends at 117; a second match adds its three amounts again.
            foreach (var x in query)
            {
                if (x.t2 != null)
                {
                    x.t1.yzjs_amt = x.t1.yzjs_amt + (x.t2.jh_amt + x.t2.jhsb_amt + x.t2.ckjh_amt);
                }
            }
            return result;
        }

        /// <summary>
        /// Loads the prepaid-settlement invoice amounts; the param array names the columns to map
        /// onto the entity and lists them in the same order as the SELECT. NOLOCK lets the read see
        /// uncommitted rows without waiting on locks.
        /// </summary>
        private IList<Entities.MatchingDocuments.InvoiceYzjs> GetInvoiceYzjs()
        {
            string[] param = { "fp_dm", "fp_no", "jh_amt", "jhsb_amt", "ckjh_amt" };
            string sql = "SELECT fp_dm,fp_no,jh_amt,jhsb_amt,ckjh_amt FROM WM.InvoiceYzjs 	WITH( NOLOCK ) WHERE Sfktq='N' ";
            DataOperate dao = new DataOperate();
            return dao.Query<Entities.MatchingDocuments.InvoiceYzjs>(sql,param);
        }
       
        #endregion

        #region 根据提供的参数，向出口报关单表体单表插入数据   
        /// <summary>
        /// 根据提供的参数，向出口报关单表体单表插入数据
        /// </summary>
        /// <param name="eddItems">要插入的参数字典</param>
        /// <returns></returns>
        public int InsertExportDetailDeclaration(IList<DetailEntities.WM.ExportDetailDeclarationEntity> eddItems)
        {
            // Running total of the counts that InsertData returns, one insert per entity.
            int result = 0;
            foreach (DetailEntities.WM.ExportDetailDeclarationEntity eddItem in eddItems)
            {
                // A fresh dictionary per entity, because each one becomes a separate single-row
                // insert into WM.ExportDetailDeclaration.
                Dictionary<string, object> dicEddItem = new Dictionary<string, object>();
                dicEddItem.Add("tssb_ID", eddItem.tssb_ID);//出口报关单表体序号(导入库后的INT型)
                dicEddItem.Add("ldlp_no", eddItem.ldlp_no);//联动号
                dicEddItem.Add("dpcode", eddItem.dpcode);//理单员
                dicEddItem.Add("sb_ym", eddItem.sb_ym);//申报年月
                dicEddItem.Add("sb_pc", eddItem.sb_pc);//申报批次
                dicEddItem.Add("sb_no", eddItem.sb_no);//申报序号
                dicEddItem.Add("inv_no", eddItem.inv_no);//发票号
                dicEddItem.Add("lj_date", eddItem.lj_date);//进出境用绿色表格上日期
                dicEddItem.Add("bgd_no", eddItem.bgd_no);//报关单号
                dicEddItem.Add("usd_amt", eddItem.usd_amt);//成交金额
                dicEddItem.Add("usd_hl", eddItem.usd_hl);//美金汇率
                dicEddItem.Add("cmcode", eddItem.cmcode);//商品编码
                dicEddItem.Add("cmname", eddItem.cmname);//商品名称
                dicEddItem.Add("hgcmname", eddItem.hgcmname);//海关规范名称
                dicEddItem.Add("cmunit", eddItem.cmunit);//法定单位
                dicEddItem.Add("qnt", eddItem.qnt);//成交数量
                dicEddItem.Add("ywlxcode", eddItem.ywlxcode);//业务类型编码
                dicEddItem.Add("ywlx", eddItem.ywlx);//业务类型
                // A null note is left out of the dictionary altogether, so the insert does not
                // name that column; every other field is added even when null.
                if (eddItem.note != null)
                {
                    dicEddItem.Add("note", eddItem.note);//备注
                }
                dicEddItem.Add("rmb_amt", eddItem.rmb_amt);//成交金额(换算成RMB)
                dicEddItem.Add("hgdjc_no", eddItem.hgdjc_no);//海关代码简称
                dicEddItem.Add("yw_no", eddItem.yw_no);//业务号
                // Each row is inserted by its own call, so earlier rows are already written if a
                // later one fails.
                result += _dataOpe.InsertData(dicEddItem, "WM.ExportDetailDeclaration");
            }
            return result;
        }
        #endregion

        #region 根据提供的参数，向进口报关单表体单表插入数据   
        /// <summary>
        /// 根据提供的参数，向进口报关单表体单表插入数据
        /// </summary>
        /// <param name="pddItems">要插入的参数字典</param>
        /// <returns></returns>
        public int InsertPurchaseDetailDeclaration(IList<DetailEntities.WM.PurchaseDetailDeclarationEntity> pddItems)
        {
            // Same pattern as the export insert, but into WM.PurchaseDetailDeclaration, and note
            // is always added here even when it is null.
            int result = 0;
            foreach (DetailEntities.WM.PurchaseDetailDeclarationEntity pddItem in pddItems)
            {
                Dictionary<string, object> dicPddItem = new Dictionary<string, object>();
                dicPddItem.Add("tsjh_ID", pddItem.tsjh_ID);//海关提供-进口报关表体序号
                dicPddItem.Add("ldlp_no", pddItem.ldlp_no);//联动号
                dicPddItem.Add("sz", pddItem.sz);
                dicPddItem.Add("dpcode", pddItem.dpcode);//理单员
                dicPddItem.Add("sb_ym", pddItem.sb_ym);//申报年月
                dicPddItem.Add("sb_pc", pddItem.sb_pc);//申报批次
                dicPddItem.Add("sb_no", pddItem.sb_no);//申报序号
                dicPddItem.Add("fpcode_ID", pddItem.fpcode_ID);//发票种类-为购销发票
                dicPddItem.Add("fp_dm", pddItem.fp_dm);//发票代码
                dicPddItem.Add("zyfp_no", pddItem.zyfp_no);//增殖发票号
                dicPddItem.Add("ghfns_no", pddItem.ghfns_no);//供应商根据编码后的供应商序号
                dicPddItem.Add("kpdate", pddItem.kpdate);// 供应商发票日期
                dicPddItem.Add("cmcode", pddItem.cmcode);//商品编码
                dicPddItem.Add("cmname", pddItem.cmname);//商品名称
                dicPddItem.Add("cmunit", pddItem.cmunit);//法定单位
                dicPddItem.Add("qnt", pddItem.qnt);//成交数量
                dicPddItem.Add("amt", pddItem.amt);//成交总价
                dicPddItem.Add("sl", pddItem.sl);//税率
                dicPddItem.Add("se", pddItem.se);//税额
                dicPddItem.Add("ts_amt", pddItem.ts_amt);//(总计中的)增值税
                dicPddItem.Add("note", pddItem.note);//备注
                dicPddItem.Add("ywlxcode", pddItem.ywlxcode);//--业务类型编码
                dicPddItem.Add("ywlx", pddItem.ywlx);//--业务类型
                dicPddItem.Add("tsl", pddItem.tsl);
                dicPddItem.Add("yw_no", pddItem.yw_no);//业务号
                result += _dataOpe.InsertData(dicPddItem, "WM.PurchaseDetailDeclaration");
            }
            return result;
        }
        #endregion

        #region 根据年月和批次获取最大联动号，返回最新联动号
        /// <summary>
        /// 根据年月和批次获取最大联动号，返回最新联动号
        /// </summary>
        /// <param name="sb_ym">申报年月</param>
        /// <param name="sb_pc">申报批次</param>
        /// <param name="lx">类型 N、X，ZDY为自定义联动号</param>
        /// <param name="zdy">自定义联动号</param>
        /// <returns>最新联动号</returns>
        public string GetMaxldlp_no(string sb_ym, string sb_pc, string lx,string zdy="")
        {
            // The current maximum decides the branch: a result shorter than 10 characters gives a
            // starting value, and a longer one is incremented. For an lx other than N, X or ZDY
            // neither switch assigns, so the empty string is returned.
            string newMax_ldlp_no = string.Empty, max_ldlp_no;
            max_ldlp_no = Get_max_ldlp(sb_ym, sb_pc);
            if (max_ldlp_no.Length < 10)
            {
                switch (lx)
                {
                    case "N":
                        // With sb_ym "202403" and sb_pc "01" this yields "240301_%", which
                        // contains the SQL LIKE wildcards _ and % rather than a finished number.
                        newMax_ldlp_no = sb_ym.Substring(2, 4) + sb_pc.Trim() + "_%";
                        break;
                    case "X":
                        // With sb_ym "202403" this yields "2403%", also a wildcard pattern.
                        newMax_ldlp_no = sb_ym.Substring(2, 4) + "%";
                        break;
                    case "ZDY":
                        //自定义联动号
                        newMax_ldlp_no = zdy;
                        break;
                }
            }
            else
            {
                switch (lx)
                {
                    case "N":
                        // Characters 6–9 of the maximum are read as the sequence and raised by
                        // one, padded to four digits. Example: max "2403010007", sb_ym "202403",
                        // sb_pc "01" gives "0007" → 8 → "2403010008".
                        newMax_ldlp_no = sb_ym.Substring(2, 4) + sb_pc + (CommonFunctions.ToInt(max_ldlp_no.Substring(6, 4)) + 1).ToString().PadLeft(4, '0');
                        break;
                    case "X":
                        // Characters 4–9 are read as a six-digit sequence. Example: max
                        // "2403000123" gives "000123" → 124 → "2403000124". This branch is only
                        // reached when the maximum is at least 10 characters long, so both
                        // Substring calls stay in range.
                        newMax_ldlp_no = sb_ym.Substring(2, 4) + (CommonFunctions.ToInt(max_ldlp_no.Substring(4, 6)) + 1).ToString().PadLeft(6, '0');
                        break;
                    case "ZDY":
                        //自定义联动号
                        newMax_ldlp_no = zdy;
                        break;
                }
            }

            return newMax_ldlp_no;
        }

        /// <summary>
        /// 根据年月和批次获取最大联动号
        /// </summary>
        /// <param name="sb_ym">申报年月</param>
        /// <param name="sb_pc">申报批次</param>
        /// <returns>最大联动号</returns>
        public string Get_max_ldlp(string sb_ym, string sb_pc)
        {
            // MAX on this column picks the greatest value by the column's ordering across all rows
            // of that year and batch. Each quote in the arguments is doubled before being placed
            // inside the literals.
            string strsqlcld = string.Format(@"SELECT MAX(ldlp_no) AS max_ldlp_no FROM WM.CustomsDeclaration WITH (NOLOCK)  WHERE sb_ym = '{0}' AND sb_pc = '{1}'", EscapeSql(sb_ym), EscapeSql(sb_pc));
            return _dataOpe.GetDataScalar(strsqlcld).ToString();
        }
        #endregion

        #region 自贸保税业务调整商品编码功能 - 获取功能
        /// <summary>
        /// 自贸保税业务调整商品编码功能 - 获取功能
        /// </summary>
        /// <returns></returns>
        public IList<DetailEntities.WM.cmdy_info> GetAdjustmentCommodityCode()
        {
            return null;
        }
        #endregion

        #region 自贸保税业务调整商品编码功能 - 转化功能
        /// <summary>
        /// 自贸保税业务调整商品编码功能 - 转化功能
        /// </summary>
        /// <param name="date">多账本信息表，根据当前操作时间，获取本年度商品编码</param>
        /// <returns></returns>
        public IList<Entities.CommodityCode> GetCommodityCode(DateTime date)
        {
            // The year is written as a quoted literal, so a date in 2024 filters on cm_year =
            // '2024'.
            return _dataOpe.QueryData<Entities.CommodityCode>("[WM].[CommodityCode]", "WHERE cm_year = '" + date.Year + "'");
        }
        #endregion

        #region 更新出口报关表体发票信息
        /// <summary>
        /// 更新出口报关表体发票信息
        /// </summary>
        /// <param name="ldlp_no">联动号</param>
        /// <returns>更新影响行数</returns>
        public int UpdCustomsDeclarationInvoiceByLdloNo(string ldlp_no)
        {
            StringBuilder strSql = new StringBuilder();
            // Fills an empty or null inv_no on WM.CustomsDeclaration from the segment table's
            // FPNoKJ for the same linkage number; rows that already have an invoice number are
            // left untouched.
            strSql.Append(string.Format(@"UPDATE
                                            cld
                                            SET 
                                            cld.inv_no = seg.FPNoKJ 
                                            FROM
                                            WM.CustomsDeclaration AS cld
                                            LEFT JOIN wm.CK0112SegmentInfo AS seg ON cld.ldlp_no = seg.LDLPNo
                                            WHERE
                                            cld.ldlp_no = '{0}' AND (cld.inv_no IS NULL OR cld.inv_no = '') ", EscapeSql(ldlp_no)));              
            // A second statement, appended to the same batch, applies the same fill to foif.cld_b
            // from foif.Invoice2P, matching on year, batch and linkage number together.
            strSql.Append(string.Format(@"UPDATE cld set 
                                            cld.inv_no = fp.fp_no 
                                            FROM foif.cld_b cld 
                                            LEFT JOIN foif.Invoice2P fp
                                            ON cld.sb_ym = fp.SB_YM AND cld.sb_pc = fp.SB_pc AND cld.ldlp_no = fp.ldlp_no
                                            WHERE cld.ldlp_no = '{0}' AND (cld.inv_no IS NULL OR cld.inv_no = '') ", EscapeSql(ldlp_no)));
            // Both UPDATE statements are sent together as one command text.
            return _dataOpe.ExecuteSqlInt(strSql.ToString());
        }
        #endregion

        #region 发票更新核销状态
        /// <summary>
        /// 发票更新核销状态
        /// </summary>
        /// <param name="upd_fp_items">修改的发票参数</param>
        /// <returns>更新影响行数</returns>
        public int UpdateFpByNo(Dictionary<string, Dictionary<string, object>> upd_fp_items)
        {
            // Each outer key is an invoice number (fp_no) and its inner dictionary holds the
            // column→value pairs to set on that invoice; the counts from the per-key updates are
            // summed.
            int result = 0;
            foreach (string item in upd_fp_items.Keys)
            {
                Tuple<String, EvmeBex.QueryCondition, Object>[] condition =
               {
                    new Tuple<String, EvmeBex.QueryCondition, Object>("fp_no", EvmeBex.QueryCondition.Equal, item)
                };
                result += _dataOpe.Update("Wm.Invoice", upd_fp_items[item], condition);
            }
            return result;
        }
        #endregion

        #region 仓库发票更新报关单
        /// <summary>
        /// 仓库发票更新报关单
        /// </summary>
        /// <param name="upd_bgd_items">修改的报关单参数</param>
        /// <returns>更新影响行数</returns>
        public int UpdateCkbgdByNo(Dictionary<string, Dictionary<string, object>> upd_bgd_items)
        {
            // Same as UpdateFpByNo, but the outer key is matched against bgd_no in
            // WM.CustomsDeclaration.
            int result = 0;
            foreach (string item in upd_bgd_items.Keys)
            {
                Tuple<String, EvmeBex.QueryCondition, Object>[] condition =
               {
                    new Tuple<String, EvmeBex.QueryCondition, Object>("bgd_no", EvmeBex.QueryCondition.Equal, item)
                };
                result += _dataOpe.Update("WM.CustomsDeclaration", upd_bgd_items[item], condition);
            }
            return result;
        }
        #endregion

        #region 读取各实体配置信息 GetEntityColums
        /// <summary>
        /// 读取各实体配置信息
        /// </summary>
        /// <param name="entityAttribute">实体配置文件列表</param>
        /// <param name="entityName">实体名称</param>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, string>> GetEntityColums(Dictionary<string, Dictionary<string, object>> entityAttribute, string entityName)
        {
            // Scans the values stored under entityName and keeps the last one that is a control
            // map of type Dictionary<string, Dictionary<string, string>>, which is the shape
            // GetEntityProperty stores under the element's own name. It returns null when no such
            // value exists and throws KeyNotFoundException when entityName itself is absent.
            Dictionary<string, Dictionary<string, string>> returnObj = null;
            foreach (var key in entityAttribute[entityName].Keys)
            {
                if (entityAttribute[entityName][key] is Dictionary<string, Dictionary<string, string>> newAttr)
                {
                    returnObj = newAttr;
                }
            }
            return returnObj;
        }
        #endregion       

        #region 更新数据库 Update
        /// <summary>
        /// 更新数据库
        /// </summary>
        /// <param name="tableName">实体类对应的表名</param>
        /// <param name="keyName">实体类的主键名</param>
        /// <param name="dicUpdateData">要保存的Dictionary集合</param>
        public int Update(string tableName, string keyName, Dictionary<string, Dictionary<string, object>> dicUpdateData)
        {
            // Builds one UPDATE statement per outer key, where the key is the value matched
            // against keyName and the inner dictionary supplies the columns. Every value is
            // written as a quoted string after Convert.ToString, so a null value becomes ''.
            List<string> sqlLst = new List<string>();
            StringBuilder sqlStr = new StringBuilder();
            foreach (KeyValuePair<string, Dictionary<string, object>> item in dicUpdateData)
            {
                //拼装要执行的SQL语句
                sqlStr.AppendFormat("UPDATE {0} SET ", QuoteName(tableName));
                foreach (KeyValuePair<string, object> pros in item.Value)
                {
                    sqlStr.AppendFormat("{0}='{1}',", QuoteName(pros.Key), EscapeSql(Convert.ToString(pros.Value)));
                }
                // Drops the trailing comma after the last assignment, which assumes each inner
                // dictionary holds at least one column.
                sqlStr.Remove(sqlStr.Length - 1, 1);
                // Example: tableName "Ledger", keyName "ledger_ID", key "L1", inner {hxamount: 5}
                // gives UPDATE [Ledger] SET [hxamount]='5'  WHERE [ledger_ID]='L1'.
                sqlStr.AppendFormat("  WHERE {0}='{1}'", QuoteName(keyName), EscapeSql(item.Key));
                sqlLst.Add(sqlStr.ToString());
                // The builder is cleared so the next statement starts empty; every statement lives
                // on only in sqlLst.
                sqlStr.Clear();

            }
            // All statements go to ExcuteSql together as a single list.
            return new EvmeBex.DataOperate().ExcuteSql(sqlLst);
        }
        #endregion

        #region 删除数据 DelByKeyIdList
        /// <summary>
        /// 根据主键集合，循环删除数据
        /// </summary>
        /// <param name="tableName">删除数据对应的表名</param>
        /// <param name="Key">主键名</param>
        /// <param name="listId">要删除的主键集合</param>
        /// <returns></returns>
        public bool DelByKeyIdList(string tableName, string Key, List<string> listId)
        {
            // tableName is placed into the text unescaped and unquoted. The key name and the id
            // list are passed separately to DelOrUpdByIDList together with this base statement.
            string sql = string.Format("DELETE FROM {0} WHERE 1=1", tableName);
            return new EvmeBex.DataOperate().DelOrUpdByIDList(sql, Key, listId);
        }
        #endregion

        #region 更新数据库 Update 返回更新数据
        /// <summary>
        /// 更新数据库
        /// </summary>
        /// <param name="dicInsertSQL">要保存的Dictionary集合</param>
        /// <param name="condition">Dictionary集合对应的查询条件</param>
        /// <param name="tableName">实体类对应的表名</param>
        /// <returns></returns>
        public int Update(Dictionary<string, Dictionary<string, object>> dicInsertSQL, Dictionary<string, Tuple<String, EvmeBex.QueryCondition, Object>[]> condition, string tableName)
        {
            // Every key in dicInsertSQL must also be present in condition, otherwise the indexer
            // throws KeyNotFoundException partway through, after the earlier rows are already
            // updated.
            int result = 0;
            foreach (string item in dicInsertSQL.Keys)
            {
                result += new EvmeBex.DataOperate().Update(tableName, dicInsertSQL[item], condition[item]);
            }
            return result;
        }
        #endregion

        #region 插入数据库 InsertData
        /// <summary>
        /// 插入数据库
        /// </summary>
        /// <param name="dicInsertSQL">要保存的Dictionary集合</param>
        /// <param name="tabName">表名</param>
        /// <returns></returns>
        public int InsertData(Dictionary<string, Dictionary<string, object>> dicInsertSQL, string tabName)
        {
            // Passes the whole nested dictionary to the batch Insert overload, which takes the
            // dictionary first and the table second.
            int result = 0;
            result += new EvmeBex.DataOperate().Insert(dicInsertSQL, tabName);
            return result;
        }

        /// <summary>
        /// 插入单条数据
        /// </summary>
        /// <param name="dicInsertSQL">要插入的参数字典</param>
        /// <param name="tabName">表名</param>
        /// <returns></returns>
        public int InsertMachineData(Dictionary<string,object> dicInsertSQL, string tabName)
        {
            // The single-row counterpart, which uses the Insert overload taking the table name
            // first.
            int result = 0;
            result += new EvmeBex.DataOperate().Insert(tabName, dicInsertSQL);
            return result;
        }
        #endregion

        #region 查询数据  Query
        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="tableName">实体类对应的表名</param>
        /// <returns></returns>
        public IList<T> Query<T>(Tuple<String, EvmeBex.QueryCondition, Object>[] condition, string tableName)
        {
            // Forwards to DataOperate.Query with the table name and the tuple conditions, each
            // tuple being column, comparison and value.
            return new EvmeBex.DataOperate().Query<T>(tableName, condition);
        }
        #endregion

        #region 读取实体对应的配置信息
        /// <summary>
        /// 读取实体对应的配置信息
        /// </summary>
        /// <param name="xmlelement"></param>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, object>> GetEntityProperty(string xmlelement)
        {
            // The result maps each child element's name to its attributes plus one extra entry,
            // keyed by that same name, holding that element's controls keyed by ControlID.
            Dictionary<string, Dictionary<string, object>> dicReturn = new Dictionary<string, Dictionary<string, object>>();
            string xmlPath = AppDomain.CurrentDomain.BaseDirectory + "ListPage.config";//插入的xml文件的路径
            XmlDocument dom = new XmlDocument();
            // Comment nodes are skipped while reading, so they never appear among the children
            // walked below.
            XmlReaderSettings xmlReaders = new XmlReaderSettings { IgnoreComments = true };//忽略xml文档中的备注
            try
            {
                XmlReader reader = XmlReader.Create(xmlPath, xmlReaders);//忽略xml文档中的备注
                dom.Load(reader);//加载xml文件
            }
            catch (Exception exp)
            {
                // When the file cannot be read or parsed, the failure is logged and null is
                // returned instead of an exception, so callers must handle null.
                CommonFunctions.WriteExceptionLog(exp, "Confing文件夹下的：文件名字     " + xmlPath);
                return null;
            }
            try
            {
                // When no element with this name sits directly under the root, xmlElm is null; the
                // loop then throws, and the catch below wraps that exception.
                XmlElement xmlElm = dom.DocumentElement[xmlelement];//查找对应的xml节点
                foreach (XmlElement xmlChildElm in xmlElm.ChildNodes)
                {
                    Dictionary<string, object> dicEntity = new Dictionary<string, object>();
                    //界面的属性
                    foreach (XmlAttribute att in xmlChildElm.Attributes)
                    {
                        dicEntity.Add(att.Name, att.Value);
                    }
                    //界面的控件的属性
                    Dictionary<string, Dictionary<string, string>> tmpCtrlInfo = new Dictionary<string, Dictionary<string, string>>();
                    foreach (XmlElement controlElement in xmlChildElm)
                    {
                        Dictionary<string, string> tmpCtrlPro = new Dictionary<string, string>();
                        foreach (XmlAttribute att in controlElement.Attributes)
                        {
                            tmpCtrlPro.Add(att.Name, att.Value);
                        }

                        // The text of a child element named Value is stored under the key "Value";
                        // if the control also has an attribute called Value, Add throws.
                        if (controlElement.SelectSingleNode("Value") != null)
                        {
                            tmpCtrlPro.Add("Value", controlElement.SelectSingleNode("Value").InnerText);
                        }
                        // Each control must have a ControlID attribute, and ControlIDs must be
                        // unique within one entity; otherwise the lookup or the Add throws.
                        tmpCtrlInfo.Add(tmpCtrlPro["ControlID"], tmpCtrlPro);
                    }
                    dicEntity.Add(xmlChildElm.Name, tmpCtrlInfo);
                    // Two children with the same element name make this Add throw.
                    dicReturn.Add(xmlChildElm.Name, dicEntity);
                }
                return dicReturn;
            }
            catch (Exception error)
            {
                // Rethrows with the inner exception's full text as the message and keeps it as
                // InnerException.
                throw new Exception(error.ToString(), error);
            }
        }
        #endregion

        #region 读取数据库字段中文名字
        /// <summary>
        /// 读取数据库字段中文名字
        /// </summary>
        /// <param name="entityName"></param>
        /// <param name="languageName"></param>
        /// <param name="isFiledHasTableName">是否需要带表名</param>
        /// <returns>返回字段名和字段配置信息的键值对</returns>
        public Dictionary<string, Dictionary<string, string>> LoadEntitiesDictionary(string entityName, string languageName, bool isFiledHasTableName = false)
        {
            // Returns a map from each control's Name attribute, or "Table].[Name" when
            // isFiledHasTableName is set, to that control's attributes plus an optional localized
            // caption.
            Dictionary<string, Dictionary<string, string>> dicReturn = new Dictionary<string, Dictionary<string, string>>();
            string xmlPath = AppDomain.CurrentDomain.BaseDirectory + "ListPage.config";//插入的xml文件的路径
            XmlDocument dom = new XmlDocument();
            // A null resolver keeps the document from fetching external resources such as DTDs
            // while loading.
            dom.XmlResolver = null;
            try
            {
                // Uses XmlDocument.Load directly, so, unlike GetEntityProperty, comment nodes are
                // kept.
                dom.Load(xmlPath);//加载xml文件
            }
            catch (Exception exp)
            {
                CommonFunctions.WriteExceptionLog(exp, "Config文件夹下的：文件名字     " + xmlPath);
                return null;
            }

            try
            {
                XmlElement xmlElm = dom.DocumentElement;
                if (xmlElm != null)
                {
                    string tableName = string.Empty;
                    if (isFiledHasTableName)
                    {
                        // The // axis searches the whole document for the first entity whose
                        // ClassName matches; if none exists, reading its TableName attribute
                        // throws, and the catch below wraps it.
                        tableName = xmlElm.SelectSingleNode("//entity[@ClassName =" + XPathLiteral(entityName) + "]").Attributes["TableName"].Value;
                    }

                    // Collects the control children of every entity element with this ClassName,
                    // wherever it appears in the document.
                    XmlNodeList lb = xmlElm.SelectNodes("//entity[@ClassName =" + XPathLiteral(entityName) + "]/control");
                    if (lb != null)
                    {
                        foreach (XmlElement elm in lb)
                        {
                            Dictionary<string, string> dicAtrributes = elm.Attributes.Cast<XmlAttribute>().ToDictionary(m => m.Name, m => m.Value);
                            if (!string.IsNullOrEmpty(tableName))
                                dicAtrributes["Name"] = string.Format("{0}].[{1}", tableName, dicAtrributes["Name"]);
                            // languageName is evaluated as an XPath expression relative to the
                            // control, usually a child element name whose text becomes the caption
                            // stored under that same key.
                            if (elm.SelectSingleNode(languageName) != null)
                            {
                                XmlNode node = elm.SelectSingleNode(languageName);
                                if (node != null) dicAtrributes.Add(languageName, node.InnerText);
                            }
                            if (string.IsNullOrEmpty(tableName))
                            {
                                // The key is taken from the XML attribute rather than the
                                // dictionary, so it is the original Name; a duplicate Name within
                                // the selected controls makes Add throw.
                                dicReturn.Add(elm.Attributes["Name"].Value, dicAtrributes);
                            }
                            else
                            {
                                // With a table name, the key is built the same way as the
                                // rewritten Name attribute.
                                dicReturn.Add(string.Format("{0}].[{1}", tableName, elm.Attributes["Name"].Value), dicAtrributes);
                            }
                        }
                    }
                }
            }
            catch (Exception error)
            {
                throw new Exception(error.ToString(), error);
            }
            return dicReturn;
        }
        #endregion

        #region 获取联动号对象集合
        /// <summary>
        /// 获取联动号对象集合
        /// </summary>
        /// <returns></returns>
        public IList<Entities.MatchingDocuments.LdlpNo> GetLdlpNo()
        {
            // Returns every linkage number in WM.CustomsDeclaration, including repeats, since
            // there is no DISTINCT; the string array names the column to map.
            return  new DataOperate().Query<Entities.MatchingDocuments.LdlpNo>("SELECT ldlp_no FROM WM.CustomsDeclaration WITH (NOLOCK) WHERE 1=1"
                , new string[]
                {
                    "ldlp_no"
                });
        }
        #endregion

        #region 先查询出出口报关单对应联动号出口报关表体对象集合
        /// <summary>
        /// 先查询出出口报关单对应联动号出口报关表体对象集合
        /// </summary>
        /// <returns></returns>
        public IList<DetailEntities.WM.ExportDetailDeclarationEntity> GetExportDetailDeclarationByLdloNo(string ldlp_no)
        {
            // Quotes in ldlp_no are doubled before it is placed in the WHERE literal.
            return _dataOpe.QueryData<DetailEntities.WM.ExportDetailDeclarationEntity>("[WM].[ExportDetailDeclaration]", "WHERE ldlp_no = '" + EscapeSql(ldlp_no) + "'");
        }
        #endregion

        #region 先查询出进口报关单对应联动号进口报关表体对象集合
        /// <summary>
        /// 先查询出进口报关单对应联动号进口报关表体对象集合
        /// </summary>
        /// <returns></returns>
        public IList<DetailEntities.WM.PurchaseDetailDeclarationEntity> GetPurchaseDetailDeclarationByLdloNo(string ldlp_no)
        {
            return _dataOpe.QueryData<DetailEntities.WM.PurchaseDetailDeclarationEntity>("[WM].[PurchaseDetailDeclaration]", "WHERE ldlp_no = '" + EscapeSql(ldlp_no) + "'");
        }
        #endregion

        #region 根据联动号删除出口表体与进口表体
        ///<summary>
        /// 根据联动号删除出口表体与进口表体
        /// </summary>
        /// <param name="ldlp_no">联动号</param>
        /// <returns>更新影响行数</returns>
        public int DelExportDetailPurchaseDetailByLdloNo(string ldlp_no)
        {
            // Deletes the export and purchase detail rows for one linkage number in a single
            // command of two statements.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(string.Format(@"DELETE WM.ExportDetailDeclaration WHERE ldlp_no = '{0}' ", EscapeSql(ldlp_no)));
            strSql.Append(string.Format(@"DELETE WM.PurchaseDetailDeclaration WHERE ldlp_no = '{0}' ", EscapeSql(ldlp_no)));
            return _dataOpe.ExecuteSqlInt(strSql.ToString());
        }
        #endregion

        #region 获取业务号对象集合
        /// <summary>
        /// 获取业务号对象集合
        /// </summary>
        /// <returns></returns>
        public IList<Entities.MatchingDocuments.YwNo> GetYwNoes()
        {
            // Every business number in WM.PreLedgerYWRelInfo, including repeats.
            return new DataOperate().Query<Entities.MatchingDocuments.YwNo>("SELECT yw_no FROM WM.PreLedgerYWRelInfo WITH (NOLOCK) WHERE 1=1"
                , new string[]
                {
                    "yw_no"
                });
        }
        #endregion

        #region 获取申报年月对象集合
        /// <summary>
        /// 获取年月对象集合
        /// </summary>
        /// <returns></returns>
        public IList<Entities.ColumnTemp> GetSbyms()
        {
            // Distinct Create_YEAR values; the ColumnTemp entity receives the column named in the
            // array.
            return new DataOperate().Query<Entities.ColumnTemp>("SELECT DISTINCT Create_YEAR FROM WM.PreLedgerYWRelInfo WITH (NOLOCK) WHERE 1=1"
                , new string[]
                {
                    "Create_YEAR"
                });
        }
        #endregion

        #region 获取申报批次对象集合
        /// <summary>
        /// 获取申报批次对象集合
        /// </summary>
        /// <returns></returns>
        public IList<Entities.ColumnTemp> GetSbpcs(string sb_ym)
        {
            // The batches recorded for one year, ordered descending by Create_BATCH.
            return new DataOperate().Query<Entities.ColumnTemp>("SELECT DISTINCT Create_BATCH FROM WM.PreLedgerYWRelInfo WITH (NOLOCK) WHERE Create_YEAR = '"+ EscapeSql(sb_ym) + "' ORDER BY Create_BATCH DESC"
                , new string[]
                {
                    "Create_BATCH"
                });
        }
        #endregion

        #region 获取根据申报年月、申报批次L3账本转关业务Id对象集合
        /// <summary>
        /// 获取根据申报年月、申报批次L3账本转关业务Id对象集合  L3.0对应的转关单号
        /// </summary>
        /// <returns></returns>
        public IList<Entities.MatchingDocuments.YwNo> GetYwNoes(string sb_ym, string sb_pc)
        {
            // Business numbers for one year and batch, ordered descending by yw_no.
            string sql = "SELECT yw_no FROM WM.PreLedgerYWRelInfo WITH (NOLOCK) WHERE Create_YEAR = '"+ EscapeSql(sb_ym) + "' AND Create_BATCH = '" + EscapeSql(sb_pc) + "' ORDER BY yw_no DESC";
            return new DataOperate().Query<Entities.MatchingDocuments.YwNo>(sql
                , new string[]
                {
                    "yw_no"
                });
        }
        #endregion

        #region 获取出口报关表体对象集合
        /// <summary>
        /// 获取出口报关表体对象集合
        /// </summary>
        /// <param name="yw_no">L3.0业务id 对应的转关单号</param>
        /// <returns>返回对应的出口报关表体对象集合</returns>
        public IList<DetailEntities.WM.ExportDetailDeclarationEntity> GetExportDetailDeclaration(string yw_no)
        {
            // Uses the Query overload that takes a table name and a WHERE clause, not a full
            // SELECT with a column list.
            return new DataOperate().Query<DetailEntities.WM.ExportDetailDeclarationEntity>("[WM].[ExportDetailDeclaration]", "WHERE yw_no = '" + EscapeSql(yw_no) + "'");
        }
        #endregion

        #region 获取进口报关表体对象集合
        /// <summary>
        /// 获取进口报关表体对象集合
        /// </summary>
        /// <param name="yw_no">L3.0业务id 对应的转关单号</param>
        /// <returns>返回对应的进口报关表体对象集合</returns>
        public IList<DetailEntities.WM.PurchaseDetailDeclarationEntity> GetPurchaseDetailDeclaration(string yw_no)
        {
            return new DataOperate().Query<DetailEntities.WM.PurchaseDetailDeclarationEntity>("[WM].[PurchaseDetailDeclaration]", "WHERE yw_no = '" + EscapeSql(yw_no) + "'");
        }
        #endregion

        #region 根据L3.0业务ID(完整转关单号)删除账本-出口报关单-出口报关单表体
        /// <summary>
        /// 根据L3.0业务ID(完整转关单号)删除台账-出口报关单-出口报关表体
        /// </summary>
        /// <param name="yw_no">L3.0业务ID</param>
        /// <returns>更新影响行数</returns>
        public int DelDataByYwNo(string yw_no)
        {
            // Runs four deletes in one command, in this order: ledger, business-number relation,
            // export detail, declaration header.
            StringBuilder strSql = new StringBuilder();
            // A LIKE match removes every ledger row whose ledger_ID contains yw_no anywhere;
            // EscapeSql does not touch % or _, so those characters in yw_no act as wildcards here.
            strSql.Append(string.Format(@"DELETE FROM WM.Ledger WHERE ledger_ID like '%{0}%'", EscapeSql(yw_no)));
            strSql.Append(string.Format(@"DELETE FROM WM.PreLedgerYWRelInfo WHERE yw_no = '{0}'", EscapeSql(yw_no)));
            strSql.Append(string.Format(@"DELETE FROM WM.ExportDetailDeclaration WHERE  yw_no = '{0}'", EscapeSql(yw_no)));
            strSql.Append(string.Format(@"DELETE FROM WM.CustomsDeclaration WHERE  yw_no = '{0}'", EscapeSql(yw_no)));
            return new DataOperate().UserDefinedExecute(strSql.ToString());
        }
        #endregion

        #region 仓库发票-更新账单核销金额
        /// <summary>
        /// 仓库发票-更新账单核销金额
        /// </summary>
        /// <param name="ywlx">核销金额</param>
        /// <param name="note">账本id</param>
        /// <returns>影响行数</returns>
        public int UpdateCkJh(string ywlx, string note)
        {
            StringBuilder strSql = new StringBuilder();
            // Despite the parameter names, ywlx is the amount written to hxamount and note is the
            // ledger_ID that selects the row; both are written as quoted literals.
            strSql.Append(string.Format(@"UPDATE WM.Ledger
									SET hxamount = '{0}'
                                    WHERE ledger_ID =  '{1}'", EscapeSql(ywlx), EscapeSql(note)));
            return new DataOperate().UserDefinedExecute(strSql.ToString());
        }
        #endregion

        #region 删除台账数据
        ///<summary>
        ///删除台账数据 
        /// </summary>
        /// <param name="ledger_ID">台账数据</param>
        /// <returns>更新影响行数</returns>
        public int DelLedger(string ledger_ID)
        {
            StringBuilder strSql = new StringBuilder();
            // An exact match on ledger_ID, unlike the containment match in DelDataByYwNo.
            strSql.Append(string.Format(@"DELETE FROM WM.Ledger WHERE ledger_ID = '{0}'", EscapeSql(ledger_ID)));
            return new DataOperate().UserDefinedExecute(strSql.ToString());
        }
        #endregion

        #region 查看账本中的商品数据
        /// <summary>
        /// 查询仓库发票对应的账本数据
        /// </summary>
        /// <returns>账本数据</returns>
        public IList<Entities.MatchingDocuments.Ledger> GetLedger()
        {
            // The left join keeps ledger rows whose commodity_no has no match in
            // WM.CommodityCodeFor2018; for those rows cmname, cmunit and gkname come back null.
            return new DataOperate().Query<Entities.MatchingDocuments.Ledger>("SELECT ld.ledger_ID,ld.commodity_no,cc.cmname,cc.cmunit,cc.gkname,ld.hxamount,ld.commodity_name,ld.unitname,ld.commodity_mount,ld.customs_no FROM WM.Ledger AS ld LEFT JOIN WM.CommodityCodeFor2018 AS cc ON ld.commodity_no = cc.cmcode WHERE 1=1 ");
        }
        #endregion

        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal, for example
        /// a'b becomes a''b. Null stays null, and string.Format or concatenation then turns it into
        /// an empty literal.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Wraps a name in brackets and doubles any closing bracket inside it, so a]b becomes
        /// [a]]b]; a null name gives [].
        /// </summary>
        private static string QuoteName(string name)
        {
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// XPath 1.0 string literals have no escape character, so the helper uses single quotes
        /// when the value has none, then double quotes, and otherwise splits the value into a
        /// concat() call. Example: it's "x" becomes concat('it',"'",'s "x"').
        /// </summary>
        private static string XPathLiteral(string value)
        {
            value = value ?? string.Empty;
            if (!value.Contains("'")) return "'" + value + "'";
            if (!value.Contains("\"")) return "\"" + value + "\"";
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }
    }
}
