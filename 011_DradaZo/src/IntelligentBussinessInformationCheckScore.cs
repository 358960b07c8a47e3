/*
 * Runs month-continuity checks on declaration tables and wraps a set of fixed queries and updates,
 * all sent through the one static dataOperate shared by every instance.
 * DataContinuityAndIntegrityCheck first checks that the table has rows. It then calls chk_sb_ym,
 * which collects every distinct sb_ym from Get_all_sbym, takes a starting month from
 * Get_min_max_sbym, and walks month numbers up to the largest one to report the first gap. The
 * other members fill SQL text from Resources with caller values, some passed through
 * EscapeSqlValue. They return a DataSet, a typed list (often wrapped in an ObservableCollection),
 * or the count reported by the command.
 */
using ETRIMP_BusinessLogic;
using EvmeBex;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Entities;

namespace DradaZo
{
    /// <summary>
    /// 数据连续性完整性检验
    /// </summary>
    public partial class IntelligentBussinessInformationCheckScore
    {
       
       
        #region 一.变量层
        private FeedbackReadIn feedbackReader = new FeedbackReadIn();
        
        /// <summary>
        /// Static and readonly, so every instance of the class and every method below share this
        /// one DataOperate for queries and commands.
        /// </summary>
        private static readonly DataOperate dataOperate = new DataOperate();
        /// <summary>
        /// 报表中间表上传校验及加工逻辑
        /// </summary>
        private readonly IntelligentReportDataCheckLogic reportCheckLogic;
        private readonly DataOperate dataOperate2;
        /// <summary>
        /// 中间表传送数据集合
        /// </summary>
        public DataSet dataSet;
        /// <summary>
        /// 中间表的类库集合
        /// </summary>
        private Dictionary<string, Declare> declarations;
        /// <summary>
        /// 正确加工传动的数据集
        /// </summary>
        private object[] resultSlots;
        /// <summary>
        /// 错误加工传送的数据集
        /// </summary>
        private object[] currentResults;
        /// <summary>
        /// 档案表信息
        /// </summary>
        private DataSet cachedDataSet;
        /// <summary>
        /// 反馈表数据信息
        /// </summary>
        private feedback currentFeedback;

      
        #endregion

