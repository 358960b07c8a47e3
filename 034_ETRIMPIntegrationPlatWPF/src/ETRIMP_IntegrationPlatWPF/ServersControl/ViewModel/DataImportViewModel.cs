/*
 * Imports spreadsheet rows as company records and either adds them as new records or updates the
 * matching existing ones. The background work starts a task that loads the user list and the
 * existing company records, then reads the file. It normalises and validates each row into a
 * dictionary keyed by a new GUID, and cross-checks the rows against the loaded lists. Rows with no
 * matching record are added in one batch, followed by a per-row file copy and script run; the
 * whole batch is deleted again if any copy fails. Errors collect in _tempErroText, and any error
 * text ends the import at the next checkpoint.
 */
using StringResources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using DradaZo;
using Entities;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    /// <summary>
    /// 服务器管理(金三)
    /// </summary>
    public partial class DataImportViewModel : DataImportBaseVM
    {
        #region 字段
        /// <summary>
        /// 数据访问层
        /// </summary>
        private readonly PlatformDataLogic _dataLogic;

        /// <summary>
        /// 平台处理层
        /// </summary>
        private PlatformProcessing _platformProcessing;

        /// <summary>
        /// 计算机用户
        /// </summary>
        private List<user_info> _userList;

        /// <summary>
        /// 企业档案信息
        /// </summary>
        private List<khda_info> _khdaList;

        /// <summary>
        /// 获取计算机用户列表请求实体
        /// </summary>
        private SDQueryRequestEntity _queryRequest;

        /// <summary>
        /// 需要特殊处理的字段列表
        /// </summary>
        private List<string> _specialFields;

        /// <summary>
        /// 行号
        /// </summary>
        private int _rowIndex;
        #endregion

        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public DataImportViewModel()
        {
            // Every record query, add, edit, delete and file copy in this class goes through this
            // one instance.
            _dataLogic = new PlatformDataLogic();
            _platformProcessing = new PlatformProcessing();

            _specialFields = new List<string>();
            // Row numbers in the CheckTempData messages start at 2, which matches
            // InitialTempTable, where i starts at 1 and is incremented before each row is used.
            _rowIndex = 2;
            // This request is shared by the user query and the company-record query, so both are
            // scoped to the current GlobalSystemParam.NsrdjNo.
            _queryRequest = new SDQueryRequestEntity();
            _queryRequest.XTTS_SD_ID = GlobalSystemParam.NsrdjNo;
            InitialFirstLoadData();
        }
        #endregion

        /// <summary>
        /// 异步加载数据
        /// </summary>
        private void StartLoadData()
        {
            // LoadData runs on a thread-pool task and this method returns at once; bgMeet_DoWork
            // and CheckTempData poll _khdaList and _userList every 500 ms until they are no longer
            // null.
            Task.Factory.StartNew(new Action(LoadData));
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        private void LoadData()
        {
            // _userList is assigned before _khdaList, so a waiter on the company list also sees
            // the users loaded. Every path leaves both lists non-null, which is what lets the
            // polling loops finish.
            try
            {
                // GetUserList returns an empty list rather than null when the result has no data
                // entry.
                _userList = GetUserList(_queryRequest);
                Dictionary<string, object> khdaResult = _dataLogic.SDQueryKhdaInfo(_queryRequest);
                // When the result dictionary lacks the data entry, an empty list is stored, so
                // every row later counts as new.
                if (khdaResult.ContainsKey(HiddenStrings.Get(19480)))
                    _khdaList = (List<khda_info>)khdaResult[HiddenStrings.Get(19480)];
                else
                    _khdaList = new List<khda_info>();
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported through _tempErroText; bgMeet_DoWork then
                // stops at the check after the join wait.
                CommonFunctions.WriteExceptionLog(ex, HiddenStrings.Get(131006));
                _tempErroText.Append(HiddenStrings.Get(82774));
                // A user list that loaded before the failure is kept; only a missing one is
                // replaced with an empty list.
                if (_userList == null)
                    _userList = new List<user_info>();
                _khdaList = new List<khda_info>();
            }
        }

        #region 重载方法

        /// <summary>
        /// 读取文件数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void bgMeet_DoWork(object sender, DoWorkEventArgs e)
        {
            // The record load starts before the file is read, so the two queries run while the
            // sheet is being parsed.
            StartLoadData();
            DataSet dataSet = (DataSet)ReadFile();
            try
            {
                //清空空行
                DataTable sourceTable = dataSet.Tables[0];
                CommonFunctions.RemoveEmpty(sourceTable);

                Dictionary<string, Dictionary<string, object>> tempData = new Dictionary<string, Dictionary<string, object>>();
                // EntityAttribute is keyed by field name, and each value holds attributes such as
                // the display column name and the data type; InitialTempTable and CheckTempData
                // rely on this shape.
                EntityAttribute = _dataLogic.LoadEntitiesDictionary(EntityName, HiddenStrings.Get(36660));
                // This must run before InitialTempTable, because it sets _keyFiled, _toUperFields
                // and NumerAndLetterFields, which row building and validation read.
                InitialImportSetting(EntityName);

                List<Dictionary<string, object>> listAdd = new List<Dictionary<string, object>>();
                List<Dictionary<string, object>> listUpdate = new List<Dictionary<string, object>>();

                // A false result means errors were written to _tempErroText, and then nothing is
                // added or updated.
                if (InitialTempTable(dataSet.Tables[0], tempData))
                {
                    // The count covers every validated row, including rows that are later skipped
                    // as existing.
                    _dataCount = tempData.Count;

                    if (EntityName.Equals(HiddenStrings.Get(98712)))
                    {
                        // This polls every 500 ms until LoadData assigns the company list.
                        // LoadData assigns it on both its success and failure paths.
                        while (_khdaList == null)
                        {
                            Thread.Sleep(500);
                        }
                    }
                    // An error written by LoadData on its task is caught here, so the import stops
                    // before the join and before any write.
                    if (_tempErroText.Length > 0)
                        return;
                    // This is a left outer join on the two key fields compared as strings. Each
                    // sheet row is paired with its matching existing record, or with null when
                    // there is none. For example, a row whose key pair is not yet stored gets a
                    // null khdainfo and goes to listAdd.
                    var joinedData =
                        from c in tempData.Values
                        join d in _khdaList
                        on new { cpcode = c[HiddenStrings.Get(4512)].ToString(), nsrdj_no = c[HiddenStrings.Get(30912)].ToString() } equals new { cpcode = d.cpcode, nsrdj_no = d.nsrdj_no } into matches
                        from x in matches.DefaultIfEmpty()
                        select new { tempValue = c, khdainfo = x };

                    foreach (var a in joinedData)
                    {
                        // Every row, new or updated, is stamped with the current registration
                        // number and the logged-in user's ID.
                        a.tempValue[HiddenStrings.Get(130882)] = GlobalSystemParam.NsrdjNo;
                        a.tempValue[HiddenStrings.Get(130906)] = GlobalSystemParam.LoginUser.User_ID;
                        if (a.khdainfo == null)
                        {
                            // Only new rows get this extra field, also set to the logged-in user's
                            // ID.
                            a.tempValue[HiddenStrings.Get(130934)] = GlobalSystemParam.LoginUser.User_ID;
                            listAdd.Add(a.tempValue);
                        }
                        else if (IsConver)
                        {
                            // The GUID set in InitialTempTable is replaced by the existing
                            // record's ID, so the edit targets that record. The type value is also
                            // taken from the stored record rather than from the sheet.
                            a.tempValue[_keyFiled] = a.khdainfo.khda_ID;
                            a.tempValue[HiddenStrings.Get(52626)] = a.khdainfo.qylx;
                            listUpdate.Add(a.tempValue);
                        }
                        else
                        {
                            _skipCount++;
                        }
                    }

                    if (listAdd.Count > 0)
                    {
                        // All new rows are added in one call. The presence of the error entry in
                        // the result marks failure, and its value is appended after the message
                        // prefix.
                        Dictionary<string, object> addResult = _dataLogic.SDAddKhdaInfo(listAdd);
                        if (addResult.ContainsKey(HiddenStrings.Get(52428)))
                        {
                            _tempErroText.AppendLine(HiddenStrings.Get(130956) + addResult[HiddenStrings.Get(52428)]);
                        }
                        else
                        {
                            // With &= the right side is always evaluated, so every file copy is
                            // attempted even after one fails, and a single failure marks the whole
                            // batch as failed.
                            var copySucceeded = true;
                            foreach (var a in listAdd)
                            {
                                copySucceeded &= _dataLogic.CopyDLDBFile(a[HiddenStrings.Get(52626)].ToString().ToInt(), a[HiddenStrings.Get(4512)].ToString(), a[HiddenStrings.Get(30912)].ToString());
                            }
                            if (!copySucceeded)
                            {
                                // On any copy failure, the whole added batch is deleted again,
                                // including rows whose copy succeeded.
                                _dataLogic.SDDeleteKhdaInfo(listAdd);
                                _tempErroText.AppendLine(HiddenStrings.Get(130862));
                            }
                            else
                            {
                                foreach (var a in listAdd)
                                {
                                    GlobalSystemParam.LocalBaseName = HiddenStrings.Get(1874) + a[HiddenStrings.Get(4512)] + a[HiddenStrings.Get(30912)] + HiddenStrings.Get(1888) + a[HiddenStrings.Get(4512)] + a[HiddenStrings.Get(30912)] + HiddenStrings.Get(1894);
                                    _dataLogic.FirstUpdateIntegrationSysinfo(a[HiddenStrings.Get(4512)].ToString(), a[HiddenStrings.Get(33630)].ToString(), a[HiddenStrings.Get(30912)].ToString(), a[HiddenStrings.Get(15880)].ToString());
                                    var isTypeTwo = false;
                                    {
                                        // The type value was converted to a code in CheckTempData;
                                        // the value 2 selects the other ExecuteScript variant.
                                        // isTypeTwo is declared inside the loop, so it starts
                                        // false for each row.
                                        if (a[HiddenStrings.Get(52626)].ToString().ToInt() == 2)
                                            isTypeTwo = true;
                                        _platformProcessing.ExecuteScript(isTypeTwo);
                                    }
                                    GlobalSystemParam.LocalBaseName = HiddenStrings.Get(1848);
                                }
                            }
                        }
                    }

                    if (listUpdate.Count > 0)
                    {
                        // All matched rows are edited in one call, and failure is detected by the
                        // same error-entry convention as the add.
                        var updateResult = _dataLogic.SDEditKhdaInfo(listUpdate);
                        if (updateResult.ContainsKey(HiddenStrings.Get(52428)))
                        {
                            _tempErroText.AppendLine(string.Format(HiddenStrings.Get(130978), updateResult[HiddenStrings.Get(52428)]));
                        }
                    }
                    backGroundWorker.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Work already committed before the exception, such as an add, is not undone here;
                // only a log entry and a generic message are produced.
                CommonFunctions.WriteExceptionLog(ex, HiddenStrings.Get(131006));
                _tempErroText.Append(HiddenStrings.Get(82774));
            }
        }

        /// <summary>
        /// 初始化导入设置
        /// </summary>
        /// <param name="entityName">实体名称</param>
        private void InitialImportSetting(string entityName)
        {
            // Only the company entity configures these settings. For any other entity, TableName,
            // _keyFiled and the field arrays keep whatever values they already had.
            if (entityName == HiddenStrings.Get(98712))
            {
                TableName = HiddenStrings.Get(130782);
                _keyFiled = HiddenStrings.Get(130808);
                // The fields in NumerAndLetterFields are regex-checked in CheckTempData, and the
                // fields in _toUperFields are upper-cased when rows are built in InitialTempTable.
                NumerAndLetterFields = new string[] { HiddenStrings.Get(30912), HiddenStrings.Get(4512) };
                _toUperFields = new string[] { HiddenStrings.Get(30912), HiddenStrings.Get(4512), HiddenStrings.Get(15880) };
            }
        }

        /// <summary>
        /// 初始化临时表数据
        /// </summary>
        /// <param name="dt">Excel数据表</param>
        /// <param name="tmpText">校验完成的字典数据</param>
        /// <returns></returns>
        private bool InitialTempTable(DataTable dt, Dictionary<string, Dictionary<string, object>> tmpText)
        {
            // An empty sheet is reported and ends the import before any column mapping.
            if (dt.Rows.Count == 0)
            {
                _tempErroText.AppendLine(HiddenStrings.Get(37068));
                return false;
            }

            // Each attribute that passes the flag test, apart from the one excluded field, is
            // checked against the sheet. Fields listed in _specialFields have their sheet column
            // dropped. Every other such field must have a column under its display name, and that
            // column is renamed to the field name so that later lookups by EntityAttribute key
            // succeed.
            foreach (Dictionary<string, string> a in EntityAttribute.Values)
            {
                if (a[HiddenStrings.Get(37264)].ToLower().Equals(HiddenStrings.Get(37252))
                    && !a[HiddenStrings.Get(33646)].Equals(HiddenStrings.Get(34168)))
                {
                    if (_specialFields.Contains(a[HiddenStrings.Get(33646)]))
                    {
                        if (dt.Columns.Contains(a[HiddenStrings.Get(36660)]))
                            dt.Columns.Remove(a[HiddenStrings.Get(36660)]);
                    }
                    else
                    {
                        if (!dt.Columns.Contains(a[HiddenStrings.Get(36660)]))
                        {
                            // The heading line is written only when no error text exists yet.
                            // After it, each missing display name is listed on its own line.
                            if (_tempErroText.Length == 0)
                                _tempErroText.AppendLine(HiddenStrings.Get(83622));
                            _tempErroText.AppendLine(a[HiddenStrings.Get(36660)]);
                        }
                        else
                            dt.Columns[a[HiddenStrings.Get(36660)]].ColumnName = a[HiddenStrings.Get(33646)];
                    }
                }
            }

            if (_tempErroText.Length > 0)
                return false;

            // i tracks the reported sheet row number, so the first data row is reported as 2.
            string checkMessage = null;
            int i = 1;
            foreach (DataRow a in dt.Rows)
            {
                i += 1;
                var rowValues = new Dictionary<string, object>();
                foreach (DataColumn b in dt.Columns)
                {
                    // The trimmed value is written back into the DataRow, so every later read of
                    // the cell sees the trimmed text.
                    a[b.ColumnName] = a[b.ColumnName].ToString().Trim();
                    if (EntityAttribute.ContainsKey(b.ColumnName))
                    { 
                        var dict = EntityAttribute[b.ColumnName];
                        var dataType = dict[HiddenStrings.Get(37334)];
                        if (!string.IsNullOrEmpty(a[b.ColumnName].ToString()))
                        {
                            // Non-empty values are zero-padded on the left: "7" becomes "0007" for
                            // this column, and "3" becomes "03" for the next one. Values that are
                            // already long enough are unchanged.
                            if (b.ColumnName == HiddenStrings.Get(37458))
                            {
                                a[b.ColumnName] = a[b.ColumnName].ToString().PadLeft(4, '0');
                            }

                            if (b.ColumnName == HiddenStrings.Get(19586))
                            {
                                a[b.ColumnName] = a[b.ColumnName].ToString().PadLeft(2, '0');
                            }
                        }
                        // Only the first value for a column name is kept. Upper-casing is applied
                        // only to the fields listed in _toUperFields.
                        if (!rowValues.Keys.Contains(b.ColumnName))
   						{
							if (_toUperFields.Contains(b.ColumnName))
							{
								rowValues.Add(b.ColumnName, a[b.ColumnName].ToString().ToUpper());
							}
							else
							{
								rowValues.Add(b.ColumnName, a[b.ColumnName].ToString());
							}
						}
                        // For date-typed attributes, a value that parses is rewritten in a fixed
                        // format. A value that does not parse is left as typed and passed on to
                        // validation.
                        if (EntityAttribute[b.ColumnName][HiddenStrings.Get(37334)].ToUpper().Contains(HiddenStrings.Get(83648)) 
                            && !string.IsNullOrEmpty(rowValues[b.ColumnName].ToString()))
                        {
                            DateTime parsedDate;
                            var isDate = DateTime.TryParse(rowValues[b.ColumnName].ToString(), out parsedDate);
                            if (isDate == true)
                            {
                                rowValues[b.ColumnName] = parsedDate.ToString(HiddenStrings.Get(18836));
                            }
                        }

                        // Validation is skipped for the type column and for data types containing
                        // the given marker. Columns in ListCanEmptyFileds are checked only when
                        // they are non-blank; every other column is always checked.
                        if (!b.ColumnName.Equals(HiddenStrings.Get(52626))
                            && !dataType.Contains(HiddenStrings.Get(16340)))
                        {
                            if (!ListCanEmptyFileds.Contains(b.ColumnName) || !string.IsNullOrWhiteSpace(rowValues[b.ColumnName].ToString()))
                            {
                                if (!batch.CheckInputData(EntityAttribute, b.ColumnName, rowValues[b.ColumnName].ToString(), out checkMessage, true, TableName))
                                {
                                    _tempErroText.AppendLine(string.Format(HiddenStrings.Get(83710),
                                        i, EntityAttribute[b.ColumnName][HiddenStrings.Get(36660)], checkMessage));
                                    continue;
                                }
                            }
                        }

                        // An empty date-typed value is replaced by a fixed default string after
                        // validation.
                        if (string.IsNullOrEmpty(rowValues[b.ColumnName].ToString()) && EntityAttribute[b.ColumnName][HiddenStrings.Get(37334)].ToUpper().Contains(HiddenStrings.Get(83648)))
                        {
                            rowValues[b.ColumnName] = HiddenStrings.Get(18806);
                        }
                    }
                }
                // The same new GUID serves as the tmpText key and as the row's _keyFiled value.
                // For matched rows, bgMeet_DoWork later replaces that value with the existing
                // record's ID.
                var rowKey = Guid.NewGuid().ToString(HiddenStrings.Get(19012));
                rowValues.Add(_keyFiled, rowKey);
                // When the user field contains the marker, it is split by the pattern, parts equal
                // to the marker are dropped, and the rest are rejoined: the first part as is and
                // each later part through the format string.
                if (rowValues[HiddenStrings.Get(77872)].ToString().Contains(HiddenStrings.Get(58998)))
                {
                    string[] parts = Regex.Split(rowValues[HiddenStrings.Get(77872)].ToString(), HiddenStrings.Get(84254));
                    string joined = string.Empty;
                    foreach (var b in parts)
                    {
                        if (b != HiddenStrings.Get(58998))
                        {
                            if (joined.Length > 0)
                                joined += string.Format(HiddenStrings.Get(131022), b);
                            else
                                joined = b;
                        }
                    }
                    rowValues[HiddenStrings.Get(77872)] = joined;
                }
                tmpText.Add(rowKey, rowValues);
            }

            // Row errors stop the method before the cross-row checks, so CheckTempData runs only
            // on rows that passed every cell check.
            if (_tempErroText.Length > 0)
                return false;

            // Both the returned flag and any text that CheckTempData appended are treated as
            // failure.
            bool checkPassed = CheckTempData(_tempErroText, tmpText);
            if (_tempErroText.Length > 0 || !checkPassed)
                return false;

            return true;
        }

        /// <summary>
        /// 校验临时数据
        /// </summary>
        /// <param name="errorText">错误信息</param>
        /// <param name="tmpText">校验完成的字典数据</param>
        /// <returns></returns>
        private bool CheckTempData(StringBuilder errorText, Dictionary<string, Dictionary<string, object>> tmpText)
        {
            // This blocks until LoadData has assigned the user list; it is always non-null after
            // LoadData ends.
            while (_userList == null)
            {
                Thread.Sleep(500);
            }
            List<string> userLogNames = _userList.Select(e => e.User_LogName).ToList();

            if (EntityName.Equals(HiddenStrings.Get(98712)))
            {
                // Rows sharing both key fields within the file are reported as one heading
                // followed by one line per duplicated pair. The check runs before, and
                // independently of, the comparison with stored records.
                var duplicateCompanies = (from a in tmpText.Values
                                          group a by new
                                          { cpcode = a[HiddenStrings.Get(4512)], nsrdj_no = a[HiddenStrings.Get(30912)] } into g
                                          where g.Count() > 1
                                          select g.Key).ToList();
                if (duplicateCompanies != null && duplicateCompanies.Count > 0)
                {
                    errorText.AppendLine(HiddenStrings.Get(131088));
                    foreach (var company in duplicateCompanies)
                    {
                        errorText.AppendLine(string.Format(HiddenStrings.Get(129968), company.cpcode, company.nsrdj_no));
                    }
                }

                // A value of this code field that occurs more than once in the file is reported
                // once per distinct value.
                var duplicateCodes = (from b in tmpText.Values
                                      group b by b[HiddenStrings.Get(77882)] into g
                                      where g.Count() > 1
                                      select g.Key).ToList();
                if (duplicateCodes != null && duplicateCodes.Count > 0)
                {
                    errorText.AppendLine(HiddenStrings.Get(131136));
                    foreach (var code in duplicateCodes)
                    {
                        errorText.AppendLine(string.Format(HiddenStrings.Get(131166), code));
                    }
                }
            }

            foreach (var a in tmpText.Values)
            {
                #region 数字和字母
                // Each non-empty field listed in NumerAndLetterFields must match the pattern, and
                // the error names the field by its display name.
                if (NumerAndLetterFields != null)
                {
                    foreach (var b in NumerAndLetterFields)
                    {
                        if (a.ContainsKey(b) && !string.IsNullOrEmpty(a[b].ToString())
                                             && !Regex.IsMatch(a[b].ToString(), HiddenStrings.Get(131176)))
                        {
                            errorText.AppendLine(string.Format(HiddenStrings.Get(131208),
                            _rowIndex,
                            EntityAttribute[b][HiddenStrings.Get(36660)]));
                        }
                    }
                }
                #endregion

                #region 企业情况表需要单独处理的字段
                if (EntityName.Equals(HiddenStrings.Get(98712)))
                {
                    if (a.ContainsKey(HiddenStrings.Get(77882)) && !string.IsNullOrEmpty(a[HiddenStrings.Get(77882)].ToString()))
                    {
                        // This field is zero-padded to four characters again, so values such as
                        // "12" are stored as "0012".
                        a[HiddenStrings.Get(77882)] = a[HiddenStrings.Get(77882)].ToString().PadLeft(4, '0');
                    }

                    if (a.ContainsKey(HiddenStrings.Get(77872)) && !string.IsNullOrEmpty(a[HiddenStrings.Get(77872)].ToString()))
                    {
                        // The user field is split and every non-empty name must be one of the
                        // loaded login names. Unknown names are reported and dropped, and known
                        // names are joined with the separator. For example, "a" and "b" with "b"
                        // unknown leave only "a".
                        string users = a[HiddenStrings.Get(77872)].ToString();
                        string[] userParts = Regex.Split(users, HiddenStrings.Get(84254));
                        users = string.Empty;
                        foreach (string b in userParts)
                        {
                            if (!string.IsNullOrEmpty(b))
                            {
                                if (!userLogNames.Contains(b))
                                {
                                    errorText.AppendLine(string.Format(HiddenStrings.Get(131266), b));
                                    continue;
                                }
                                users += b + HiddenStrings.Get(16340);
                            }
                        }
                        // Trailing ',' characters left by the join are removed.
                        a[HiddenStrings.Get(77872)] = users.TrimEnd(new char[] { ',' });
                    }
                    else
                        a[HiddenStrings.Get(77872)] = string.Empty;

                    // A row fails only when both of these fields are empty; one of them alone is
                    // enough.
                    if (string.IsNullOrEmpty(a[HiddenStrings.Get(15880)].ToString()) && string.IsNullOrEmpty(a[HiddenStrings.Get(30912)].ToString()))
                    {
                        errorText.AppendLine(string.Format(HiddenStrings.Get(131294), _rowIndex));
                    }

                    // A non-empty value shorter than 15 characters is rejected, and empty values
                    // pass this check.
                    if (!string.IsNullOrEmpty(a[HiddenStrings.Get(30912)].ToString()) && a[HiddenStrings.Get(30912)].ToString().Length < 15)
                    {
                        errorText.AppendLine(string.Format(HiddenStrings.Get(131352), _rowIndex));
                    }

                    // Values of 1 to 10 characters or exactly 18 characters pass. A length such as
                    // 12 or 20 is reported.
                    if (!string.IsNullOrEmpty(a[HiddenStrings.Get(4512)].ToString())
                              && a[HiddenStrings.Get(4512)].ToString().Length > 10
                              && a[HiddenStrings.Get(4512)].ToString().Length != 18)
                    {
                        errorText.AppendLine(string.Format(HiddenStrings.Get(131404), _rowIndex));
                    }

                    #region 是否是一龙一码

                    // The type field must hold one of the two accepted inputs, each of which is
                    // replaced by its stored code. Any other value is an error. bgMeet_DoWork
                    // later compares the stored code with 2 to choose the script.
                    if (a[HiddenStrings.Get(52626)].Equals(HiddenStrings.Get(98842)))
                        a[HiddenStrings.Get(52626)] = HiddenStrings.Get(5310);
                    else if (a[HiddenStrings.Get(52626)].Equals(HiddenStrings.Get(98854)))
                        a[HiddenStrings.Get(52626)] = HiddenStrings.Get(56616);
                    else
                        errorText.AppendLine(string.Format(HiddenStrings.Get(131458), _rowIndex));

                    #endregion

                    // The area code, registration number and user ID are stamped on each company
                    // row after validation.
                    a[HiddenStrings.Get(77900)] = GlobalSystemParam.TheAreaCode;
                    a[HiddenStrings.Get(130882)] = GlobalSystemParam.NsrdjNo;
                    a[HiddenStrings.Get(130906)] = GlobalSystemParam.LoginUser.User_ID;
                }
                #endregion

                // The reported row number advances once per row. It is not reset here, so
                // numbering continues from its current value.
                _rowIndex += 1;
            }
            if (errorText.Length > 0)
                return false;

            return true;
        }

        /// <summary>
        /// 特殊处理字段
        /// </summary>
        /// <param name="tableName"></param>
        private void InitialSpecialFields(string tableName)
        {
            #region
            // The list is cleared and refilled with seven field names. InitialTempTable drops the
            // sheet columns of these fields instead of requiring them.
            _specialFields.Clear();
            _specialFields.Add(HiddenStrings.Get(131070));
            _specialFields.Add(HiddenStrings.Get(131052));
            _specialFields.Add(HiddenStrings.Get(55874));
            _specialFields.Add(HiddenStrings.Get(19426));
            _specialFields.Add(HiddenStrings.Get(19626));
            _specialFields.Add(HiddenStrings.Get(131034));
            _specialFields.Add(HiddenStrings.Get(19444));
            #endregion
        }
        #endregion

        #region GetUserList
        /// <summary>
        /// 获取计算机用户列表
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        private List<user_info> GetUserList(SDQueryRequestEntity request)
        {
            // A missing data entry yields an empty list. An exception from the query reaches
            // LoadData's handler.
            var userList = new List<user_info>();
            Dictionary<string, object> queryResult = _dataLogic.SDQueryUserInfo(request);

            if (queryResult.ContainsKey(HiddenStrings.Get(19480)))
            {
                ((List<user_info>)queryResult[HiddenStrings.Get(19480)]).ForEach(user => userList.Add(user));
                // The users are copied into a new list sorted by Role_ID in descending order. Only
                // User_LogName is read later, for the membership check in CheckTempData.
                userList = userList.OrderByDescending(b=> b.Role_ID).ToList();
            }
            return userList;
        }
        #endregion
    }
}
