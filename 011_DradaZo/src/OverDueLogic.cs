/*
 * Builds SQL text against tb_wuxx and related tables (tb_xxcx, tb_hlgx, tb_yqsb and others) and
 * returns entity lists, DataTables, DataSets, counts or ids to callers. Nearly every statement is
 * assembled by concatenation or string.Format, with values passed through FormatFieldContent. The
 * statements then run on the shared _DataOperate instance, while counting and multi-statement
 * batches go through dof. Insert and update of detail tables run as one two-statement batch: the
 * row write, then a statement that either renumbers bxdd_no or copies sb_ym from the parent
 * tb_wuxx or tb_xxcx row. Several lookups filter on GlobalSystemParam.CurrentSBVersionType, so
 * their results depend on that global at call time, and almost every query is restricted to
 * isactive=1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EvmeBex;
using Entities.PlatFormEntities;
using System.Data;
using System.Collections.ObjectModel;
using ETRIMP_Common;

namespace DradaZo
{
    /// <summary>
    /// 未上保险、信息采集信息逻辑类
    /// </summary>
    public class OverDueLogic
    {
        /// <summary>
        /// Shared data-access helper used by nearly every method here to run queries, build insert
        /// and update text and format values. The dof field below serves only table counts
        /// (Sel_TabCount) and running a list of statements as one batch (ExecuteNonQueryDataList).
        /// </summary>
        readonly DataOperate _DataOperate = new DataOperate();

        //表格数量统计接口
        readonly DataOperationFunctions dof = new DataOperationFunctions();
        /// <summary>
        ///  按保单号，保险品种代码分组获取保单未录入信息
        /// </summary>
        /// <returns></returns>
        public IList<WuXXInfoEntity> GetWuXXInfoGroupBySbymAndSbpc()
        {
            // Returns one entity per active tb_wuxx row with wxbz=0, carrying its id (as wuxx_id),
            // its sb_pc and an ldlp_no looked up through tb_wuxx_dz and tb_ldlp.
            StringBuilder strSql = new StringBuilder();
            strSql.AppendLine("select ");
            strSql.AppendLine("a.id as wuxx_id,a.sb_pc ");
            // The correlated subquery matches detail rows on sbym and sbpc, keeps dzxx_type '009'
            // with a non-empty dzxx_value equal to the current CurrentSBVersionType, and takes the
            // ldlp_no of the lowest-id match. The left join means ldlp_no comes back null when no
            // detail row qualifies or its dz_dj has no tb_ldlp row.
            strSql.AppendLine(",( select TOP 1 t3.ldlp_no from tb_wuxx_dz t2 left join tb_ldlp t3 on t3.id=t2.dz_dj where t2.isactive=1  and t2.sbym=a.sb_ym and t2.sbpc=a.sb_pc  ");
            strSql.AppendLine("and t2.dzxx_type ='009' and t2.dzxx_value is not null and t2.dzxx_value <>'' and t2.dzxx_value ='" + ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType + "' order by id) as  ldlp_no");//YCSBZT
            strSql.AppendLine("from tb_wuxx   a    ");
            strSql.AppendLine("where a.isactive=1  and a.wxbz=0");
            return _DataOperate.QueryData<WuXXInfoEntity>(strSql.ToString());
        }



        /// <summary>
        /// 获取保单一条未上信息及Id
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="sb_pc"></param>
        /// <param name="keyName"></param>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public int Get_Wuxx_pz(string sb_ym, string sb_pc, string ldlp_no, string bgd_no, string dlzm_no, string wtzm_no, string zyfp_no, string keyName, string keyValue)
        {
            // Finds the id of an active tb_wuxx row with wxbz=0 for the given sb_ym and sb_pc.
            // Each of ldlp_no, bgd_no, dlzm_no, wtzm_no and zyfp_no matches either the passed
            // value or a stored empty or null value, so rows with those fields blank still match.
            // keyName is inserted as a raw column name and compared with the formatted keyValue.
            string sql = string.Empty;
            object obj = null;

            sql = "select id from tb_wuxx " +
                   " where  isactive=1 and wxbz=0 and sb_ym={0} and sb_pc={1} " +
                   " and (ldlp_no={2} or ldlp_no='' or ldlp_no is null) and (bgd_no={3} or bgd_no='' or bgd_no is null) " +
                   " and (dlzm_no={4} or dlzm_no='' or dlzm_no is null) and (wtzm_no={5} or wtzm_no='' or wtzm_no is null) " +
                   " and (zyfp_no={6} or zyfp_no='' or zyfp_no is null) and " + keyName + "={7}";

            //如果存在相同数据，则取当前数据
            obj = _DataOperate.ExecuteScalar(string.Format(sql, FormatFieldContent(sb_ym), FormatFieldContent(sb_pc), FormatFieldContent(ldlp_no), FormatFieldContent(bgd_no), FormatFieldContent(dlzm_no), FormatFieldContent(wtzm_no), FormatFieldContent(zyfp_no), FormatFieldContent(keyValue)));
            // ExecuteScalar yields the first column of the first row, so when several rows match
            // only one id is returned; no match gives a null scalar and the method returns 0.
            if (obj != null)
                return ETRIMP_Common.CommonFunctions.ToInt(obj.ToString());

            return 0;
        }


        /// <summary>
        ///  按保单号，保险品种代码分组获取保单信息采集
        /// </summary>
        /// <returns></returns>
        public IList<WuXXInfoEntity> GetXXCXGroupBySbymAndSbpc()
        {
            // Same ldlp_no subquery as GetWuXXInfoGroupBySbymAndSbpc but over tb_xxcx_dz, and it
            // also returns bgr, bglb, xxlb, sb_ym, sb_pc, ly, fssj and slsj. Only active tb_xxcx
            // rows with bg_zt=0 are included, and the id is aliased to wuxx_id so both lists map
            // onto WuXXInfoEntity.
            StringBuilder strSql = new StringBuilder();
            strSql.AppendLine("select ");
            strSql.AppendLine("a.id as wuxx_id, ");
            strSql.AppendLine("( select TOP 1 t3.ldlp_no from tb_xxcx_dz t2 left join tb_ldlp t3 on t3.id=t2.dz_dj where t2.isactive=1  and t2.sbym=a.sb_ym and t2.sbpc=a.sb_pc  ");
            strSql.AppendLine("and t2.dzxx_type ='009' and t2.dzxx_value is not null and t2.dzxx_value <>'' and t2.dzxx_value ='" + ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType + "' order by id) as  ldlp_no,");
            strSql.AppendLine("a.bgr,a.bglb,a.xxlb,a.sb_ym,a.sb_pc,a.ly,a.fssj,a.slsj ");
            strSql.AppendLine("from tb_xxcx   a    ");
            strSql.AppendLine("where a.isactive=1  and a.bg_zt=0");
            return _DataOperate.QueryData<WuXXInfoEntity>(strSql.ToString());
        }

        /// <summary>
        /// 批量删除保单
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool DeleteWuXXInfo(List<string> list)
        {
            // The list holds complete statements prepared by the caller; this method adds nothing
            // and returns the helper's success flag.
            return _DataOperate.UserDefineExecute(list);
        }

        /// <summary>
        /// 修改保单（支持批量）
        /// </summary>
        /// <returns></returns>
        public bool EditData(Dictionary<string, Dictionary<string, string>> _dicEntity, ObservableCollection<WuXXInfoEntity> SelectedCollection, string column, string changetotext, out string erroMessg)
        {
            try
            {
                // First() throws on an empty selection; the general catch below then logs it and
                // returns false with an empty message.
                WuXXInfoEntity wxInfoEntity = SelectedCollection.First();

                // For columns whose metadata type contains DATE, non-empty text that parses as a
                // date is rewritten in yyyy-MM-dd form, and text that fails to parse is kept
                // unchanged. _dicEntity must hold the column with a "type" entry, or the
                // KeyNotFoundException ends in the general catch.
                if (_dicEntity[column]["type"].ToUpper().Contains("DATE") && changetotext.Trim().Length > 0)
                {
                    DateTime outDate;
                    bool result = DateTime.TryParse(changetotext, out  outDate);
                    if (result)
                        changetotext = outDate.ToString("yyyy-MM-dd");
                }
                else if (_dicEntity[column]["type"].ToUpper().Contains("DATE") && changetotext.Trim().Length < 1)
                {
                    // Convert.ToDateTime(null) yields DateTime.MinValue, so clearing a date column
                    // stores that minimum date formatted as yyyy-MM-dd rather than a null.
                    changetotext = Convert.ToDateTime(null).ToString("yyyy-MM-dd");
                }

                // The single "column=value" assignment is reused for every selected row; column is
                // taken from the caller as given, while the value goes through FormatFieldContent.
                string editColValue = string.Format(" {0}={1}", column, FormatFieldContent(changetotext));
                if (editColValue != null)
                {
                    List<string> _UpdateListsSql = new List<string>();

                    foreach (WuXXInfoEntity ent in SelectedCollection)
                    {

                        // One update per selected entity, keyed by its wuxx_ID. The status filter
                        // leaves rows whose status is neither 0 nor 3 unchanged, yet the method
                        // still returns true for them.
                        _UpdateListsSql.Add(string.Format("update tb_wuxx set {0} where isactive=1 and (status=0 or status=3) and id={1}", editColValue, ent.wuxx_ID));
                    }

                    if (_UpdateListsSql.Count > 0)
                    {
                        // All updates are handed over together. The result of ExcuteSql is not
                        // inspected, so a true return only means no exception was thrown.
                        _DataOperate.ExcuteSql(_UpdateListsSql);
                    }

                    erroMessg = string.Empty;
                    return true;
                }
                else
                {
                    erroMessg = string.Empty;
                    return false;
                }
            }
            catch (NotImplementedException createExp)
            {
                // NotImplementedException is the only failure whose message reaches the caller;
                // any other exception is logged and reported with an empty message.
                erroMessg = createExp.Message;
                return false;
            }
            catch (Exception exp)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(exp, "修改保单失败");
                erroMessg = string.Empty;
                return false;
            }
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public int AddWuXXInfo(Dictionary<string, object> data)
        {
            // Returns whatever DataOperate.Insert returns for tb_wuxx; the keys of data serve as
            // column names.
            return _DataOperate.Insert("tb_wuxx", data);
        }

        /// <summary>
        /// 保存修改和新增数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public int UpdAndAddWuXXInfo(Dictionary<string, object> data)
        {
            //保险地点编号自动生成：所有保险地点编号自动生成YYYYMMDDnnn此YYYYMMDD为年月日nn为序号，比如：20170101001（页面采集的直接写1，报文上传承保直接取，报文上传签单后台生成） 保单号
            string sqlUpd = "update tb_wuxx set bxdd_no='" + FormatFieldContent(data["sb_ym"]) + "'+replace(str(cast(bxdd_no as int)),' ','0') where isactive=1 and bxdd_no <>'' and ISNUMERIC(bxdd_no)=1 and bxdd_no like" + "'" + FormatFieldContent(data["bxdd_no"]) + "%'";
            // Before the insert, every active tb_wuxx row whose numeric bxdd_no starts with the
            // given prefix gets sb_ym prepended to a zero-padded number, so the row inserted next
            // is not renumbered. Worked value: bxdd_no '5' casts to 5, T-SQL str pads it to ten
            // characters as nine spaces and 5, and replacing spaces with zeros gives 0000000005,
            // so the stored value becomes the sb_ym text followed by 0000000005.
            this._DataOperate.ExecuteSql(sqlUpd);

            // The update's row count is discarded; the caller only sees the Insert result.
            return _DataOperate.Insert("tb_wuxx", data);
        }
        /// <summary>
        /// 保存修改和新增数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="tableName">表名</param>
        /// <returns></returns>
        public int InsXXData(Dictionary<string, object> data, string tableName)
        {
            // The insert is always first in the batch and exactly one follow-up statement is added
            // after it, so the follow-up sees the new row. data must contain sb_ym and bxdd_no for
            // the first branch and wuxx_id for the others, or the indexer throws.
            List<string> sqlList = new List<string>();
            sqlList.Add(_DataOperate.GetInsSql(tableName, data));
            string sqlUpd = "";
            // Tables other than tb_hlgx that carry bxdd_no get the same prefix renumbering as
            // UpdAndAddWuXXInfo. Here the insert runs first, so the new row itself is renumbered
            // as well whenever its bxdd_no is numeric.
            if (data.ContainsKey("bxdd_no") && tableName != "tb_hlgx")
            {
                //所有保险地点编号自动生成YYYYMMDDnnn此YYYYMMDD为年月日nn为序号，比如：20170101001（页面采集的直接写1，报文上传承保直接取，报文上传签单后台生成）
                sqlUpd = string.Format("update  " + tableName + " set bxdd_no='" + FormatFieldContent(data["sb_ym"]) + "'+replace(str(cast(bxdd_no as int)),' ','0') where isactive=1 and bxdd_no <>'' and ISNUMERIC(bxdd_no)=1 and bxdd_no like" + "'" + FormatFieldContent(data["bxdd_no"]) + "%'", tableName);
            }
            else if ("tb_wxx,tb_hlxx,tb_jyxx".Contains(tableName))
            {
                //不可修改人员的申报年月
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.V3)
                {
                    // Copies sb_ym from the parent tb_wuxx row into the detail rows linked by
                    // wuxx_id, so those rows take the parent's sb_ym. The membership test above is
                    // a substring check on the comma-joined text, so any name contained in that
                    // text takes this branch. Under V3 a second statement also copies from tb_xxcx
                    // for rows linked by xxcx_id, using the same data["wuxx_id"] value. The >0
                    // guards keep rows with a zero link from matching.
                    sqlUpd = "update  " + tableName + " set sb_ym=a.sb_ym from " + tableName + " as b (nolock) inner join tb_wuxx as a (nolock) on b.wuxx_id=a.id where b.isactive=1 and b.wuxx_id>0 and b.wuxx_id=" + data["wuxx_id"] + " ";

                        //信息采集
                    sqlUpd += ";update  " + tableName + " set sb_ym=a.sb_ym from " + tableName + " as b (nolock) inner join tb_xxcx as a (nolock) on b.xxcx_id=a.id where b.isactive=1 and b.xxcx_id>0 and b.xxcx_id=" + data["wuxx_id"] + " ";
                }
                else
                {
                    // Outside V3 only the tb_wuxx link is followed, and without the wuxx_id>0
                    // guard.
                    sqlUpd = "update  " + tableName + " set sb_ym=a.sb_ym from " + tableName + " as b (nolock) inner join tb_wuxx as a (nolock) on b.wuxx_id=a.id where b.isactive=1 and b.wuxx_id=" + data["wuxx_id"] + " ";
                }
            }
            else
            {
                // Every remaining table gets the same sb_ym copy from tb_wuxx, with the table name
                // substituted at both {0} places.
                sqlUpd = string.Format("update {0} set sb_ym=a.sb_ym from {0} as b (nolock) inner join tb_wuxx as a (nolock) on b.wuxx_id=a.id where b.isactive=1 and b.wuxx_id=" + data["wuxx_id"] + "", tableName);
            }
            sqlList.Add(sqlUpd);
            // Returns dof's integer result for the two-statement batch.
            return ExecuteNonQueryDataList(sqlList);

        }

        /// <summary>
        /// 修改保单
        /// </summary>
        /// <returns></returns>
        public int UpdXXData(Dictionary<string, object> data, string tableName, string keyName)
        {
            List<string> sqlList = new List<string>();
            // Mirrors InsXXData but begins the batch with the update text built by GetUpdSql for
            // keyName. The follow-up statements are identical, so a change to the renumbering or
            // the sb_ym copy has to be made in both methods.
            sqlList.Add(_DataOperate.GetUpdSql(data, tableName, keyName));

            string sqlUpd = "";

            if (data.ContainsKey("bxdd_no") && tableName != "tb_hlgx")
            {
                // Runs after the update in the same batch, so the edited row's bxdd_no is itself
                // renumbered when it is numeric and matches the prefix.
                sqlUpd = string.Format("update  " + tableName + " set bxdd_no='" + FormatFieldContent(data["sb_ym"]) + "'+replace(str(cast(bxdd_no as int)),' ','0') where isactive=1 and bxdd_no <>'' and ISNUMERIC(bxdd_no)=1 and bxdd_no like" + "'" + FormatFieldContent(data["bxdd_no"]) + "%'", tableName);
            }
            else if ("tb_wxx,tb_hlxx,tb_jyxx".Contains(tableName))
            {
                //不可修改人员的申报年月
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.V3)
                {
                    // Same V3 double copy as in InsXXData: sb_ym comes from tb_wuxx by wuxx_id and
                    // from tb_xxcx by xxcx_id, both keyed by data["wuxx_id"].
                    sqlUpd = "update  " + tableName + " set sb_ym=a.sb_ym from " + tableName + " as b (nolock) inner join tb_wuxx as a (nolock) on b.wuxx_id=a.id where b.isactive=1 and b.wuxx_id>0 and b.wuxx_id=" + data["wuxx_id"] + " ";

                    //信息采集
                    sqlUpd += ";update  " + tableName + " set sb_ym=a.sb_ym from " + tableName + " as b (nolock) inner join tb_xxcx as a (nolock) on b.xxcx_id=a.id where b.isactive=1 and b.xxcx_id>0 and b.xxcx_id=" + data["wuxx_id"] + " ";
                }
                else
                {
                    sqlUpd = "update  " + tableName + " set sb_ym=a.sb_ym from " + tableName + " as b (nolock) inner join tb_wuxx as a (nolock) on b.wuxx_id=a.id where b.isactive=1 and b.wuxx_id=" + data["wuxx_id"] + " ";
                }
            }
            else
            {
                sqlUpd = string.Format("update {0} set sb_ym=a.sb_ym from {0} as b (nolock) inner join tb_wuxx as a (nolock) on b.wuxx_id=a.id where b.isactive=1 and b.wuxx_id=" + data["wuxx_id"] + "", tableName);
            }
            sqlList.Add(sqlUpd);
            return ExecuteNonQueryDataList(sqlList);
        }

        /// <summary>
        /// 获取单位性质的下拉
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetDzTypeDic()
        {
            var strSql = string.Format(@"");
            Dictionary<string, string> _Dic = new Dictionary<string, string>();
            DataSet dst = _DataOperate.QueryData(strSql);
            // Tables[0] is read whenever dst is non-null, so the helper has to return at least one
            // table.
            if (dst != null && dst.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow item in dst.Tables[0].Rows)
                {
                    // DropDown_Value becomes the key and DropDown_ShowText the value;
                    // Dictionary.Add throws if a DropDown_Value repeats.
                    _Dic.Add(item["DropDown_Value"].ToString(), item["DropDown_ShowText"].ToString());
                }
            }
            return _Dic;
        }

        /// <summary>
        /// 判断电子信息是否已存在相同记录
        /// </summary>
        /// <param name="dzxx_no"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool IsExitDzxxno(string dzxx_no, string id)
        {
            // True when at least one active tb_wuxx row has this dzxx_no and an ldlp_no different
            // from the id argument, so the record being checked is not counted against itself.
            if (!(_DataOperate.GetDataAmount("tb_wuxx", "dzxx_no='" + FormatFieldContent(dzxx_no) + "' and ldlp_no<>'" + FormatFieldContent(id) + "' and isactive=1") > 0))
                return false;
            return true;
        }

        /// <summary>
        /// 重置默认登记和可登记标识
        /// </summary>
        /// <param name="dzxx_type"></param>
        /// <param name="_dicEntity"></param>
        public void ResetDicEntity(string dzxx_type, Dictionary<string, Dictionary<string, string>> _dicEntity)
        {
            // Sets the isdj entry for the chosen dzxx_type: '009' gives default_val 0 with
            // ischangeable 0, '014' to '016' give 1 and 1, and '035', '037', '051' and 'p035' give
            // 2 and 1. Any other type leaves the dictionary untouched, and _dicEntity must already
            // contain "isdj" or the indexer throws.
            switch (dzxx_type)
            { 
                case "009":
                    _dicEntity["isdj"]["default_val"] = "0";
                    _dicEntity["isdj"]["ischangeable"] = "0";
                    break;
                case "014":
                case "015":
                case "016":
                    _dicEntity["isdj"]["default_val"] = "1";
                    _dicEntity["isdj"]["ischangeable"] = "1";
                    break;
                case "035":
                case "037":
                case "051":
                case "p035":
                    _dicEntity["isdj"]["default_val"] ="2";
                    _dicEntity["isdj"]["ischangeable"] ="1";
                    break;
             }
        }

        /// <summary>
        /// 获取表所有列
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public List<string> GetTableColNames(string tableName)
        {
            // Pass-through to DataOperate, which returns the column list for tableName.
            return _DataOperate.GetTableColNames(tableName);
        }

        /// <summary>
        /// 获取表记录数
        /// </summary>
        /// <param name="tabName"></param>
        /// <returns></returns>
        public int Sel_TabCount(string tabName, string args = "")
        {
            // Counts through dof; Get_tab_count further down builds its own count query instead.
            // args is a condition text.
            return dof.GetTableCountInt(tabName, args); ;
        }

        /// <summary>
        /// 插入Sql
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public string InsertSql(string tableName, Dictionary<string, string> data)
        {
            // Null or empty data yields an empty string instead of a statement, so callers have to
            // check before executing it.
            if (data == null || data.Count == 0)
                return "";
            var fsb = new StringBuilder();
            var vsb = new StringBuilder();
            foreach (var kv in data)
            {
                // Each column and value is prefixed with a comma and the first comma is removed
                // afterwards. Keys a and b give insert into T(a,b) values (x,y), where x and y are
                // the formatted values, in the dictionary's enumeration order.
                fsb.Append(string.Format(",{0}", kv.Key));
                vsb.Append(string.Format(",{0}", FormatFieldContent(kv.Value)));
            }
            string strSql = string.Format("insert into {0}({1}) values ({2})", tableName, fsb.Remove(0, 1), vsb.Remove(0, 1));
            return strSql;
        }

        /// <summary>
        /// update
        /// </summary>
        /// <param name="dicUpdateData"></param>
        /// <param name="tabName"></param>
        /// <param name="keyName"></param>
        /// <returns></returns>
        public string UpdateSql(Dictionary<string, string> dicUpdateData, string tabName, string keyName)
        {

            List<string> lists = new List<string>();

            // Produces update T set k1 = v1,k2 = v2, including the key column itself among the
            // assignments.
            StringBuilder sb = new StringBuilder("update ");//build sql
            sb.AppendFormat("{0} set ", tabName);
            foreach (KeyValuePair<string, string> kv in dicUpdateData)
            {
                //FormatFieldContent adds the single quotes

                sb.AppendFormat("{0} = {1},", kv.Key, FormatFieldContent(kv.Value));
            }

            // Strips the trailing comma left by the loop.
            sb.Remove(sb.Length - 1, 1);

            // The key value is read from the same dictionary and appended without
            // FormatFieldContent. dicUpdateData must therefore contain keyName
            // (KeyNotFoundException otherwise), and its value must already be valid SQL, such as a
            // number.
            sb.AppendFormat(" where {0}={1} ", keyName, dicUpdateData[keyName]);

            return sb.ToString();
        }
        /// <summary>
        /// where in 的方式查询
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="colum"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public DataTable QueryWhereIn(string tableName, string colum, List<string> list)
        {
            // Pass-through; the helper builds and runs the where-in query for colum.
            return _DataOperate.QueryWhereIn(tableName, colum, list);
        }

        /// <summary>
        /// 查询所有已（授权--查询实施单位，查询发起和授权结果）
        /// </summary>
        /// <returns></returns>
        public DataTable QueryAllShData()
        {
            // Reads every row of tb_sys_auth with no isactive filter.
            string strSql = @"select * from tb_sys_auth";

            // Tables[0] is returned directly from the DataSet the helper produces.
            return _DataOperate.Query(strSql).Tables[0];
        }

        /// <summary>
        /// 单次执行多条sql脚本，批量处理 修改、新增用
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public int ExecuteNonQueryDataList(List<string> list)
        {
            // The int result is whatever dof reports for the whole list.
            return dof.ExcuteSqlListInt(list);
        }

        /// <summary>
        /// 格式化数据，只处理字符串的问题，单引号
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public string FormatFieldContent(object content)
        {
            // All value quoting in this class goes through this wrapper. Some callers add their
            // own surrounding single quotes, while InsertSql, UpdateSql, SelectFromTableName and
            // the EditData assignment use the returned text as it comes.
            return _DataOperate.FormatFieldContent(content);
        }


        /// <summary>
        ///  根据对应投保单位的信息获取对象集合
        /// </summary>
        /// <returns></returns>
        public IList<T> QueryEntityByColum<T>(string tableName, string column, string colValue)
        {
            // Returns active rows of tableName where column equals the formatted colValue, mapped
            // to T; column is inserted as given.
            return _DataOperate.QueryEntityList<T>(tableName, string.Format("isactive=1 and {0}={1}", column, FormatFieldContent(colValue)));
        }



        #region 获取表记录数
        /// <summary>
        /// 获取表记录数
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <param name="args">条件</param>
        /// <returns>表记录数</returns>
        public int Get_tab_count(string tabName, string args = "")
        {
            // An empty args means no where clause. int.Parse throws if the scalar is not a plain
            // integer, and a null scalar returns 0.
            string sqlStr = string.Empty;
            object obj = null;
            
                sqlStr = "select count(1) from " + tabName;
                if (args != "")
                    sqlStr = sqlStr + " where " + args;

                obj = _DataOperate.ExecuteScalar(sqlStr);

            if (obj != null)
                return int.Parse(obj.ToString());
            return 0;
        }
        #endregion


        public IList<T> QueryData<T>(string sqlStr)
        {
            // Maps the rows of any caller-supplied query onto T through DataOperate.
            return _DataOperate.QueryData<T>(sqlStr);
        }

        /// <summary>
        /// 执行Sql
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public int ExecuteSql(string sql)
        {
            // Runs one statement and returns whatever DataOperate.ExecuteSql returns.
            return this._DataOperate.ExecuteSql(sql);
        }

        #region 获取异情申报
        /// <summary>
        /// 获取异情申报（按申报月份和证件号码）
        /// </summary>
        /// <returns></returns>
        public IList<WuXXInfoEntity> GetYqsbGroupBySbymAndSbno()
        {
            // One row per active tb_yqsb record joined to an active tb_yqsb_grjbxx row through
            // wuxx_id, returning id, sb_ym and sbno_code. The inner join drops records with no
            // such row and repeats a record once per matching row.
            StringBuilder strSql = new StringBuilder();
            strSql.AppendLine("select ");
            strSql.AppendLine("a.id,a.sb_ym,c.sbno_code ");
            // The ldlp_no subquery follows the same rules as in GetWuXXInfoGroupBySbymAndSbpc, but
            // links detail rows through yqsbfk_id instead of sbpc.
            strSql.AppendLine(",( select TOP 1 t3.ldlp_no from tb_yqsb_dz t2 left join tb_ldlp t3 on t3.id=t2.dz_dj where t2.isactive=1  and t2.sbym=a.sb_ym and t2.yqsbfk_id=a.id  ");
            strSql.AppendLine("and t2.dzxx_type ='009' and t2.dzxx_value is not null and t2.dzxx_value <>'' and t2.dzxx_value ='" + ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType + "' order by id) as  ldlp_no");//YCSBZT
            strSql.AppendLine("from tb_yqsb   a    ");
            strSql.AppendLine("inner join tb_yqsb_grjbxx as c on a.id=c.wuxx_id and c.isactive=1 ");
            strSql.AppendLine("where a.isactive=1");
           
            return _DataOperate.QueryData<WuXXInfoEntity>(strSql.ToString());
        }
        #endregion

        #region 获取复核page数据统计
        /// <summary>
        /// 获取复核page数据统计
        /// </summary>
        /// <returns></returns>
        public IList<WuXXInfoEntity> GetFphtsjGroupBySbym()
        {
            // Lists each distinct sb_ym among active tb_wuxx rows with status 0 or 3; the group by
            // makes each value appear once, and only sb_ym is filled on the returned entities.
            StringBuilder strSql = new StringBuilder();
            strSql.AppendLine("select ");
            strSql.AppendLine("sb_ym   ");
            strSql.AppendLine("from tb_wuxx   ");
            strSql.AppendLine("where isactive=1  and (status in(0,3))");//status 包含退回的，针对申报流程就是一条新的记录
            strSql.AppendLine("group by sb_ym ");
            return _DataOperate.QueryData<WuXXInfoEntity>(strSql.ToString());
        }
        #endregion

        #region 获取申报无Key分页统计
        /// <summary>
        /// 获取申报无Key分页统计
        /// </summary>
        /// <returns></returns>
        public IList<WuXXInfoEntity> GetCommonGroupBySbymAndSbPcWM(string tableName)
        {
            StringBuilder strSql = new StringBuilder();
            // Groups active rows of tableName by sb_ym and sbpc and builds a label: sb_ym alone
            // when sbpc is null or empty, otherwise sb_ym, a hyphen and sbpc. For example sb_ym
            // "A" with sbpc "2" gives "A-2". tableName must have both columns.
            strSql.AppendLine(string.Format(@"SELECT case when ISNULL(sbpc,'')='' then sb_ym else sb_ym+'-'+sbpc END as sb_ym_PC ,sb_ym,sbpc FROM {0} 
            where isactive=1 GROUP BY sb_ym,sbpc",tableName));
            return _DataOperate.QueryData<WuXXInfoEntity>(strSql.ToString());
        }
        #endregion

        #region 获取申报有Key分页统计
        /// <summary>
        /// 获取申报有Key分页统计
        /// </summary>
        /// <returns></returns>
        public IList<WuXXInfoEntity> GetCommonGroupBySbymSC(string tableName)
        {
            StringBuilder strSql = new StringBuilder();
            // Because the where clause requires b.isactive=1, rows without a matching tb_wuxx
            // parent are excluded despite the left join. ratey_count counts the rows in each group
            // whose hd_ratey is not null. Groups also split by the parent's sbzhzt, and results
            // are sorted by sb_ym descending.
            strSql.AppendLine(string.Format(@"SELECT case when ISNULL(sbpc,'')='' then a.sb_ym else a.sb_ym+'-'+sbpc END as sb_ym_PC ,a.sb_ym,sbpc,b.sbzhzt, SUM(case WHEN  hd_ratey IS NULL then 0 else 1 END) as ratey_count FROM {0} as a
            left join tb_wuxx as b on a.wuxx_id=b.id where a.isactive=1 and b.isactive=1
            GROUP BY a.sb_ym,sbpc,b.sbzhzt ORDER BY a.sb_ym desc
            ", tableName));
            return _DataOperate.QueryData<WuXXInfoEntity>(strSql.ToString());
        }
        #endregion

        /// <summary>
        /// 查询分页
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="condition">查询条件</param>
        /// <param name="groupby">分组</param>
        /// <param name="pageSize">每页行数</param>
        /// <param name="currentIndex">页码</param>
        /// <param name="recordOut">总计行数</param>
        /// <param name="orderby">排序</param>
        /// <returns></returns>
        public IList<T> GetDataOnCondition<T>(string tableName, string condition, string groupby, int pageSize, int currentIndex, out int recordOut, string[] orderby)
        {
            // The helper takes orderby before pageSize and currentIndex, unlike this method's
            // parameter order; recordOut receives the helper's total count.
            return _DataOperate.QueryAndPagingGroupBy<T>(tableName, condition, groupby, orderby, pageSize, currentIndex, out recordOut);
        }

        /// <summary>
        /// 获取异情申报原因
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetYqyyDic()
        {
            Dictionary<string, string> _Dic = new Dictionary<string, string>();
            string strSql = @"select DropDown_Value,DropDown_ShowText from BELMETRA_SysDB..tb_drop_down where  DropDown_Flag='IntegrationPlatform_YQSBFK' and IsActive=1";
            // Loads dropdown entries for the YQSBFK flag from tb_drop_down in another database;
            // Add throws if a DropDown_Value repeats.
            DataSet dst = _DataOperate.Query(strSql);
            if (dst != null && dst.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow item in dst.Tables[0].Rows)
                {
                    _Dic.Add(item["DropDown_Value"].ToString(), item["DropDown_ShowText"].ToString());
                }
            }
            return _Dic;
        }

        /// <summary>
        /// 获取人社行政
        /// </summary>
        /// <returns></returns>
        public void GetRdxxValue(string colName,ref string colValue)
        {
            //如果二级审核通过有网络建码类型就显示网络建码类型
            string sqlStr = "select  top 1  a.id,c.ywlx_type from tb_wuxx as a inner join tb_dz_jg_r as c on a.sbzhzt=c.sbzhzt and c.isactive=1 where a.isactive=1  and a.sbzhzt>0  order by a.id desc";

            // The query returns the highest-id active tb_wuxx row with sbzhzt>0 that has an active
            // tb_dz_jg_r row for the same sbzhzt. Its only columns are id and ywlx_type, so
            // colName has to be one of those.
            DataSet dst = null;
            try
            {

                dst = this._DataOperate.Query(sqlStr);
                if (dst != null && dst.Tables.Count > 0 && dst.Tables[0].Rows.Count > 0)
                {
                    // colValue is overwritten only when a row exists and has the column; otherwise
                    // the caller's value is left unchanged, so callers can pass in a default.
                    if (dst.Tables[0].Columns.Contains(colName))
                    {
                        colValue = dst.Tables[0].Rows[0][colName].ToString();
                    }
                }
            }
            finally
            {
                // Disposes the DataSet even when Query or the read throws.
                if (dst != null)
                    dst.Dispose();
            }
        }


        /// <summary>
        /// where in 的方式分组查询
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="colum"></param>
        /// <param name="list"></param>
        /// <param name="groupby"></param>
        /// <returns></returns>
        public DataTable QueryWhereInGroupBy(string tableName, string colum, List<string> list, string groupby)
        {
            //where in 数量大于1000 条件拼接会报错
            string strSql = string.Empty;

            // Each value is formatted, wrapped in single quotes and followed by a comma, then the
            // trailing comma is trimmed. Values a and b give colum in('a','b').
            list.ForEach(c => strSql += "'" + FormatFieldContent(c) + "',");
            // tableName, colum and groupby are inserted as given; only the list values pass
            // through FormatFieldContent.
            strSql = "select * from " + tableName + " where " + colum + " in(" + strSql.TrimEnd(',') + ") and isactive=1 group by " + groupby;

            return _DataOperate.Query(strSql).Tables[0];
        }

        /// <summary>
        /// 查询待录信息4288类型
        /// </summary>
        /// <returns></returns>
        public IList<WuXXInfoEntity> GetFktxjsGroupBySbym(string tableName)
        {
            StringBuilder strSql = new StringBuilder();
            // Same statement as GetCommonGroupBySbymSC, so both methods return identical rows for
            // the same tableName.
            strSql.AppendLine(string.Format(@"SELECT case when ISNULL(sbpc,'')='' then a.sb_ym else a.sb_ym+'-'+sbpc END as sb_ym_PC ,a.sb_ym,sbpc,b.sbzhzt, SUM(case WHEN  hd_ratey IS NULL then 0 else 1 END) as ratey_count FROM {0} as a
            left join tb_wuxx as b on a.wuxx_id=b.id where a.isactive=1 and b.isactive=1
            GROUP BY a.sb_ym,sbpc,b.sbzhzt ORDER BY a.sb_ym desc
            ", tableName));
            return _DataOperate.QueryData<WuXXInfoEntity>(strSql.ToString());
        }

        /// <summary>
        /// 信息页面查询
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="table"></param>
        /// <param name="where"></param>
        /// <param name="cols"></param>
        /// <returns></returns>
        public IList<T> GetTableInfoOnLdlpNo<T>(string table, string where, string cols = "*")
        {
            // The table name is prefixed with tb_, so callers pass the name without that prefix.
            // The where argument is the ldlp_no value, matched exactly, and cols is inserted as
            // given.
            return _DataOperate.QueryData<T>(string.Format(@"select {0} from tb_{1} where isactive=1 and ldlp_no='{2}'", cols, table, FormatFieldContent(where)));
        }

        /// <summary>
        ///根据申报月份和批次查询退回单条查询参加退休数量
        /// </summary>
        /// <param name="sbympc"></param>
        /// <param name="ldlp_no"></param>
        /// <returns></returns>
        public IList<T> GetTableInfoTssb<T>(string sbympc, string ldlp_no)
        {
            // ROW_NUMBER over id descending combined with rownum in(1) returns at most one row:
            // the highest-id active tb_bspl row for that sbympcx.
            string sqlStr = @"select * from (select rownum = ROW_NUMBER() OVER (ORDER BY id desc),* from BELMETRA_ReportDB..tb_bspl where isactive=1  and sbympcx='{0}') as T where rownum in(1)";
            return _DataOperate.QueryData<T>(string.Format(sqlStr, FormatFieldContent(sbympc), FormatFieldContent(ldlp_no)));
        }

        /// <summary>
        ///根据申报月份和批次查询退回单条查询参加退休数量
        /// </summary>
        /// <param name="sbympc"></param>
        /// <param name="ldlp_no"></param>
        /// <returns></returns>
        public IList<T> GetTableInfoTsjh<T>(string sbympc, string ldlp_no)
        {
            // Matches rows whose sb_ym and sb_pc, joined by a hyphen, equal sbympc (sb_ym "A" and
            // sb_pc "2" match "A-2") and whose bgd_no equals the ldlp_no argument. Only the
            // highest-id active match is returned.
            string sqlStr = @"select * from 
                            (select rownum = ROW_NUMBER() OVER (ORDER BY id desc),* from BELMETRA_ReportDB..tb_bsjh where sb_ym+'-'+sb_pc='{0}' and bgd_no='{1}' and isactive=1) as T where rownum in(1)";
            return _DataOperate.QueryData<T>(string.Format(sqlStr, FormatFieldContent(sbympc), FormatFieldContent(ldlp_no)));
        }

        /// <summary>
        /// 查询人员的待上数量
        /// </summary>
        /// <returns></returns>
        public bool IsShFlag(string flag, string sbym, string sbpc)
        {
            string sqlStr = string.Empty;
            

            switch (flag)
            {
                case "1":
                    // Flag "1" yields 1 when any active tb_wuxx_dz row has ldlp_no equal to the
                    // current CurrentSBVersionType, and 0 otherwise.
                    sqlStr = "select case when count(*)=0 then 0 else 1 end as is_irp_dz from tb_wuxx_dz as a where a.isactive=1 and a.ldlp_no='" + ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType + "'";//YCSBZT
                    
                    break;
                case "2":
                    // Flag "2" selects the constant 1, so that flag always makes the method return
                    // true.
                    sqlStr = @"select 1 as count";
                    break;
            }
            DataSet dst = this._DataOperate.QueryData(string.Format(sqlStr, sbym, sbpc));
            try
            {
                if (dst != null && dst.Tables.Count > 0)
                {
                    foreach (DataRow item in dst.Tables[0].Rows)
                    {
                        // Returns on the first row whose first column converts to a positive
                        // number; the finally block still disposes the DataSet on that early
                        // return.
                        if (CommonFunctions.ToInt(item[0].ToString()) > 0)
                            return true;
                    }
                }
            }
            finally
            {
                if (dst != null)
                    dst.Dispose();
            }
            return false;
        }

        /// <summary>
        ///透析导入查询待办
        /// </summary>
        /// <returns></returns>
        public IList<T> GetTableInfoDbts<T>(string sbympc, string ldlp_no)
        {
            // Same newest-row pattern as GetTableInfoTsjh, applied to tb_bsds.
            string sqlStr = @"select * from 
                            (select rownum = ROW_NUMBER() OVER (ORDER BY id desc),* from BELMETRA_ReportDB..tb_bsds where sb_ym+'-'+sb_pc='{0}' and bgd_no='{1}' and isactive=1) as T where rownum in(1)";

            return _DataOperate.QueryData<T>(string.Format(sqlStr, FormatFieldContent(sbympc), FormatFieldContent(ldlp_no)));
        }

        /// <summary>
        /// 根据表名查询数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="dicWhereFiledAndValue"></param>
        /// <returns></returns>
        public DataTable SelectFromTableName(string tableName, Dictionary<string, object> dicWhereFiledAndValue = null)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("select * ");
            sbSql.Append(" from ");
            sbSql.Append(tableName);

            if (dicWhereFiledAndValue != null && dicWhereFiledAndValue.Count > 0)
            {
                StringBuilder sbWhere = new StringBuilder();
                foreach (var item in dicWhereFiledAndValue)
                {
                    // The first pair is preceded by where and each later pair by and. {a:1, b:2}
                    // produces select * from T where a=1 and b=2 followed by the isactive
                    // condition, with the values formatted.
                    if (sbWhere.Length > 0)
                        sbWhere.Append(" and ");
                    else
                        sbWhere.Append(" where ");

                    sbWhere.AppendLine(string.Format(" {0}={1}", item.Key, FormatFieldContent(item.Value)));

                }
                sbSql.Append(sbWhere);
            }

            // isactive=1 is always added, joined with and when conditions exist and with where
            // when there are none.
            sbSql.Append(dicWhereFiledAndValue != null && dicWhereFiledAndValue.Count > 0 ? " and isactive=1 " : " where isactive=1 ");

            return _DataOperate.QueryData(sbSql.ToString()).Tables[0];
        }

        /// <summary>
        /// 校验bgd_no是否已存在
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="bgd_no"></param>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public int Chk_bgd_no_rep(string tabName, string bgd_no, string sb_ym)
        {
            // Counts active rows in tabName with this non-empty bgd_no, wxbz=0 and the given
            // sb_ym; a positive result means the bgd_no already exists for that sb_ym.
            StringBuilder sbSql = new StringBuilder();
            //校验人员编号是否在库中存在
            sbSql.Append("select ");
            sbSql.Append("count(1) from");
            sbSql.Append(" ");
            sbSql.Append(tabName);
            sbSql.Append(" where ");
            sbSql.Append(string.Format("bgd_no='{0}' and isactive=1 and bgd_no<>'' and wxbz=0", FormatFieldContent(bgd_no)));
            sbSql.Append(" and ");
            sbSql.Append(string.Format("sb_ym='{0}'", FormatFieldContent(sb_ym)));
            // count(1) always yields one row, so the scalar holds the count, which is converted
            // through ToString and ToInt.
            return ETRIMP_Common.CommonFunctions.ToInt(_DataOperate.ExecuteScalar(sbSql.ToString()).ToString());

        }

        /// <summary>
        /// 获得删除所有相关表数据
        /// </summary>
        /// <param name="isWm">是否需要DK用户加年月和批次维度</param>
        /// <param name="tabName">表名</param>
        /// <param name="sbym">申报月份</param>
        /// <returns></returns>
        public string GetDeleteSql(bool isWm, string tabName, string sbym)
        {
            string sqlStr = string.Empty;
            // With isWm the statement deletes only rows of the given sb_ym. Otherwise it deletes
            // every row of the table, ignoring sbym and isactive. The statement is only returned
            // here, not executed.
            if (isWm)
                sqlStr = string.Format("delete from {0} where sb_ym='{1}'", tabName, FormatFieldContent(sbym));
            else
                sqlStr = string.Format("delete from {0} ", tabName, sbym);
            return sqlStr;
        }

        /// <summary>
        /// 转成指定类型的列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param>
        /// <returns></returns>
        public IList<T> DataTableToList<T>(DataTable dt)
        {

            // Pass-through to DataOperate's row-to-entity mapping.
            return _DataOperate.DataTableToList<T>(dt);
        }

        /// <summary>
        /// 更新4205或者4401
        /// </summary>
        /// <param name="value"></param>
        /// <param name="new_hl"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public int Set_bicode_new_hl(string value, string new_hl, string name)
        {
            string sqlStr = string.Empty;
            string[] sqlList = new string[7];
            sqlList[0] = "update tb_hlgx set bicode_new='";
            sqlList[1] = FormatFieldContent(new_hl);
            sqlList[2] = "' where ";
            sqlList[3] = name;
            sqlList[4] = "='";
            sqlList[5] = FormatFieldContent(value);
            sqlList[6] = "'";
            // The seven pieces join into update tb_hlgx set bicode_new='<new_hl>' where
            // <name>='<value>'. name is a raw column name, so every tb_hlgx row with that value is
            // updated, whatever its isactive.
            sqlStr = string.Concat(sqlList);
            return this._DataOperate.UserDefinedExecute(sqlStr);
        }

        /// <summary>
        /// 签报上报处理签报我的申报查询签报详情
        /// </summary>
        /// <param name="bgd_no"></param>
        /// <param name="isDeclare"></param>
        /// <returns></returns>
        public DataSet Sel_ds_shhx_data_bgd(string bgd_no, bool isDeclare)
        {
            string fromTable = string.Empty;
            string unionTable = string.Empty;

            // isDeclare pairs tb_wuxx with tb_xxcx; otherwise tb_hlgx is paired with tb_xxcx_hlgx.
            if (isDeclare)//表示我的上报带出相关信息
            {
                fromTable = "tb_wuxx";
                unionTable = "tb_xxcx";
            }
            else
            {
                fromTable = "tb_hlgx";
                unionTable = "tb_xxcx_hlgx";
            }
            StringBuilder sbSql = new StringBuilder("select ");
            sbSql.Append("id,sb_ym,bgd_no,dzxx_no,shyjjg from");
            sbSql.Append(" ");
            sbSql.Append(fromTable);
            sbSql.Append(" where ");
            sbSql.Append(string.Format("bgd_no='{0}'", FormatFieldContent(bgd_no)));
            // Both halves return id, sb_ym, bgd_no, dzxx_no and shyjjg for the bgd_no with no
            // isactive filter; UNION removes rows that are identical across the two tables.
            sbSql.Append(" union ");
            sbSql.Append("select ");
            sbSql.Append("id,sb_ym,bgd_no,dzxx_no,shyjjg from");
            sbSql.Append(" ");
            sbSql.Append(unionTable);
            sbSql.Append(" where ");
            sbSql.Append(string.Format("bgd_no='{0}'", FormatFieldContent(bgd_no)));
            return _DataOperate.QueryData(sbSql.ToString());
        }

        /// <summary>
        /// 审核信息采集
        /// 签报上报处理签报我的申报查询签报详情
        /// </summary>
        /// <param name="bgd_no"></param>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public DataSet Sel_ds_shhx_dataSC(string bgd_no, string sb_ym= "")
        {
            // Starts from active tb_xxcx rows (b) and left joins their active tb_xxcx_hlgx rows
            // (a) and active tb_xz_bz entries. Because the where clause tests a.sb_ym, rows of b
            // without a matching a are dropped. Results are ordered by a.id, highest first.
            StringBuilder sbSql = new StringBuilder("select ");
            sbSql.Append("a.shyjjg,xz.xz_bz,a.dzxx_no,a.bgd_no");
            sbSql.Append(" ");
            // back_reason takes the highest-id tb_qsbyczt row whose source id equals b.id, or a.id
            // when b.id is 0. That source id is sourcetableid, or sourcetableid_plus when
            // sourcetableid is 0.
            sbSql.Append(",(select top 1 back_reason from BELMETRA_ReportDB..tb_qsbyczt where ");
            sbSql.Append("case when b.id=0 then a.id else b.id end=");
            sbSql.Append("(case when sourcetableid=0 then sourcetableid_plus else sourcetableid end ) ");
            sbSql.Append("order by id desc) as back_reason ");
            sbSql.Append(",b.id as wuxx_id, b.xxcx_type,a.sb_ym,a.sb_pc,a.id from tb_xxcx as b with(nolock) left join tb_xxcx_hlgx as a with(nolock) on a.isactive=1  and b.id=a.wuxx_id left join tb_xz_bz as xz on a.id=xz.hl_id and xz.isactive=1");
            sbSql.Append(" where ");
            sbSql.Append(string.Format("bgd_no='{0}'", FormatFieldContent(bgd_no)));
            sbSql.Append(" and ");
            sbSql.Append("b.isactive=1");
            sbSql.Append(" and ");
            sbSql.Append(string.Format("a.sb_ym='{0}'", FormatFieldContent(sb_ym)));
            sbSql.Append(" order by a.id desc");
            return _DataOperate.QueryData(sbSql.ToString());
        }

        /// <summary>
        /// 判断单位编号是否在签报上报中存在，返回存在的数量
        /// </summary>
        /// <param name="bgd_no"></param>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public int Chk_bgd_no_in_qqsq(string bgd_no, string sb_ym)

        {
            // Counts active tb_wuxx rows with wxbz=0 for this bgd_no and sb_ym; the conversion is
            // the same as in Chk_bgd_no_rep.
            StringBuilder sbSql = new StringBuilder();

            sbSql.Append("select ");
            sbSql.Append("count(1) from");
            sbSql.Append(" ");
            sbSql.Append("tb_wuxx as wuxx");
            sbSql.Append(" where ");
            sbSql.Append(string.Format("bgd_no='{0}'", FormatFieldContent(bgd_no)));
            sbSql.Append(" and ");
            sbSql.Append(string.Format("sb_ym='{0}'", FormatFieldContent(sb_ym)));
            sbSql.Append(" and ");
            sbSql.Append("isactive=1  and wxbz=0");
            return ETRIMP_Common.CommonFunctions.ToInt(_DataOperate.ExecuteScalar(sbSql.ToString()).ToString());
        }


        /// <summary>
        /// 根据控制类型查询控制条件
        /// </summary>
        /// <param name="kzlx"></param>
        /// <returns></returns>
        public void Getsys_kz(string kzlx, ref string flag, ref string st_date, ref string end_date)
        {
            // The default condition selects active tb_backsys_kz rows of the given kzlx; the two
            // cases below replace it entirely.
            string sqlStr = "isactive=1 and kzlx='" + FormatFieldContent(kzlx) + "' ";
            // Either FQTSSXZS or FQTSSXMS fetches both kinds together. AND binds tighter than OR,
            // so the text reads (active and first kind) or (active and second kind). The trailing
            // order by kzlx then flag descending decides which row comes first and is read.
            if (kzlx == CommonEnum.KzlxType.FQTSSXZS.ToString() || kzlx == CommonEnum.KzlxType.FQTSSXMS.ToString())
            {
                string[] kzlxList = new string[5];
                kzlxList[0] = "isactive=1 and kzlx='";
                kzlxList[1] = CommonEnum.KzlxType.FQTSSXZS.ToString();
                kzlxList[2] = "' or isactive=1 and kzlx='";
                kzlxList[3] = CommonEnum.KzlxType.FQTSSXMS.ToString();
                kzlxList[4] = "' order by  kzlx,flag desc";
                sqlStr = string.Concat(kzlxList);
            }
            // For TGSHZL only rows whose st_date to end_date window contains today's local date
            // are used. Today is cast from yyyy-MM-dd, that is midnight, so an end_date on today
            // with a later time still qualifies.
            if (kzlx == CommonEnum.KzlxType.TGSHZL.ToString())
            {
                DateTime dateTime = DateTime.Now;
                string today = dateTime.ToString("yyyy-MM-dd");
                string[] sqlList = new string[7];
                sqlList[0] = "isactive=1 and kzlx='";
                sqlList[1] = CommonEnum.KzlxType.TGSHZL.ToString();
                sqlList[2] = "' and cast(st_date as datetime)<=cast('";
                sqlList[3] = today;
                sqlList[4] = "' as datetime) and cast(end_date as datetime)>=cast('";
                sqlList[5] = today;
                sqlList[6] = "' as datetime)";
                sqlStr = string.Concat(sqlList);
            }

            // Sel_DataSet runs select *, so the matched row must supply flag, st_date1 and
            // end_date1 columns; only the first row is read.
            DataSet dst = Sel_DataSet("tb_backsys_kz", sqlStr);
            try
            {
                if (dst != null && dst.Tables.Count > 0 && dst.Tables[0].Rows.Count > 0)
                {
                    flag = dst.Tables[0].Rows[0]["flag"].ToString();
                    st_date = dst.Tables[0].Rows[0]["st_date1"].ToString();
                    end_date = dst.Tables[0].Rows[0]["end_date1"].ToString();
                }
                else
                {
                    //没满足条件
                    flag = "0";
                    // With no matching row, flag becomes "0" and both dates become empty strings,
                    // overwriting whatever the caller passed in.
                    st_date = "";
                    end_date = "";
                }
            }
            finally
            {
                if (dst != null)
                    dst.Dispose();
            }
        }
        #region 查询表数据
        /// <summary>
        /// 根据条件查询表数据
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <param name="args">条件</param>
        /// <returns>数据集</returns>
        public DataSet Sel_DataSet(string tabName, string args = "")
        {
            string sqlStr = "select * from " + tabName;
            // Null or empty args gives an unfiltered select; otherwise args is appended after
            // where verbatim, so it may also carry an order by, as Getsys_kz relies on.
            if (args != null && args.Length > 0)
                sqlStr = sqlStr + " where " + args;

            return _DataOperate.Query(sqlStr);
        }
        #endregion

        /// <summary>
        /// 根据表名连接查询分组(list 超过1000不走)
        /// </summary>
        public DataTable SelectGroupTableByNoList(string tableName, List<string> noList, string whereColumn, string[] groupColumns)
        {
            // Builds SELECT COUNT(1) as CountCnt,c1,c2 FROM T WHERE col in('x','y') GROUP BY
            // c1,c2. The result holds one count per combination of group columns among rows whose
            // whereColumn value is in noList, with no isactive filter.
            StringBuilder sbSql = new StringBuilder("SELECT COUNT(1) as CountCnt,");
            foreach (string col in groupColumns)
            {
                sbSql.Append($"{col},");
            }
            if (groupColumns.Length > 0)
                sbSql.Remove(sbSql.Length - 1, 1);

            sbSql.AppendLine($" FROM {tableName} ");
            sbSql.AppendFormat("  WHERE  {0} in(", whereColumn);
            foreach (var item in noList)
            {
                sbSql.AppendFormat("'{0}',", FormatFieldContent(item));
            }
            // Drops the comma after the last value, so noList must hold at least one value for the
            // in list to be well formed.
            sbSql.Remove(sbSql.Length - 1, 1);
            sbSql.AppendLine(")");
            sbSql.AppendLine(" GROUP BY ");

            foreach (string col in groupColumns)
            {
                sbSql.Append($"{col},");
            }
            if (groupColumns.Length > 0)
                sbSql.Remove(sbSql.Length - 1, 1);

            // Tables[0] is returned as is.
            DataTable dt = this._DataOperate.QueryData(sbSql.ToString()).Tables[0];
            return dt;
        }

        /// <summary>
        /// 获取报损获
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetBnshDic()
        {
            Dictionary<string, string> _Dic = new Dictionary<string, string>();
            string strSql = "select DropDown_Value,DropDown_ShowText from BELMETRA_SysDB..tb_drop_down where  DropDown_Flag='IntegrationPlatform_BSGSBNGS' and IsActive=1";
            // Same dropdown loading as GetYqyyDic, for the BSGSBNGS flag; repeated DropDown_Value
            // entries make Add throw.
            DataSet dst = _DataOperate.Query(strSql);
            if (dst != null && dst.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow item in dst.Tables[0].Rows)
                {
                    _Dic.Add(item["DropDown_Value"].ToString(), item["DropDown_ShowText"].ToString());
                }
            }
            return _Dic;
        }
    }
}