        #region 二、服务调用层
        /// <summary>
        /// 险种连续性和完整性检查
        /// </summary>
        /// <returns></returns>
        public string DataContinuityAndIntegrityCheck()
        {
            string str = null;
            DataSet DS = null;
            string sb_ym = null;
            string errmsg = null;
            // The table name is also the full command text of the probe below, so the check goes
            // on only if the table itself returns at least one row.
            str = "lxp_jlh_file";
            DS = dataOperate.ForIdataReader(str);
            try
            {
                if (DS != null && DS.Tables.Count != 0 && DS.Tables[0].Rows.Count != 0)
                {
                    sb_ym = "20061";
                    // errmsg stays null when the probe finds no rows, and also when chk_sb_ym
                    // finds no gap, so callers get null in both cases.
                    errmsg = chk_sb_ym(str);
                }
            }
            finally
            {
                // Disposed in finally so the probe DataSet is released even if chk_sb_ym throws;
                // chk_sb_ym opens and disposes its own DataSets.
                if (DS != null) ((IDisposable) DS).Dispose();
            }
            return errmsg;
        }
        /// <summary>
        /// 每份表险种连续性和完整性检查
        /// </summary>
        /// <returns></returns>
        public string chk_sb_ym(string tabName)
        {
            // Holds every non-empty month code from the table as an int; the gap walk below checks
            // each month against this list.
            List<int> sbymlist = new List<int>();
            DataSet DS = null;
            int i=0;
           
            DataSet DS_mM = null;
            int min = 0;
	int max = 0;
	int num = 0;
            string errmsg = null;
            DS = Get_all_sbym(tabName);
            try
            {
                if (DS != null && DS.Tables.Count != 0 && DS.Tables[0].Rows.Count != 0)
                {
                    for (i = 0; i < DS.Tables[0].Rows.Count; i++)
                    {
                        // A NULL column value turns into an empty string through DBNull.ToString,
                        // so rows without a month are skipped rather than converted.
                        if (string.IsNullOrEmpty(DS.Tables[0].Rows[i]["sb_ym"].ToString()))
                        {
                            continue;
                        }
                        // A value that is not an integer makes Convert.ToInt32 throw; the finally
                        // below still disposes DS before the exception leaves the method.
                        sbymlist.Add(Convert.ToInt32(DS.Tables[0].Rows[i]["sb_ym"]));
                    }
                }   
            }
            finally
            {
                if (DS != null) ((IDisposable)DS).Dispose();
            }

             // The starting month is not the smallest one. It is the sb_ym with the most rows
             // among those with more than five, and ties go to the earliest month.
             DS_mM = Get_min_max_sbym(tabName);
             try
             {
                 if (DS_mM != null && DS_mM.Tables.Count != 0 && DS_mM.Tables[0].Rows.Count != 0)
                 {
                     min = Convert.ToInt32(DS_mM.Tables[0].Rows[0]["sb_ym"].ToString());
                     // With an empty list max falls back to min, so the range check below fails
                     // and no months are walked.
                     max = sbymlist.Count > 0 ? sbymlist.Max() : min;
                     // When no listed month is later than the starting month, there is nothing to
                     // walk and errmsg stays null.
                     if (max > min)
                     {
                         for (num = min; num <= max; num++)
                         {
                             // Codes of six or more digits are read as YYYYMM: after num++ turns
                             // 201212 into 201213, adding 88 gives 201301. Shorter codes such as
                             // 20061 skip this rollover, so every integer between min and max must
                             // be present.
                             if (num.ToString().Length >= 6 && num.ToString().Substring(4, 2) == "13")
                             {
                                 num += 88;
                             }
                             // Only the first missing month is reported, because the loop breaks
                             // at once; later gaps are not looked for.
                             if (!sbymlist.Contains(num))
                             {
                                 errmsg = "在" + num + "这个月的数据不连续";
                                 break;
                             }
                         }
                     }
                 }
             }
            finally
            {
                if (DS_mM != null) ((IDisposable)DS_mM).Dispose();
            }
             return errmsg;
        }
        /// <summary>
        /// 获取表中所有申报月和保险种类
        /// </summary>
        /// <returns></returns>
        public DataSet Get_all_sbym(string tabName)
        {
            // tabName is joined straight into the text, so it must be a plain table name. DISTINCT
            // with ORDER BY gives one row per month, in ascending order.
            string sql = "select DISTINCT sb_ym from " + tabName + " order by sb_ym";
            return dataOperate.ForIdataReader(sql);
        }
        /// <summary>
        /// 查询表中险种最大且每个月险种都有的申报月
        /// </summary>
        /// <returns></returns>
        public DataSet Get_min_max_sbym(string tabName)
        {
            // HAVING COUNT(1)>5 drops months with five rows or fewer. When no month qualifies, the
            // result is empty and chk_sb_ym reports nothing.
            string sql = "select top 1 sb_ym from " + tabName + "  GROUP BY sb_ym HAVING COUNT(1)>5 ORDER BY COUNT(1) DESC,sb_ym ASC";
            return dataOperate.ForIdataReader(sql);
        }
        #endregion
        #region  ETRIMP_53数据连续性和完整性检查_建议稽核反馈

        #region ETRIMP_53数据连续性和完整性检查_建议稽核反馈2.0 ReadSCAuditingFeedbackDataList 查询
        /// <summary>
        /// /读取稽核反馈数据
        /// </summary>
        /// <returns>稽核反馈列表数据</returns>
        public ObservableCollection<T> ReadSCAuditingFeedbackDataList<T>()
        {
            // QueryData maps each row to T. The list is copied into an ObservableCollection so
            // that bound views see items added or removed later.
            string sqlSelectCmd = Resources.SCAuditingFeedbackDataSelectCommand;
            IList<T> ylbxs = dataOperate.QueryData<T>(sqlSelectCmd);
            ObservableCollection<T> observableAuditingFeedbackCollection = new ObservableCollection<T>(ylbxs);
            return observableAuditingFeedbackCollection;
        }
        #endregion


        #region ETRIMP_53数据连续性和完整性检查_WM险种建议稽核反馈2.0

        public ObservableCollection<T> ReadAuditingFeedbackWMQksmDataList<T>()
        {
            // Uses the same resource command as ReadWMAuditingFeedbackDataList, so both methods
            // return the same rows.
            string sqlSelectCmd = Resources.WMAuditingFeedbackDataSelectCommand;
            IList<T> ylbxs = dataOperate.QueryData<T>(sqlSelectCmd);
            ObservableCollection<T> observableAuditingFeedbackCollection = new ObservableCollection<T>(ylbxs);
            return observableAuditingFeedbackCollection;
        }
        #endregion
        #endregion
        #region ETRIMP_55基金分户测试和反馈

