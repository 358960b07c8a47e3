/*
 * Imports customer records ("ybnsr") from the first sheet of an uploaded spreadsheet, validates
 * them, and writes them as new or updated records through PlatformDataLogic. bgMeet_DoWork starts
 * a background load of the enterprise's users and existing customers, then reads the file while
 * that load runs. CheckTableField and ExTemplateField normalise each row into a dictionary and
 * collect every problem in _tempErroText; nothing is written unless that text stays empty. Rows
 * are then matched to existing customers: unmatched rows are inserted and get per-record setup,
 * matched rows are updated or skipped depending on IsConver.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Threading;
using ElraDor.WPFWindow;
using DradaZo;
using Entities;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;

namespace GardeDex.ViewModel
{
    public class DataImportViewModel : DataImportBaseVM
    {
        #region 全局变量
        /// <summary>
        /// Single data-access instance shared by the background load and the import path.
        /// </summary>
        readonly PlatformDataLogic platformDataLogic;
        PlatformProcessing _platformProcessing;
        /// <summary>
        /// Filled by the background task and null until then; ExTemplateField waits on it.
        /// </summary>
        List<user_info> _users;
        /// <summary>
        /// Existing customers used to decide insert versus update; null until the background task
        /// assigns it.
        /// </summary>
        List<khda_info> _khdas;
        SDQueryRequestEntity enterpriseSD; //企业的税号
        Task _loadTask;
        /// <summary>
        /// Enumeration codes whose columns are dropped from the sheet before validation; the
        /// constructor leaves it empty.
        /// </summary>
        List<string> NoUpdateFields;
        /// <summary>
        /// Row number used in ExTemplateField messages: set to 2 in the constructor and increased
        /// once per record checked.
        /// </summary>
        int code = 0;//检查错误的记录行
        #endregion
        public DataImportViewModel()
        {
            platformDataLogic = new PlatformDataLogic();
            NoUpdateFields = new List<string>();
            enterpriseSD = new SDQueryRequestEntity();
            // Every query for users and customers is scoped to the current enterprise's tax
            // number.
            enterpriseSD.XTTS_SD_ID = GlobalSystemParam.NsrdjNo;
            code = 2;
            _platformProcessing = new PlatformProcessing();
        }
        #region 私有方法
        /// <summary>
        /// 初始化数据方法
        /// </summary>
        private void InitData()
        {
            // Runs on the thread pool, so _users and _khdas stay null until the task assigns them,
            // which is what the wait loops test.
            _loadTask = Task.Factory.StartNew(LoadUserAndKhdaInfo);
        }
        /// <summary>
        /// 加载企业的客户信息
        /// </summary>
        private void LoadUserAndKhdaInfo()
        {
            _users = QueryUserInfoUrl(enterpriseSD);
            Dictionary<string, object> result = platformDataLogic.SDQueryKhdaInfo(enterpriseSD);
            // A missing "data" key is treated as no existing customers, so every row becomes an
            // insert; the list is never left null on this path.
            if (!result.ContainsKey("data"))
            {
                _khdas = new List<khda_info>();
            }
            else
            {
                _khdas = (List<khda_info>)result["data"];
            }
        }

        /// <summary>
        /// 根据导入的实体设置表名、主键及字段规则
        /// </summary>
        /// <param name="entityName"></param>
        private void InitEntitySetting(string entityName)
        {
            // Only "ybnsr" is configured; for any other name TableName, _keyFiled and the field
            // lists are left unchanged.
            switch (entityName)
            {
                case "ybnsr":
                    TableName = "khda_info";
                    _keyFiled = "khda_id";
                    // Values in these columns may hold only letters and digits; ExTemplateField
                    // enforces this.
                    NumerAndLetterFields = new string[] { "nsrdj_no", "cpcode" };
                    // Values in these columns are upper-cased when a row is copied into its
                    // dictionary.
                    _toUperFields = new string[] { "nsrdj_no", "cpcode", "ssjyfw" };
                    break;
            }
        }

        /// <summary>
        /// Runs on the background worker; failures surface as text in _tempErroText, and any
        /// exception is caught, logged and reported as a general import error.
        /// </summary>
        protected override void bgMeet_DoWork(object sender, DoWorkEventArgs e)
        {
            // The load is started before ReadFile so the remote queries overlap with reading the
            // file.
            InitData();
            DataSet dataSet = base.ReadFile();
            try
            {
                // Only the first table (the first sheet) is imported.
                DataTable dt = dataSet.Tables[0];
                CommonFunctions.RemoveEmpty(dt);
                Dictionary<string, Dictionary<string, object>> dictDataSource = new Dictionary<string, Dictionary<string, object>>();
                // EntityAttribute must be loaded before CheckTableField, which reads datatype,
                // enume and name rules from it.
                EntityAttribute = platformDataLogic.LoadEntitiesDictionary(EntityName, "name");
                InitEntitySetting(EntityName);
                List<Dictionary<string, object>> insertRecords = new List<Dictionary<string, object>>();
                List<Dictionary<string, object>> updateRecords = new List<Dictionary<string, object>>();
                // If validation fails, no insert or update is attempted and the error text stays
                // in _tempErroText.
                if (CheckTableField(dt, dictDataSource))
                {
                    _dataCount = dictDataSource.Count;
                    if (EntityName.Equals("ybnsr"))
                    {
                        // LoadUserAndKhdaInfo runs on a background task started by InitData; this
                        // polls every 500 ms until _khdas is set. If that task faults before
                        // assigning, its exception is rethrown here.
                        while (_khdas == null)
                        {
                            if (_loadTask != null && _loadTask.IsFaulted)
                                throw _loadTask.Exception;
                            Thread.Sleep(500);
                        }
                    }
                    // Left outer join on (cpcode, nsrdj_no): a row whose pair matches an existing
                    // customer gets that customer as baseData, otherwise null. Because
                    // ExTemplateField already set every row's nsrdj_no to the enterprise's number,
                    // the match in effect turns on cpcode, e.g. cpcode "0007" matches only an
                    // existing "0007".
                    var datas = (from dataRow in dictDataSource.Values
                                 join khda in _khdas
                                 on new { cpid = dataRow["cpcode"].ToString(), nid = dataRow["nsrdj_no"].ToString() } equals new { cpid = khda.cpcode, nid = khda.nsrdj_no } into temp
                                 from guid in temp.DefaultIfEmpty()
                                 select new { impData = dataRow, baseData = guid });
                    foreach (var item in datas)
                    {
                        item.impData["nsrdj_no"] = GlobalSystemParam.NsrdjNo;
                        item.impData["modifiedby"] = GlobalSystemParam.LoginUser.User_ID;
                        // No existing customer: the row becomes an insert and also records its
                        // creator.
                        if (item.baseData == null)
                        {
                            item.impData["createdby"] = GlobalSystemParam.LoginUser.User_ID;
                            insertRecords.Add(item.impData);
                            continue;
                        }
                        // With IsConver off, existing customers are left alone and only counted as
                        // skipped.
                        if (!IsConver)
                        {
                            _skipCount++;
                            continue;
                        }
                        // An update reuses the stored customer's id in place of the generated GUID
                        // and keeps its stored qylx, so the imported type does not overwrite it.
                        item.impData[_keyFiled] = item.baseData.khda_ID;
                        item.impData["qylx"] = item.baseData.qylx;
                        updateRecords.Add(item.impData);
                    }
                    if (insertRecords.Count > 0)
                    {
                        Dictionary<string, object> messageInsert = platformDataLogic.SDAddKhdaInfo(insertRecords);
                        // An "ERR" key in the reply means the batch insert failed; no file copy or
                        // setup runs.
                        if (messageInsert.ContainsKey("ERR"))
                        {
                            _tempErroText.AppendLine("新增错误:" + messageInsert["ERR"]);
                        }
                        else
                        {
                            bool useCpid = true;
                            // The copy call sits on the left of &&, so it still runs for every
                            // record after an earlier one has failed.
                            foreach (Dictionary<string, object> ee in insertRecords)
                            {
                                // useCpid stays true only if every record's copy succeeds; any
                                // failure rolls back the whole insert batch below.
                                useCpid = platformDataLogic.CopyDLDBFile(CommonFunctions.ToInt(ee["qylx"].ToString()), ee["cpcode"].ToString(), ee["nsrdj_no"].ToString()) && useCpid;
                            }
                            // On any copy failure all records of this batch are deleted again, not
                            // only the failing ones.
                            if (!useCpid)
                            {
                                platformDataLogic.SDDeleteKhdaInfo(insertRecords);
                                _tempErroText.AppendLine("该纳税人识别号不存在于系统数据字典中！");
                            }
                            else
                            {
                                foreach (Dictionary<string, object> tt in insertRecords)
                                {
                                    // The seven parts are joined with no separator into
                                    // GlobalSystemParam.LocalBaseName, which stays set only while
                                    // this record's sysinfo update and script run.
                                    string[] datavalue = new string[7];
                                    datavalue[0] = "客户档案";
                                    datavalue[1] = tt["cpcode"].ToString();
                                    datavalue[2] = tt["nsrdj_no"].ToString();
                                    datavalue[3] = "新增";
                                    datavalue[4] = tt["cpcode"].ToString();
                                    datavalue[5] = tt["nsrdj_no"].ToString();
                                    datavalue[6] = "后台数据导入";
                                    ETRIMP_Common.GlobalSystemParam.LocalBaseName = string.Concat(datavalue);
                                    platformDataLogic.FirstUpdateIntegrationSysinfo(tt["cpcode"].ToString(), tt["lxr"].ToString(), tt["nsrdj_no"].ToString(), tt["ssjyfw"].ToString());
                                    // Records whose qylx code is 2 run the script with true, all
                                    // others with false; qylx holds the enum number set in
                                    // ExTemplateField.
                                    _platformProcessing.ExecuteScript(CommonFunctions.ToInt(tt["qylx"].ToString()) == 2 ? true : false);
                                    // Restored to "F_" after each record, so the next record
                                    // starts from the same value.
                                    ETRIMP_Common.GlobalSystemParam.LocalBaseName = "F_";
                                }
                            }
                        }
                    }

                    // Updates are sent as one batch; an "ERR" reply is reported but does not undo
                    // the inserts above.
                    if (updateRecords.Count > 0)
                    {
                        Dictionary<string, object> messageUpdate = platformDataLogic.SDEditKhdaInfo(updateRecords);
                        if (messageUpdate.ContainsKey("ERR"))
                        {
                            _tempErroText.AppendLine(string.Format("更新错误:{0}", messageUpdate["ERR"]));
                        }
                    }
                    backGroundWorker.Dispose();
                }
            }
            catch (Exception ee)
            {
                // Any exception, including faults rethrown from the background load or a missing
                // column key, ends the import here.
                CommonFunctions.WriteExceptionLog(ee, "系统导入出错！");
                _tempErroText.Append("系统导入出错！");
            }
        }

        /// <summary>
        /// 检查导入的数据是否合法
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="dictDataSource"></param>
        /// <returns></returns>
        private bool CheckTableField(DataTable dt, Dictionary<string, Dictionary<string, object>> dictDataSource)
        {
            // An empty first sheet is reported and stops validation.
            if (dt.Rows.Count == 0)
            {
                _tempErroText.AppendLine("上传的excel中第一个sheet表为空，请检查上传文件！");
                return false;
            }
            /*默认会将数据库中是枚举的英文转换中文做匹配*/
            foreach (var dic in EntityAttribute.Values)
            {
                // Only enumeration attributes that have an enume code are handled; their column,
                // found by its header, is renamed to the enume code or dropped if that code is in
                // NoUpdateFields.
                if (dic["datatype"].ToLower().Equals("enumeration") && !dic["enume"].Equals(""))
                {
                    if (NoUpdateFields.Contains(dic["enume"]))
                    {
                        if (dt.Columns.Contains(dic["name"]))
                        {
                            dt.Columns.Remove(dic["name"]);
                        }
                    }
                    else
                    {
                        if (!dt.Columns.Contains(dic["name"]))
                        {
                            // The heading is written once, and only if no error text exists yet;
                            // each missing column name follows it.
                            if(_tempErroText.Length==0)
                                _tempErroText.AppendLine("枚举字段上传错误！");
                            _tempErroText.AppendLine(dic["name"]);
                        }
                        else
                        {
                            dt.Columns[dic["name"]].ColumnName = dic["enume"];
                        }
                    }
                }
            }
            // Missing enumeration columns stop validation before any row is read.
            if (_tempErroText.Length > 0)
            {
                return false;
            }
            string tempStr = null;
            // Incremented before each row, so the first data row is reported as row 2.
            int i = 1;
            foreach (DataRow dr in dt.Rows)
            {
                i++;
                Dictionary<string, object> dicHav = new Dictionary<string, object>();
                foreach (DataColumn c in dt.Columns)
                {
                    // Each cell is trimmed in place; columns absent from EntityAttribute are
                    // trimmed but never copied into the row dictionary.
                    dr[c.ColumnName] = dr[c.ColumnName].ToString().Trim();
                    if (EntityAttribute.ContainsKey(c.ColumnName))
                    {
                        string dataType = EntityAttribute[c.ColumnName]["datatype"];
                        // Non-empty cpcode is left-padded to four digits, e.g. "7" becomes "0007";
                        // tssbbbz is padded to two digits on the next line and to four later in
                        // ExTemplateField.
                        if (!string.IsNullOrEmpty(dr[c.ColumnName].ToString()) && (c.ColumnName == "cpcode")) { dr[c.ColumnName] = dr[c.ColumnName].ToString().PadLeft(4, '0'); }
                        if (!string.IsNullOrEmpty(dr[c.ColumnName].ToString()) && (c.ColumnName == "tssbbbz")) { dr[c.ColumnName] = dr[c.ColumnName].ToString().PadLeft(2, '0'); }
                        if (!dicHav.Keys.Contains(c.ColumnName))
                        {
                            if (_toUperFields.Contains(c.ColumnName))
                            {
                                dicHav.Add(c.ColumnName, dr[c.ColumnName].ToString().ToUpper());
                            }
                            else
                            {
                                dicHav.Add(c.ColumnName, dr[c.ColumnName].ToString());
                            }
                        }
                        // Parsable values in DATE columns are rewritten as yyyy-MM-dd; an
                        // unparsable value is kept as is and then validated.
                        if (EntityAttribute[c.ColumnName]["datatype"].ToUpper().Contains("DATE") && !string.IsNullOrEmpty(dicHav[c.ColumnName].ToString()))
                        {
                            DateTime date;
                            bool isDate = DateTime.TryParse(dicHav[c.ColumnName].ToString(), out date);
                            if (isDate)
                            {
                                dicHav[c.ColumnName] = date.ToString("yyyy-MM-dd");
                            }
                        }
                        // qylx and attributes whose datatype contains a comma are not checked
                        // here; qylx is mapped later in ExTemplateField.
                        if (!c.ColumnName.Equals("qylx") && !dataType.Contains(","))
                        {
                            // Validation is skipped only for a blank value in a column listed in
                            // ListCanEmptyFileds; all other values go through
                            // batch.CheckInputData.
                            if (!ListCanEmptyFileds.Contains(c.ColumnName) || !string.IsNullOrWhiteSpace(dicHav[c.ColumnName].ToString()))
                            {
                                if (!batch.CheckInputData(EntityAttribute, c.ColumnName, dicHav[c.ColumnName].ToString(), out tempStr, true, TableName))
                                {
                                    _tempErroText.AppendLine(string.Format("[第{0}行] {1}:{2}", i, EntityAttribute[c.ColumnName]["name"], tempStr));
                                    // A failed check skips the blank-date default below for that
                                    // column only; the row is still added so later rows are
                                    // checked too.
                                    continue;
                                }
                            }
                        }
                        // A blank DATE value that passed validation defaults to today's date.
                        if (string.IsNullOrEmpty(dicHav[c.ColumnName].ToString()) && EntityAttribute[c.ColumnName]["datatype"].ToUpper().Contains("DATE"))
                        {
                            dicHav[c.ColumnName] = DateTime.Now.ToString("yyyy-MM-dd");
                        }
                    }
                }
                // The new GUID is both the row's key in dictDataSource and its value under
                // _keyFiled; updates later replace the latter with the stored id.
                string guid = Guid.NewGuid().ToString();
                dicHav.Add(_keyFiled, guid);
                //将经营范围与编码对应
                if (dicHav["jyfw"].ToString().Contains(","))
                {
                    // Splitting on "," yields no part equal to ",", so every part is rejoined with
                    // commas.
                    string[] jyfwCode = Regex.Split(dicHav["jyfw"].ToString(), ",");
                    string result = string.Empty;
                    foreach (string t in jyfwCode)
                    {
                        if (t != ",")
                        {
                            if (result.Length > 0)
                            {
                                result += string.Format(",{0}", t);
                            }
                            else
                            {
                                result = t;
                            }
                        }
                    }
                    dicHav["jyfw"] = result;
                }
                dictDataSource.Add(guid, dicHav);
            }

            // Row errors stop here, before duplicate, user and type checks.
            if (_tempErroText.Length > 0)
            {
                return false;
            }
            // ExTemplateField appends to the same StringBuilder, so any earlier text also makes it
            // return false.
            bool bret = ExTemplateField(_tempErroText, dictDataSource);
            if (_tempErroText.Length > 0 || !bret)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the checks that need the whole batch or the loaded users: duplicates, allowed
        /// characters, user ids in jyfw, and qylx mapping. It also sets the values written to the
        /// server.
        /// </summary>
        private bool ExTemplateField(StringBuilder sb, Dictionary<string, Dictionary<string, object>> dictDataSource)
        {
            // Same wait as for _khdas: _users is filled by the background load, and an exception
            // there is rethrown here.
            while (_users == null)
            {
                if (_loadTask != null && _loadTask.IsFaulted)
                    throw _loadTask.Exception;
                Thread.Sleep(500);
            }
            // jyfw entries are checked against users' login names, not their ids.
            List<string> userIds = _users.Select(p => p.User_LogName).ToList();

            if (EntityName.Equals("ybnsr"))
            {
                // Rows sharing the same cpcode and nsrdj_no pair are reported; at this point
                // nsrdj_no still holds the sheet's value.
                var khdaids = dictDataSource.Values.GroupBy(p => new { cpcode = p["cpcode"], nsrdj_no = p["nsrdj_no"] }).Where(p => p.Count() > 1).Select(p => p.Key).ToList();
                if (khdaids != null && khdaids.Count > 0)
                {
                    sb.AppendLine("本次上传中存在相同的客户档案编号，请重新检查后上传数据!");
                    foreach (var item in khdaids)
                    {
                        sb.AppendLine(string.Format("客户档案编号：{0},纳税人识别号：{1}", item.cpcode, item.nsrdj_no));
                    }
                }
                //检查数据是否重复
                var cpcodes = dictDataSource.Values.GroupBy(p => p["tssbbbz"]).Where(p => p.Count() > 1).Select(p => p.Key).ToList();
                if (cpcodes != null && cpcodes.Count > 0)
                {
                    sb.AppendLine("上传表中客户编号重复!");
                    foreach (var item in cpcodes)
                    {
                        sb.AppendLine(string.Format("客户编号：{0}", item));
                    }
                }
            }
            foreach (var fd in dictDataSource.Values)
            {
                if (NumerAndLetterFields != null)
                    foreach (string temp in NumerAndLetterFields)
                    {
                        if (fd.ContainsKey(temp))
                        {
                            // Empty values pass; e.g. "AB12" passes while "AB-12" is reported.
                            if (!string.IsNullOrEmpty(fd[temp].ToString()) && !Regex.IsMatch(fd[temp].ToString(), @"^[0-9a-zA-Z]*$")) //验证是否出现字母和数字之外的值
                            {
                                sb.AppendLine(string.Format("[第{0}行]{1}字段的值,不能强制类型转化赋值!", code, EntityAttribute[temp]["name"]));
                            }
                        }
                    }
                if (EntityName.Equals("ybnsr"))
                {
                    if (fd.ContainsKey("tssbbbz") && !string.IsNullOrEmpty(fd["tssbbbz"].ToString()))
                    {
                        // Pads to four characters, e.g. "12" becomes "0012".
                        fd["tssbbbz"] = fd["tssbbbz"].ToString().PadLeft(4, '0');
                    }
                    if (fd.ContainsKey("jyfw") && !string.IsNullOrEmpty(fd["jyfw"].ToString()))
                    {
                        string uids = fd["jyfw"].ToString();
                        // Each non-empty id must be a known login name; e.g. "a,,b,x" with x
                        // unknown reports x and keeps "a,b".
                        string[] ids = Regex.Split(uids, ",");
                        uids = string.Empty;
                        foreach (string id in ids)
                        {
                            if (!string.IsNullOrEmpty(id))
                            {
                                if (!userIds.Contains(id))
                                {
                                    sb.AppendLine(string.Format("\r\n所属人员的值:({0}),在系统中还未添加，请先在系统中添加该人员信息！", id));
                                    continue;
                                }
                                else
                                {
                                    uids += id + ",";
                                }
                            }
                        }
                        fd["jyfw"] = uids.TrimEnd(new char[] { ',' });
                    }
                    else
                        fd["jyfw"] = string.Empty;
                    // Reported only when both ssjyfw and nsrdj_no are blank.
                    if (string.IsNullOrEmpty(fd["ssjyfw"].ToString()) && string.IsNullOrEmpty(fd["nsrdj_no"].ToString()))
                    {
                        sb.AppendLine(string.Format("[第{0}行]数据:纳税人识别号在系统没有维护，请重新检查后上传数据重试!", code));
                    }
                    // Values shorter than 15 are reported; longer values of any length pass this
                    // check.
                    if (!string.IsNullOrEmpty(fd["nsrdj_no"].ToString()) && fd["nsrdj_no"].ToString().Length < 15)
                    {
                        sb.AppendLine(string.Format("[第{0}行]纳税人识别号为15或18位!", code));
                    }
                    // Values up to 10 characters and exactly 18 characters pass; lengths 11 to 17
                    // or over 18 are reported.
                    if (!string.IsNullOrEmpty(fd["cpcode"].ToString()) && fd["cpcode"].ToString().Length > 10 && fd["cpcode"].ToString().Length != 18)
                    {
                        sb.AppendLine(string.Format("[第{0}行]客户档案编号格式为2位+8位日期+2位+6位流水", code));
                    }
                    // The sheet's type label is mapped to the QYLX enum number as a string; any
                    // other label is reported.
                    if (fd["qylx"].Equals("纳税人"))
                    {
                        fd["qylx"] = ((int)QYLX.整户).ToString();
                    }
                    else if (fd["qylx"].Equals("扣缴义务人"))
                    {
                        fd["qylx"] = ((int)QYLX.扣缴).ToString();
                    }
                    else
                    {
                        sb.AppendLine(string.Format("[第{0}行]客户档案类型存在,请检查上传文件!", code));
                    }
                    fd["cjr"] = ETRIMP_Common.GlobalSystemParam.TheAreaCode;
                    // Every record is stored under the logged-in enterprise's tax number, whatever
                    // the sheet contained; the checks above used the sheet's own value.
                    fd["nsrdj_no"] = GlobalSystemParam.NsrdjNo;
                    fd["modifiedby"] = GlobalSystemParam.LoginUser.User_ID;
                }
                // Advances once per record, whether or not errors were found for it.
                code = code + 1;
            }
            if (sb.Length > 0)
            {
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Returns users copied into a new list.
        /// </summary>
        private List<user_info> QueryUserInfoUrl(SDQueryRequestEntity enterpriseSD)
        {
            Dictionary<string, object> resUser = platformDataLogic.SDQueryUserInfo(enterpriseSD);
            List<user_info> list = new List<user_info>();
            if (resUser.ContainsKey("data"))
            {
                List<user_info> result = ((List<user_info>)resUser["data"]);
                result.ForEach(p => list.Add(p));
                // Users are ordered by Role_ID descending; an absent "data" key yields an empty
                // list rather than null, which also ends the wait loop.
                list = list.OrderByDescending(p => p.Role_ID).ToList();
            }
            return list;
        }
        #endregion

    }
}
