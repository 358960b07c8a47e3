/*
 * Builds SQL text for the ycsb_YSB_Query, ycsbfk_ZSSB and ycsbfk_YSB tables, and runs it through
 * EvmeBex.DataOperate. The update and insert methods only return statement strings. A caller
 * collects those strings into a list and hands the list to ExcuteUpdate, which passes it to
 * DataOperate.ExcuteSql in one call. Every value passes through EscapeSql before it is placed
 * between single quotes. Some statement fragments come by index from StringResources.TextTable
 * through LookupText, which is why the constructor first runs Initialize.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EvmeBex;
using Entities.YCSBEntities;

/// 邮船部数据库操作类
namespace DataAccess_YCSB
{
    public class YCSBDataAccess
    {
        /// <summary>
        /// Each instance runs the static Initialize, so Startup.Initializer.Prepare is called on
        /// every construction, before any method that uses LookupText.
        /// </summary>
        public YCSBDataAccess() { Initialize(); }
        #region 根据查询条件，查询回来盒饭标信息
        /// <summary>
        /// 根据查询条件，查询回来盒饭标信息
        /// </summary>
        /// <param name="Condition"></param>
        /// <param name="recordOut"></param>
        /// <returns></returns>
        public IList<YcsblshInfo> GetYcsblshInfoOnConditionGroupby(string Condition, string groupby, int pageSize, int currentIndex, out int recordOut,string[] orderby)
        {
            // Only these ten columns are read, and distinct drops rows that agree on all of them,
            // so rows that differ only in other columns such as uid or lcxx collapse into one.
            string strsql = @"select distinct GUID,lcID,lcslID,shzt,sb_ym,sb_pc,ywlx,shyy,filename,addTime from ycsb_YSB_Query";
            // The filter, grouping, ordering and paging arguments go unchanged to
            // QueryAndPagingGroupBy, which also fills recordOut; a new DataOperate is created for
            // each call.
            return new EvmeBex.DataOperate().QueryAndPagingGroupBy<Entities.YCSBEntities.YcsblshInfo>(strsql, Condition, groupby,orderby, pageSize, currentIndex, out recordOut);
        }
        #endregion

        #region 审核JobID
        /// <summary>
        /// 审核JobID
        /// </summary>
        /// <param name="shzt"></param>
        /// <param name="shyy"></param>
        /// <param name="ycsblsh_ID"></param>
        /// <returns></returns>
        public string Update_shzt_shyy(string shzt, string shyy, string ycsblsh_ID)
        {
            string strsql = string.Empty;
            #region 拼接sql语句
            // With shzt "1", shyy "ok" and ycsblsh_ID "L1" this yields update ycsb_YSB_Query set
            // shzt='1', shyy='ok'  where (lcID = 'L1'), so every row sharing that lcID is updated,
            // not just one.
            strsql = "update ycsb_YSB_Query set "
               + "shzt='" + EscapeSql(shzt) + "', shyy='" + EscapeSql(shyy) + "' "
               + " where (lcID = '" + EscapeSql(ycsblsh_ID) + "')";
            #endregion
            // The statement is returned, not run; it takes effect only once it is passed to
            // ExcuteUpdate.
            return strsql;
        }
        #endregion

        #region 审核节点
        /// <summary>
        /// 审核节点
        /// </summary>
        /// <param name="shzt"></param>
        /// <param name="shyy"></param>
        /// <param name="lcxx"></param>
        /// <param name="ycsblsh_ID"></param>
        /// <returns></returns>
        public string Update_shzt_shyy_lcxx(string shzt, string shyy, string lcxx, string ycsblsh_ID)
        {
            string strsql = string.Empty;
            #region 拼接sql语句
            // Same as Update_shzt_shyy but also writes lcxx; the where clause still matches on
            // lcID.
            strsql = "update ycsb_YSB_Query set "
               + "shzt='" + EscapeSql(shzt) + "', shyy='" + EscapeSql(shyy) + "', lcxx='" + EscapeSql(lcxx) + "' "
               + " where (lcID = '" + EscapeSql(ycsblsh_ID) + "')";
            #endregion
            return strsql;
        }
        #endregion

        #region 根据ycsblsh_ID更新YcsblshInfo对象信息
        /// <summary>
        /// 根据ycsblsh_ID更新YcsblshInfo对象信息
        /// </summary>
        /// <param name="info"></param>
        /// <param name="ycsblsh_ID"></param>
        /// <returns></returns>
        public string Update_ycsblshInfoByID(YcsblshInfo info, string ycsblsh_ID)
        {
            string strsql = string.Empty;
            #region 拼接sql语句
            // lcID is both set from info and used in the where clause, so a row can be found by
            // the old value ycsblsh_ID and given info.lcID in the same statement.
            strsql = "update ycsb_YSB_Query set "
               + "shzt='" + EscapeSql(info.shzt) + "', shyy='" + EscapeSql(info.shyy)
               + "', lcxx='" + EscapeSql(info.lcxx) + "', lcID='" + EscapeSql(info.lcID) + "', lcslID='"
               + EscapeSql(info.lcslID) + "', tabType='" + EscapeSql(info.tabType) + "' "
               + " where (lcID = '" + EscapeSql(ycsblsh_ID) + "')";
            #endregion
            return strsql;
        }
        #endregion

        #region 执行update语句
        /// <summary>
        /// 执行update语句
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public int ExcuteUpdate(List<string> sql)
        {
            // All statements in the list go to ExcuteSql in one call, and the returned int is
            // whatever ExcuteSql reports.
            return new EvmeBex.DataOperate().ExcuteSql(sql);
        }
        #endregion

        #region 将推送信息保存到数据表中
        public string Insert_ycsbfk_ZSSB(string guid, string ycsblsh_ID,string ywlx)
        {
            string rtnstrsql = string.Empty;

            string strsql = @"insert into ycsbfk_ZSSB(ResultFeedbackId,ReceiveTime,AlarmID,OwnerSys,MainFlag,ResultText,ResultTypeInfo,ResultPersons,BAUnit,BizState,ErrMsg,CreaterID,CreatedTime,UpdatorID,UpdatedTime) values(";

            // A new GUID formatted with the text at index 594 becomes ResultFeedbackId, the guid
            // argument goes to ReceiveTime and the fixed 'YCSB-NCSB' to AlarmID; fragments 644 and
            // 814 from the text table sit between the later values.
            rtnstrsql = strsql
                + "'" + Guid.NewGuid().ToString(LookupText(594)) + "','" + EscapeSql(guid) + "','YCSB-NCSB','" + EscapeSql(ywlx) + LookupText(644) + EscapeSql(ycsblsh_ID) + LookupText(814);
            // ycsblsh_ID is appended a second time, wrapped in fragments 822 and 814, so the final
            // text depends on both table entries.
            rtnstrsql = rtnstrsql + LookupText(822) + EscapeSql(ycsblsh_ID) + LookupText(814);
            return rtnstrsql;
        }
        public string Insert_ycsbfk_YSB(string ycsblshID, string GUID, string sb_ym, string sb_pc, string ywlx, string shzt, string filesname, string uid, string tabName = "", string tabType = "")
        {
            string rtnstrsql = string.Empty;
            string strsql = string.Format("insert into ycsbfk_YSB(ResultFeedbackId,ReceiveTime,AlarmID,OwnerSys,MainFlag,ResultText,ResultTypeInfo,ResultPersons,BAUnit,BizState,ErrMsg,CreaterID,CreatedTime,UpdatorID,UpdatedTime,sb_pc,sb_ym,ywlx,shzt,filename,uid,tabName,tabType) values(");
            // Unlike the overload below, the caller's ycsblshID is used as the first value instead
            // of a generated GUID; tabName and tabType default to empty and so become ''.
            rtnstrsql = strsql
                + "'" + EscapeSql(ycsblshID) + "','" + EscapeSql(GUID) + "','" + EscapeSql(sb_ym) + "','" + EscapeSql(sb_pc) + "','" + EscapeSql(ywlx) + "','" + EscapeSql(shzt) + "','" + EscapeSql(filesname) + "','" + EscapeSql(uid) + "','" + EscapeSql(tabName) + "','" + EscapeSql(tabType) + "')";

            return rtnstrsql;
        }
        public string Insert_ycsbfk_YSB(string GUID, string sb_ym, string sb_pc, string ywlx, string shzt, string filesname, string uid, string tabName = "", string tabType = "")
        {
            string rtnstrsql = string.Empty;
            string strsql = string.Format("insert into ycsbfk_YSB(ResultFeedbackId,ReceiveTime,AlarmID,OwnerSys,MainFlag,ResultText,ResultTypeInfo,ResultPersons,BAUnit,BizState,ErrMsg,CreaterID,CreatedTime,UpdatorID,UpdatedTime,sb_pc,sb_ym,ywlx,shzt,filename,uid,tabName,tabType) values(");
            // A new GUID is made on each call, so two calls with the same arguments produce two
            // different first values.
            rtnstrsql = strsql
                + "'" + Guid.NewGuid().ToString(LookupText(594)) + "','" + EscapeSql(GUID) + "','" + EscapeSql(sb_ym) + "','" + EscapeSql(sb_pc) + "','" + EscapeSql(ywlx) + "','" + EscapeSql(shzt) + "','" + EscapeSql(filesname) + "','" + EscapeSql(uid) + "','" + EscapeSql(tabName) + "','" + EscapeSql(tabType) + "')";

            return rtnstrsql;
        }
        #endregion
        #region 将推送信息保存到数据表中
        public string Insert_ycsb_YSB_Query(string GUID, string sb_ym, string sb_pc, string ywlx, string shzt, string filesname, string uid, string addTime, string shyy,string tabName="", string tabType="")
        {
            string rtnstrsql = string.Empty;
            string strsql = string.Format("insert into ycsb_YSB_Query(GUID,lcID,lcslID,shzt,sb_ym,sb_pc,ywlx,shyy,filename,uid,addTime,tabName,tabType) values(");
            // addTime is inserted as quoted text exactly as given, and fragment 1372 separates
            // shyy from tabName.
            rtnstrsql = strsql
                + "'" + Guid.NewGuid().ToString(LookupText(594)) + "','" + EscapeSql(GUID) + "','" + EscapeSql(sb_ym) + "','" + EscapeSql(sb_pc) + "','" + EscapeSql(ywlx) + "','" + EscapeSql(shzt) + "','" + EscapeSql(filesname) + "','" + EscapeSql(uid) + "','" + EscapeSql(addTime) + "','" + EscapeSql(shyy) + LookupText(1372) + EscapeSql(tabName) + "','" + EscapeSql(tabType) + "')";
            return rtnstrsql;
        }
        #endregion

        #region 根据数据封装对象info保存数据到数据表中(增加ycsblsh表中数据到ycsb_YSB_Query表中)
        /// <summary>
        /// 保存数据信息(增加ycsblsh表中数据到ycsb_YSB_Query表中)
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public string Insert_ycsb_ZSSB_Query(YcsblshInfo info)
        {
            string rtnstrsql = string.Empty;
            string strsql = @"insert into ycsb_YSB_Query(GUID,lcID,lcslID,shzt,sb_ym,sb_pc,ywlx,shyy,filename,uid,addTime,tabName,tabType) values(";
            // The GUID is generated here and info.GUID follows it, then the other info fields in
            // the order shown.
            rtnstrsql = strsql
                + "'" + Guid.NewGuid().ToString(LookupText(594)) + "','" + EscapeSql(info.GUID) + "','" + EscapeSql(info.sb_ym) + "','"
                + EscapeSql(info.sb_pc) + "','" + EscapeSql(info.ywlx) + "','" + EscapeSql(info.shzt) + "','" + EscapeSql(info.filename) + "','" + EscapeSql(info.uid) + "','" + EscapeSql(info.AddTime)
                + "','" + EscapeSql(info.shyy) + LookupText(1372) + EscapeSql(info.tabName) + "','" + EscapeSql(info.tabType)
                + "','" + EscapeSql(info.lcxx) + "','" + EscapeSql(info.lcID) + "','" + EscapeSql(info.lcslID) + "')";
            return rtnstrsql;
        }
        #endregion

        /// <summary>
        /// Returns the entry at index from StringResources.TextTable; this class uses indexes 594,
        /// 644, 814, 822 and 1372.
        /// </summary>
        internal static string LookupText(int index)
        {
            return StringResources.TextTable.Get(index);
        }

        internal static void Initialize()
        {
            // Initialize takes this single step, and it runs on every construction.
            Startup.Initializer.Prepare();
        }

        /// <summary>
        /// Doubles each backslash and then each single quote, so a'b\c becomes a''b\\c; null stays
        /// null, and concatenating null between the quotes leaves '' in the statement.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("\\", "\\\\").Replace("'", "''");
        }
    }
}