        #region  YSB说明性信息稽核数据导出功能
        /// <summary>
        /// YSB说明性信息稽核数据导出功能
        /// </summary>
        /// <returns></returns>
        public IList<T> SelectYsbExportCollection<T>()
        {
            // Returns the QueryData list as it comes, without wrapping it in an
            // ObservableCollection.
            string sqlCmd = Resources.YSBAuditingDataExportSelectCommand;
            return dataOperate.QueryData<T>(sqlCmd);
        }
        #endregion
        #endregion


        #region ETRIMP_61行政机关事业单位基本养老福利
        /// <summary>
        /// 劳动人事检查
        /// </summary>

        public DataSet SelectHwcksbSb_pcData(string ldlp_no,string sb_no)
        {
            // The two escaped values fill placeholders {0} and {1} of the resource query, in the
            // order ldlp_no then sb_no.
            string sqlSelectCommand = String.Format(Resources.IntegrateWebJSBaseInformationCheckSelect, EscapeSqlValue(ldlp_no), EscapeSqlValue(sb_no));
            return dataOperate.ForIdataReader(sqlSelectCommand);
        }

        /// <summary>
        /// 行政事业单位金额合计                                                     
        /// </summary>

        public DataSet SelectTssb_Keys(string keys, string ldlp_no)
        {
            // keys is put into the outer select list as given, so the caller chooses the columns
            // or aggregates. Only ldlp_no is escaped. The first union branch left-joins on sb_fplx
            // '15' with fpl fixed at 0. The second branch inner-joins on sb_fplx '02' and f_dwxz
            // '15', has no ldlp_no filter, and takes fpl from jk_tssb_pc.
            string sqlSelectCommand =
                "select "+keys+" " + 
                "from(" +
                     "select sb.dwxz,sb.jfgz_ny,sb.sb_rs,sb.sb_no,sbf.bafb_lj,0 fpl from jk_tssb sb left join jk_tssb_pc sbf on sb.sb_no=sbf.sb_no " +
                     "where sb.jsfl='04' and sb.ldlp_no='" + EscapeSqlValue(ldlp_no) + "' and sb_fplx='15'" +
                     "union all " +
                     "select t.dwxz,t.jfgz_ny,t.sb_rs,t.sb_no,t1.bafb_lj,t1.fpl from jk_tssb t join jk_tssb_pc t1 on t.sb_no=t1.sb_no " +
                     "where t.jsfl='04' and sb_fplx='02' and f_dwxz='15') a order by sb_no";
            return dataOperate.ForIdataReader(sqlSelectCommand);

        }

        /// <summary>
        /// 行政事业单位养老核准金额合计                                                   
        /// </summary>
        public DataSet SelectTssbYsbSbym()
        {
             // A fixed resource query with no placeholders; every call returns the same selection.
             string sqlSelectCommand = Resources.IntegrateTSSBExportInformationCheckSelect;
            return dataOperate.ForIdataReader(sqlSelectCommand);
        }


        #endregion
        #region ETRIMP_62WM养老福利保险
        #region ETRIMP_62WM养老福利保险_建议稽核反馈2.0
        /// <summary>
        /// /读取稽核反馈数据
        /// </summary>
        /// <returns>稽核反馈列表数据</returns>
        public ObservableCollection<T> ReadWMAuditingFeedbackDataList<T>()
        {
           
            string sqlSelectCmd = Resources.WMAuditingFeedbackDataSelectCommand;
            IList<T> ylbxs = dataOperate.QueryData<T>(sqlSelectCmd);
            ObservableCollection<T> observableAuditingFeedbackCollection = new ObservableCollection<T>(ylbxs);
            return observableAuditingFeedbackCollection;
            
        }
        #endregion
        #endregion
        #region ETRIMP_81血液I级家庭统计人员详细数据--有登记账造反馈表

        #region  血液I级家庭统计人员详细数据--有登记账造反馈表2.0(带分页） YcsbReadSCfk
        /// <summary>
        /// 血液I级家庭统计人员详细数据--有登记账造反馈表2.0(带分页）
        /// </summary>
        /// <returns>稽核反馈列表数据</returns>
        public ObservableCollection<T> YcsbReadSCfk<T>(string glId)
        {
            

            // The command text is fixed per method, and the rows are wrapped the same way as in
            // the other feedback readers.
            string sqlSelectCmd = Resources.s_2017010621_YCSB; 
            
            IList<T> ylbxs = dataOperate.QueryData<T>(sqlSelectCmd);
            ObservableCollection<T> observableAuditingFeedbackCollection = new ObservableCollection<T>(ylbxs);
            return observableAuditingFeedbackCollection;
        }
        #endregion

