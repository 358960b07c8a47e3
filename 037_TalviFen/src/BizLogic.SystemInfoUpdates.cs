/*
 * Thin data-access helpers on BizLogic. They build SQL text from their arguments and pass it to
 * dataOperate, which either runs updates and inserts or returns rows, scalars and counts. Table
 * names and conditions go into the SQL verbatim, while literal values first pass through
 * EscapeSqlValue. Several updates have no where clause, so they rewrite every row of tables such
 * as mdt_sysinf_yd, mdt_fklx_yd, sb_sysinf and mdt_user_yd. GetRdxxValue reads through
 * Sel_DataSet, and Sel_TabCount, Sel_col_min and Sel_col_max share one optional-condition pattern.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using EvmeBex;

namespace TalviFen
{
    public partial class BizLogic
    {

        /// <summary>
        /// 修改标志切换
        /// </summary>
        /// <param name="tabsb">税表名</param>
        /// <param name="tabyd">要修改的表名</param>
        public void Upd_sb_xxbqflag_yd(string tabsb, string tabyd)
        {
            // All three updates go in one batch string through a single UserDefineExecute call,
            // and each only sets xxbc_flag to 'Y'. A tabsb row is marked when its xh is absent
            // from tabyd, or when the matching tabyd row has a different rjbm. It is also marked
            // when it is linked by X_xh to a tabyd row where dj_zh minus sl_zh differs from js_dj
            // minus js_sl. Example: 10-4=6 against 9-2=7 marks the row. This method never sets the
            // flag back.
            StringBuilder sb = new StringBuilder();
            sb.Append("update " + tabsb + " set xxbc_flag ='Y' where xh not in (select xh from " + tabyd + "); ");
            sb.Append("update " + tabsb + " a set xxbc_flag ='Y' where exists (select 1 from " + tabyd + " b where b.xh=a.xh and b.rjbm!=a.rjbm); ");
            sb.Append("update " + tabsb + " a set xxbc_flag ='Y' where exists (select 1 from " + tabyd + " b where b.X_xh=a.xh and b.xh in (select xh from " + tabyd + " where to_number(dj_zh)-to_number(sl_zh)!=to_number(js_dj)-to_number(js_sl))); ");
            dataOperate.UserDefineExecute(new List<string> { sb.ToString() });
        }

        /// <summary>
        /// 得到出口免抵退报关单列表供用户选择
        /// </summary>
        /// <returns></returns>
        public IList<T> GetCkbgdData<T>()
        {
            string sql = DBSql.SBSql.GetCkbgdData();
            return dataOperate.QueryData<T>(sql);
        }

        /// <summary>
        /// 进入出口免抵退主界面前调用，以辨别用户先前是否选择了出口报关单并导入
        /// </summary>
        /// <param name="bgdno"></param>
        /// <returns></returns>
        public IList<T> GetCkbgdDsbData<T>(string bgdno)
        {
            // The query returns one row holding the number of mdt_ckmdt_sbb rows with this
            // ckbgd_no, mapped into T by QueryData. Zero means no matching row exists.
            string sql = "select count(ckbgd_no) from mdt_ckmdt_sbb where ckbgd_no='" + EscapeSqlValue(bgdno) + "'";
            return dataOperate.QueryData<T>(sql);
        }

        /// <summary>
        /// 选择出口免抵退报关单，导入数据，以更新免抵退税主体表的申报状态字段
        /// </summary>
        /// <param name="list"></param>
        public void UpdateCkbgdSbzt(List<string> list)
        {
            // The statements run exactly as given and nothing is built or escaped here, so the
            // list must already hold complete SQL.
            dataOperate.UserDefineExecute(list);
        }

        /// <summary>
        /// 读取审核常规免抵退人民币反馈信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public ObservableCollection<T> ReadSCAuditingFeedbackDataList<T>()
        {
            string sql = ETRIMP_BusinessLogic.SqlStrHelper.Get_GetSCRMBFeedbackList();
            IList<T> feedbackList = dataOperate.QueryData<T>(sql);
            // ObservableCollection copies the queried items into a collection whose adds and
            // removes raise change notifications for bound views.
            ObservableCollection<T> feedbacks = new ObservableCollection<T>(feedbackList);
            return feedbacks;
        }
        /// <summary>
        /// 读取审核进料加工人民币反馈信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public ObservableCollection<T> ReadWMAuditingFeedbackDataList<T>()
        {
            string sql = ETRIMP_BusinessLogic.SqlStrHelper.Get_GetWMMBFeedbackList();
            IList<T> feedbackList = dataOperate.QueryData<T>(sql);
            ObservableCollection<T> feedbacks = new ObservableCollection<T>(feedbackList);
            return feedbacks;
        }
        /// <summary>
        /// 读取审核外贸企业代办现汇美金退免税申报汇总表反馈信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public ObservableCollection<T> ReadAuditingFeedbackWMQksmDataList<T>()
        {
            string sql = ETRIMP_BusinessLogic.SqlStrHelper.Get_GetAuditingFeedbackqksmInfo();
            IList<T> feedbackList = dataOperate.QueryData<T>(sql);
            ObservableCollection<T> feedbacks = new ObservableCollection<T>(feedbackList);
            return feedbacks;
        }


        //云税报读取反馈数据列表
        public ObservableCollection<T> YcsbReadSCfk<T>(string glId)
        {
            string sql = ETRIMP_BusinessLogic.SqlStrHelper.Get_GetSCRMBFeedbackList();
            IList<T> feedbackList = dataOperate.QueryData<T>(sql);
            ObservableCollection<T> feedbacks = new ObservableCollection<T>(feedbackList);
            return feedbacks;
        }

        public ObservableCollection<T> YcsbReadWMfk<T>(string glId)
        {
            string sql = ETRIMP_BusinessLogic.SqlStrHelper.Get_GetWMMBFeedbackList();
            IList<T> feedbackList = dataOperate.QueryData<T>(sql);
            ObservableCollection<T> feedbacks = new ObservableCollection<T>(feedbackList);
            return feedbacks;
        }
        public bool Get_Sql_Query(List<string> strlist)
        {
            // Runs every statement in strlist through UserDefineExecute and passes on its bool
            // result. No rows are returned.
            return dataOperate.UserDefineExecute(strlist);
        }
        public DataSet Get_ControlTable_ds(string strsql)
        {
            return dataOperate.QueryData(strsql);
        }

        /// <summary>
        /// ds by table name
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public DataSet Sel_DataSet(string tabName, string args = "")
        {
            // args is appended verbatim after where, so it must be a complete condition. Null or
            // empty args selects every row. Example: tabName yd_rdxx with args 1=1 gives select *
            // from yd_rdxx where 1=1.
            string sql = "select * from " + tabName;
            if (args != null && args.Length > 0)
            {
                sql += " where " + args;
            }
            return dataOperate.QueryData(sql);
        }
        /// <summary>
        /// 月度保算
        /// </summary>
        /// <param name="SJFPL"></param>SJFPL
        /// <param name="SB_YM"></param>SB_YM
        /// <returns></returns>
        public int Upd_bafb_fpl(decimal sjfpl, string sb_ym)
        {
            // sjfpl is written as a bare numeric literal, and only SB_YM is quoted. Every
            // MDT_BAFB_YD row for that month is updated, and the int from
            // UserDefineExecuteNonQuery is returned as is.
            string sql = "update   MDT_BAFB_YD set   SJFPL="+sjfpl+" where  SB_YM='"+EscapeSqlValue(sb_ym)+"' ";
            return dataOperate.UserDefineExecuteNonQuery(sql);
        }

        //处理
        public int Ins_bafb(decimal sjfpl, string sb_ym)
        {
            string sql = "";
            // replace into inserts the row, or overwrites one that clashes on a unique key. It
            // stamps the current user's Userzh as XGRY_DM and now() as LRRQ. Unlike Upd_bafb_fpl,
            // sjfpl is quoted as text here.
            sql = "replace into  MDT_BAFB_YD(XGRY_DM,SB_YM,SJFPL,LRRQ) VALUE('" +
                  EscapeSqlValue(global::ETRIMP_Common.GlobalSystemParam.GetUserInfo().Userzh) + "','" + EscapeSqlValue(sb_ym) + "','" + sjfpl + "',now())";
            return dataOperate.UserDefineExecuteNonQuery(sql);
        }

        /// <summary>
        /// A call with only two arguments binds to the overload above, because C# prefers the
        /// candidate that needs no omitted optional parameter. This overload runs only when type is
        /// passed.
        /// </summary>
        public int Ins_bafb(decimal sjfpl, string sb_ym, string type = "")
        {
            string sql = "";
            sql = "replace into  MDT_BAFB_YD(XGRY_DM,SB_YM,SJFPL,LRRQ) VALUE('" +
                  EscapeSqlValue(global::ETRIMP_Common.GlobalSystemParam.GetUserInfo().Userzh) + "','" + EscapeSqlValue(sb_ym) + "','" + sjfpl + "',now())";
            if (type == "LR")
            {
                // With type LR the table is emptied first in the same batch, so afterwards
                // MDT_BAFB_YD holds only the row just written. Any other type keeps rows for other
                // months.
                sql = "delete from MDT_BAFB_YD;" + sql;
            }

            return dataOperate.UserDefineExecuteNonQuery(sql);
        }

        public void Upd_fk_path(string path)
        {
            // There is no where clause, so fkym is overwritten on every mdt_fklx_yd row.
            // Set_fklx_fkym writes the same column together with fklx.
            string sql = "update mdt_fklx_yd set fkym='" + EscapeSqlValue(path) + "'";
            dataOperate.UserDefineExecuteNonQuery(sql);
        }

        public DataSet ReadSystemMessageData()
        {
            string sql = "select * from mdt_sysinf_yd";
            return dataOperate.QueryData(sql);
        }

        /// <summary>
        /// 下载修改标签
        /// </summary>
        /// <param name="m_dzbq_mdt"></param>
        /// <param name="m_xxbq_mdt"></param>
        public void Upd_sysinf_mdtFlag(string m_dzbq_mdt, string m_xxbq_mdt)
        {
            string sql;
            string[] sqlArr = new string[5];
            // The array alternates literal SQL and escaped values, which String.Concat joins.
            // Every mdt_sysinf_yd row receives both flags.
            sqlArr[0] = "update mdt_sysinf_yd set m_dzbq_mdt='";
            sqlArr[1] = EscapeSqlValue(m_dzbq_mdt);
            sqlArr[2] = "' , m_xxbq_mdt='";
            sqlArr[3] = EscapeSqlValue(m_xxbq_mdt);
            sqlArr[4] = "'";
            sql = String.Concat(sqlArr);
            dataOperate.UserDefineExecuteNonQuery(sql);
        }
       

        /// <summary>
        /// 返回表.记录数
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public int Sel_TabCount(string tabName, string args = "")
        {
            string sql;
            if (args != null && args.Length > 0)
            {
                sql = "select count(0) from " + tabName + " where " + args;
            }
            else
            {
                sql = "select count(0) from " + tabName;
            }
            // count(0) always yields exactly one row, so the scalar is a number to parse even when
            // no row matches; for example, an empty table gives 0.
            return int.Parse(dataOperate.UserDefineExecuteScalar(sql).ToString());
        }

        public void GetRdxxValue(string colName, ref string colValue)
        {
            // Reads all of yd_rdxx and takes colName from the first row only. colValue is left as
            // passed when the table is empty or lacks the column, so callers should preset a
            // default. The finally block disposes the DataSet whether or not the read throws.
            DataSet ds = this.Sel_DataSet("yd_rdxx", "1=1");
            try
            {
                if (ds != null && ds.Tables.Count != 0)
                {
                    if (ds.Tables[0].Rows.Count != 0 && ds.Tables[0].Columns.Contains(colName))
                    {
                        colValue = ds.Tables[0].Rows[0][colName].ToString();
                    }
                }
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
           
        }

        public void Upd_sysInf(string cpcode, string nsrdj_no, string shxy_no)
        {
            string sql;
            // Writes cpdm, nsrdj_no and shxy_no on every sb_sysinf row, since the update has no
            // where clause.
            string[] relength = new string[7];
            relength[0] = "update sb_sysinf set cpdm='";
            relength[1] = EscapeSqlValue(cpcode);
            relength[2] = "' , nsrdj_no='";
            relength[3] = EscapeSqlValue(nsrdj_no);
            relength[4] = "', shxy_no='";
            relength[5] = EscapeSqlValue(shxy_no);
            relength[6] = "'";
            sql = string.Concat(relength);
            dataOperate.UserDefineExecuteNonQuery(sql);
        }
        /// <summary>
        /// 返回表中某列的最小值
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="colName"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public string Sel_col_min(string tabName, string colName, string args = "")
        {
            string sql;
            if (args != null && args.Length > 0)
            {
                // colName and args go into the SQL verbatim, so colName may be any expression. The
                // scalar comes back as text through ToString, and callers parse it themselves.
                sql = "select Min(" + colName + " )from " + tabName + " where " + args;
            }
            else
            {
                sql = "select Min(" + colName + " " + ")from " + tabName;
            }
            return dataOperate.UserDefineExecuteScalar(sql).ToString();
        }

        /// <summary>
        /// 返回表中某列的最大值
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="colName"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public string Sel_col_max(string tabName, string colName, string args = "")
        {
            string sql;
            if (args != null && args.Length > 0)
            {
                // Same shape as Sel_col_min, with Max in place of Min.
                sql = "select Max(" + colName + " )from " + tabName + " where " + args;
            }
            else
            {
                sql = "select Max(" + colName + " " + ")from " + tabName;
            }
            return dataOperate.UserDefineExecuteScalar(sql).ToString();
        }

        public void Set_fklx_fkym(string fklx, string fkym)
        {
            string sql;
            string[] strArr = new string[5];
            // Sets fklx and fkym together on every mdt_fklx_yd row.
            strArr[0] = "update mdt_fklx_yd set fklx='";
            strArr[1] = EscapeSqlValue(fklx);
            strArr[2] = "',fkym='";
            strArr[3] = EscapeSqlValue(fkym);
            strArr[4] = "'";
            sql = String.Concat(strArr);
            dataOperate.UserDefineExecuteNonQuery(sql);
        }

        public void Fk_UpdateShxy_No(string shxy_no)
        {
            // Overwrites shxy_no on every row of mdt_user_yd.
            String sql = "update  mdt_user_yd  set  shxy_no='" + EscapeSqlValue(shxy_no) + "'";
            dataOperate.UserDefineExecuteNonQuery(sql);
        }
      
    }
}