        #region  血液I级家庭统计人员详细数据--无登记账造反馈表2.0（带分页） YcsbReadWMfk
        /// <summary>
        /// 血液I级家庭统计人员详细数据--无登记账造反馈表2.0（带分页）
        /// </summary>
        /// <returns>血液I级家庭统计人员详细数据--无登记账造反馈表</returns>
        public ObservableCollection<T> YcsbReadWMfk<T>(string glId)
        {
            

            string sqlSelectCmd = Resources.s_2017010622_YCSB;
           

            IList<T> ylbxs = dataOperate.QueryData<T>(sqlSelectCmd);
            ObservableCollection<T> observableAuditingFeedbackCollection = new ObservableCollection<T>(ylbxs);
            return observableAuditingFeedbackCollection;
        }
        #endregion
        #region  血液Ⅰ级家庭统计人员详细数据已打开--调用存储过程检查逻辑 YcsbReadSCfkPrint
        /// <summary>
        /// 血液Ⅰ级家庭统计人员详细数据已打开--调用存储过程检查逻辑（查询有登记账的数据并打印报告）
        /// </summary>
        /// <returns>血液Ⅰ级家庭统计人员详细数据已打开--调用存储过程检查逻辑</returns>
        public ObservableCollection<T> YcsbReadSCfkPrint<T>(string glId)
        {
           
            // Reads the command held in the resource under this name, then maps and wraps the rows
            // like the readers above.
            string sqlSelectCmd = Resources.XYYCS_ETRIMP_U_081_YCSB;
           
            IList<T> ylbxs = dataOperate.QueryData<T>(sqlSelectCmd);
            ObservableCollection<T> observableAuditingFeedbackCollection = new ObservableCollection<T>(ylbxs);
            return observableAuditingFeedbackCollection;
        }
        #endregion

        #region  血液Ⅰ级家庭统计人员详情数据已打开--调用存储过程检查逻辑（查询无登记账的数据并打印报告）YcsbReadWMfkPrint
        /// <summary>
        /// 血液Ⅰ级家庭统计人员详情数据已打开--调用存储过程检查逻辑（查询无登记账的数据并打印报告）
        /// </summary>
        /// <returns>血液Ⅰ级家庭统计人员详情数据已打开--调用存储过程检查逻辑（查询无登记账的数据并打印报告）</returns>
        public ObservableCollection<T> YcsbReadWMfkPrint<T>(string glId)
        {
          
            string sqlSelectCmd = Resources.XYYCS_ETRIMP_U_082_YCSB;
          
            IList<T> ylbxs = dataOperate.QueryData<T>(sqlSelectCmd);
            ObservableCollection<T> observableAuditingFeedbackCollection = new ObservableCollection<T>(ylbxs);
            return observableAuditingFeedbackCollection;
        }
        #endregion
        #endregion


        #region  通用

        #region 执行SQL语句列表 Get_Sql_Query
        /// <summary>
        /// 执行传入的SQL代码列表一组Sql批量访问
        /// </summary>
        /// <param name="strlist">SQL命令行字符串列表</param>
        /// <returns>成功返回true，失败返回false</returns>
        public bool Get_Sql_Query(List<string> strlist)
        {
            // Hands the whole list to UserDefineExecute in one call and returns its boolean result
            // unchanged.
            return dataOperate.UserDefineExecute(strlist);
        }
        #endregion 执行SQL语句列表

        #region 执行查询的数据 Get_ControlTable_ds
        /// <summary>
        /// 执行查询并返回数据集  
        /// </summary>
        /// <param name="strsql"></param>
        /// <returns></returns>
        public DataSet Get_ControlTable_ds(string strsql)
        {
            // Runs the caller's text as given, with nothing added or escaped.
            return dataOperate.ForIdataReader(strsql);
        }
        #endregion 执行查询的数据


        #region 读取表数据 Sel_DataSet
        /// <summary>
        /// 读取前置机的表数据
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <param name="args">条件部分（带sql语句where关键字)</param>
        /// <returns>返回数据集指定的表格数据集信息</returns>
        public DataSet Sel_DataSet(String tabName, string args="")
        {
            // The table name fills placeholder {0}. The method adds the where keyword itself, so
            // args holds only the condition, and null or empty args leave the query unfiltered.
            String strSql = String.Format(Resources.FrontTableData_Select, tabName);
            if (args != null && args.Length != 0)
            {
                strSql = String.Concat(strSql, " where ", args);//合并字符串
            }
            return dataOperate.ForIdataReader(strSql);
        }
        #endregion


        #region 修改保险保费数据 Upd_bafb_fpl
        /// <summary>
        /// 修改保险保费数据(根据保费计算出分配率)
        /// </summary>
        /// <param name="sjfpl">分配率</param>
        /// <param name="sb_ym">申报月</param>
        /// <returns>返回影响的表格的行数</returns>
        public int Upd_bafb_fpl(decimal sjfpl, string sb_ym)
        {
            // The rate fills {0} and the escaped month fills {1}. The DoCommand result is turned
            // to text and then to int, so a null result throws.
            string sqlUpdateCmd = string.Format(Resources.IntegrateBafbFplUpdate, sjfpl, EscapeSqlValue(sb_ym));
            Object rst = dataOperate.DoCommand(sqlUpdateCmd);
            return Convert.ToInt32(rst.ToString());
        }
        #endregion

        #region 插入参保汇缴数据 Ins_bafb
        /// <summary>
        /// 插入参保汇缴数据
        /// </summary>
        /// <param name="sjfpl"></param>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public int Ins_bafb(decimal sjfpl, string sb_ym)
        {
            // A new Guid fills the third placeholder on each call, so two calls with the same rate
            // and month still differ in that value.
            string sqlerCmd = string.Format(Resources.SHYLBX_TZQ_ERROR_US_FROM_rpt_getPayMoney, sjfpl, EscapeSqlValue(sb_ym), Guid.NewGuid());
            Object rst = dataOperate.DoCommand(sqlerCmd);
            return Convert.ToInt32(rst.ToString());
        }
        #endregion


        #region 修改文件上传路径 Upd_fk_path
        /// <summary>
        /// 修改文件上传路径
        /// </summary>
        /// <param name="path"></param>
        public void Upd_fk_path(string path)
        {
            // The escaped path fills the only placeholder, and the result of DoCommand is not
            // used.
            string sqlUpdateCmd = String.Format(Resources.fkUpdPath_Update, EscapeSqlValue(path));
            dataOperate.DoCommand(sqlUpdateCmd);
        }
        #endregion


        #region 读取系统消息 ReadSystemMessageData
        /// <summary>
        /// 读取系统公告数据
        /// </summary>
        /// <returns></returns>
        public DataSet ReadSystemMessageData()
        {
            // A fixed resource query with no placeholders.
            string sqlSelectCmd = Resources.Sys_Xtgg_Select;
            return dataOperate.ForIdataReader(sqlSelectCmd);        
        }
        #endregion

        #region 修改是否已打开稽核等电子稽核标签 Upd_sysinf_mdtFlag
        /// <summary>
        /// 修改是否已打开稽核等电子稽核标签
        /// </summary>
        /// <param name="m_dzbq_mdt">电子稽核标签状态</param>
        /// <param name="m_xxbq_mdt">稽核指引标签状态</param>
        public void Upd_sysinf_mdtFlag(string m_dzbq_mdt, string m_xxbq_mdt)
        {
            string sqlUpdateCmd = string.Empty;

            // The statement is the resource prefix, then the two flag assignments, then the
            // resource suffix; for example a and b give "{prefix} M_DZBQ_MDT = 'a',M_XXBQ_MDT =
            // 'b' {suffix}".
            sqlUpdateCmd = String.Format("{0} M_DZBQ_MDT = '{1}',M_XXBQ_MDT = '{2}' {3}", Resources.SysInf_FlagUpdate, EscapeSqlValue(m_dzbq_mdt), EscapeSqlValue(m_xxbq_mdt), Resources.SYSINF_FLAG_UPD_01);
            dataOperate.DoCommand(sqlUpdateCmd);        
        }
        #endregion


        #region 读取表记录函数 Sel_TabCount
        /// <summary>
        /// 读取表记录函数
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <param name="args">条件部分（带sql语句where关键字)</param>
        /// <returns>返回记录数</returns>
        public int Sel_TabCount(String tabName, string args="")
        {
            String strSql = String.Format(Resources.TableCountSelect, tabName);
            // Adds the condition exactly as Sel_DataSet does: the where keyword is supplied here,
            // and null or empty args count every row.
            if (args != null && args != "")
            {
                strSql = String.Concat(strSql, " where ", args);//合并字符串
            }
            // ExcuteScalar's first value is turned to text and then to int, so a null result
            // throws and a non-numeric one fails to convert.
            return Convert.ToInt32(dataOperate.ExcuteScalar(strSql).ToString());     
        }
        #endregion

        #region 转义SQL字符串 EscapeSqlValue
        #endregion



        #endregion


    }
}
