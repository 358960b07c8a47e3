/*
 * Validates and imports the rows of a DataSet into the database table of the entity selected on
 * the owning import view model. bgMeet_DoWork runs on a background worker. It calls init to load
 * the entity metadata, then CheckData to map headers and convert and check each cell. CheckData
 * then calls CheckDataForObject for cross-field checks and for Calculate, which fills tax amounts.
 * Only if all of this passes does bgMeet_DoWork build a batch (an optional delete, then one insert
 * per row) and run it. Every step appends to the shared strError builder, and a non-empty builder
 * is what each step treats as failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows;
using Entities;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using TorvoNix;
using ElraDor.WPFWindow;
using ElraDor.Model;
using DradaZo;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ImportDBTSViewModel : ElraDor.Helper.ObservableObject
    {
        CommonXmlManager _commonXmlManager = new CommonXmlManager();
        /// <summary>
        /// Owning import view model: read for the selected entity and mode flags, and written with
        /// row counts and the error flyout state.
        /// </summary>
        public ImportViewModel imp;
        /// <summary>
        /// Business type list passed to CheckYwlxForDBTS; set in the constructor from
        /// GlobalSystemParam.CollectionYwlxWzf.
        /// </summary>
        private List<BusinessTypeCode> _collections_ywlx;
        public List<BusinessTypeCode> Collections_Ywlx
        {
            get { return _collections_ywlx; }
            set { _collections_ywlx = value; }
        }

        //导入时转为大写的字段
        private string[] str2Date = new string[] { "DATE_COLUMN", "DATE_VERIF", "ARRIVAL_DATE", "ENTRY_DATE", "EXPIRY_DATE", "INVOICE_DATE", "LICENCE_DATE", "DECL_MONTH", "BILL_DATE"};
        /// <summary>
        /// 需要自动计算税款的字段
        /// </summary>
        private List<string> listCal;
        /// <summary>
        /// 导入的表名称
        /// </summary>
        private string entityName;
        //导入执行是否成功
        private StringBuilder strError;
        //数据行主键
        private string key;

        /// <summary>
        /// Filled by init with the property data of every entity, keyed by entity name; the inner
        /// dictionary supplies at least "TableName".
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> _entityXml = new Dictionary<string, Dictionary<string, object>>();
        /// <summary>
        /// 存储实体对应的所有Xml的数据
        /// </summary>
        public Dictionary<string, Dictionary<string, object>> EntityXml
        {
            get { return _entityXml; }
            set { _entityXml = value; }
        }
        /// <summary>
        /// Keyed by field name; the inner keys read here are "header", "name", "name_zh" and
        /// "dataType". The first entry's key is taken as the row primary key.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _entityAttribute;
        /// <summary>
        /// 导入实体的所有属性信息
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> EntityAttribute
        {
            get { return _entityAttribute; }
            set { _entityAttribute = value; }
        }

        readonly DataBizLogic boDeclaration = new DataBizLogic();

        /// <summary>
        /// Source of the entity metadata loaded in init.
        /// </summary>
        private readonly DradaZo.DetailCollectionBizLogic detailCollectionBiz = new DetailCollectionBizLogic();

        /// <summary>
        /// 检验输入的数据是否正确
        /// </summary>
        BatchModifying batchModifyBiz;
        /// <summary>
        /// 是否纸质申报
        /// </summary>
        bool isPaperDec = GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.ForPaper;
        /// <summary>
        /// 是否广西地区报关
        /// </summary>
        bool isGx;
        /// <summary>
        /// 通关业务类别代码
        /// </summary>
        private List<BusinessTypeCode> TypeCodes = new List<BusinessTypeCode>()
        {
            new BusinessTypeCode(){ywlxcode="0615",ywlxname="中国－东盟自由贸易区备案清单(出口)"},
            new BusinessTypeCode(){ywlxcode="0715",ywlxname="中国－东盟自由贸易区备案清单(进口)"}
        };

        /// <summary>
        /// 不做导入的数据集合
        /// </summary>
        private List<string> isNotImportField = new List<string>();



        /// <summary>
        /// 导入服务区的相关数据
        /// </summary>
        /// <param name="imp"></param>
        public ImportDBTSViewModel(ImportViewModel imp)
        {
            // Paper mode warns the user up front because the import can delete existing rows that
            // match the same business type conditions.
            if (GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.ForPaper)
            {
                imp.ClearMesage = "导入前将删除相同条件的已有数据";
            }
            Collections_Ywlx = GlobalSystemParam.CollectionYwlxWzf;
            this.imp = imp;
            // Read once here; in Calculate it decides whether both tax amounts are always
            // recomputed or only filled when missing or zero.
            isGx = new OptionXmlCommon().GetDetailCollectingImport();
        }

        /// <summary>
        /// 执行服务器数据库导入
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="strError"></param>
        /// <param name="backGroundWorker"></param>
        public void bgMeet_DoWork(DataSet ds, StringBuilder strError, System.ComponentModel.BackgroundWorker backGroundWorker)
        {
            // One DataBizLogic instance serves this run for column names, the flag count, SQL
            // building and execution.
            DataBizLogic objBizLogic = new DataBizLogic();
            // Fields that are auto-calculated; CheckData skips the input check for such a field
            // when it is blank, because Calculate fills it later.
            listCal = DetailCollectingViewModel.instance.GetAutoCalculationField("CommonlyUsedEntityDBTS");

            // The caller's builder is kept so that CheckData and CheckDataForObject write into the
            // same messages the caller reads afterwards.
            this.strError = strError;
            try
            {
                // Must run before CheckData: it sets entityName and EntityAttribute, which
                // validation and SQL building depend on.
                init(imp.SelectedEntityName);

                DetailCollectingViewModel.instance.GetAutoCalculationField(imp.SelectedEntityName);

                // CheckData stores a new GUID under this field for every row, so each insert gets
                // its own key.
                key = EntityAttribute.First().Key;

                Dictionary<string, Dictionary<string, object>> dicData = new Dictionary<string, Dictionary<string, object>>();
                // Real column names of the target table, used below to drop imported fields the
                // table does not have.
                List<string> list = objBizLogic.GetTableColNames(entityName);
                CommonFunctions.RemoveEmpty(ds.Tables[0]);
                // When validation fails nothing is written and strError already holds the reasons.
                if (CheckData(ds.Tables[0], dicData))
                {
                    imp._dataCount = dicData.Count;

                    List<string> listSQL = new List<string>();

                    StringBuilder sbCondition = new StringBuilder();
                    string tblName = entityName;
                    // For electronic declaration outside declare mode, CommonlyUsedEntityDBTS rows
                    // are written into ExampleDDeclarationEntity instead of their own table.
                    if (!this.isPaperDec && !imp.IsDeclare)
                    {
                        if (this.imp.SelectedEntityName.Equals("CommonlyUsedEntityDBTS"))
                        {
                            tblName = "ExampleDDeclarationEntity";
                        }
                    }

                    #region 有入库删除
                    List<string> listYwlx;
                    if (this.isPaperDec)//纸质
                    {
                        // Paper mode collects one condition value per distinct YWLXCODE.
                        listYwlx = dicData.GroupBy(a => a.Value["YWLXCODE"].ToString()).Select(a => a.Key).ToList();
                    }
                    else//电子
                    {
                        // Electronic mode joins YWLXCODE and DECL_MONTH into one value, e.g. code
                        // "A1" and month "07" give "A107". That joined value is still compared
                        // against the YWLXCODE column.
                        listYwlx = dicData.GroupBy(a => string.Format("{0}{1}", a.Value["YWLXCODE"], a.Value["DECL_MONTH"])).Select(a => a.Key).ToList();
                    }
                    foreach (var item in listYwlx)
                    {
                        // Single quotes are doubled so the value can sit inside a SQL string
                        // literal.
                        sbCondition.AppendFormat("YWLXCODE='{0}' OR ", item.Replace("'", "''"));
                    }
                    // The trailing " OR " is cut off. Two values give "YWLXCODE='a' OR
                    // YWLXCODE='b'"; no rows give an empty condition.
                    string strCondition = sbCondition.Length > 0 ? sbCondition.ToString(0, sbCondition.Length - " OR ".Length) : string.Empty;
                    #endregion

                    #region 检查已有的数据
                    // If any matching record is counted, the whole import stops before any SQL
                    // runs. The message depends on the mode: electronic reports declarations
                    // already uploaded and in effect, paper reports declarations already stored.
                    if (objBizLogic.SelectLSYShflagCount(!this.isPaperDec, strCondition) > 0)
                    {
                        if (!this.isPaperDec)
                            this.strError.AppendLine("拟导入的数据存在已经上传海关生效的报关单，不允许重新导入。");
                        else
                            this.strError.AppendLine("拟导入的数据存在已经入库的报关单，不允许重新导入。");
                        imp.FlyImportErrowIsOpen = true;
                        return;
                    }
                    // The delete statement is added first so it comes before the inserts in the
                    // list given to ExcuteSql. It is only added when the user chose
                    // delete-on-import and at least one condition exists.
                    if (imp.IsDataImportDelete && imp.IsDataImportDelete && listYwlx.Count > 0)
                    {
                        listSQL.Add(objBizLogic.GetDeleteSql(!this.isPaperDec, tblName, strCondition));
                    }
                    #endregion

                    // Each row loses the fields that are not table columns, so the generated
                    // insert names only real columns.
                    foreach (var item in dicData.Values)
                    {
                        //删除不存在的字段
                        List<string> keys = item.Keys.Where(a => !list.Contains(a)).ToList();
                        foreach (string str in keys)
                        {
                            item.Remove(str);
                        }
                        listSQL.Add(objBizLogic.InsertSql(tblName, item));
                    }

                    // Cancellation is checked once, just before execution; when it is set, the
                    // built SQL is discarded and nothing is written.
                    if (!backGroundWorker.CancellationPending)
                    {
                        if (listSQL.Count > 0)
                            imp._importRowCount = objBizLogic.ExcuteSql(listSQL);
                    }
                    else
                    {
                        backGroundWorker.Dispose();
                        return;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception only appends a generic message; the caller sees the failure
                // through the non-empty builder.
                this.strError.Append("导入数据时，发生程序错误，请联系管理员。错误信息：");
            }
        }

        /// <summary>
        /// 检查数据是否符合规范
        /// </summary>
        ///<param name="dt">要检查的数据集合</param>
        ///<param name="dicData">检查通过的数据</param>
        ///<returns></returns>
        public bool CheckData(DataTable dt, Dictionary<string, Dictionary<string, object>> dicData)
        {
            // Created on first use and reused for later calls.
            if (batchModifyBiz == null) batchModifyBiz = new BatchModifying();
            string tblName = entityName;
            // Fields the user excluded from import; their columns are removed from the table
            // below.
            isNotImportField = DetailCollectingViewModel.instance.IsNotImportField(imp.SelectedEntityName);
            CommonFunctions.RemoveEmpty(dt);
            // Empty rows are removed first, so a sheet holding only blank rows also counts as
            // zero.
            if (dt.Rows.Count == 0)
            {
                strError.AppendLine("您导入的模版中包含报关单数量为零,请检查！");
                return false;
            }
            //检查头部信息
            foreach (var item in EntityAttribute.Values)
            {
                // Only header attributes other than TestColumn2012 are mapped. Each column found
                // under its name_zh caption is renamed to the field name, so all later lookups use
                // field names. The "not found" heading is only written while the builder is still
                // empty, so each missing caption is listed under it.
                if (item["header"].ToLower().Equals("true") && !item["name"].Equals("TestColumn2012"))
                {
                    if (isNotImportField.Contains(item["name"]))//在不导入数据的集合中
                    {
                        if (dt.Columns.Contains(item["name_zh"]))
                        {
                            dt.Columns.Remove(item["name_zh"]);
                        }
                    }
                    else if (!dt.Columns.Contains(item["name_zh"]))
                    {
                        if (strError.Length == 0)
                            strError.AppendLine("未找到以下列名称：");
                        strError.AppendLine(item["name_zh"]);
                    }
                    else
                    {
                        dt.Columns[item["name_zh"]].ColumnName = item["name"];
                    }

                }
            }
            // Row processing needs every mapped column, so any missing header stops the check
            // here.
            if (strError.Length > 0)
            {
                return false;
            }

            //处理长度类型
            string typeError = null;
            DateTime tempDate;
            // rownum is incremented before each row, so the first data row is reported as row 2,
            // one past the header row.
            int rownum = 1;
            foreach (DataRow dr in dt.Rows)
            {
                rownum++;
                //单行数据
                Dictionary<string, object> dataRow = new Dictionary<string, object>();
                //所有列
                foreach (DataColumn dc in dt.Columns)
                {
                    //字段的值去尾空格
                    dr[dc.ColumnName] = dr[dc.ColumnName].ToString().Trim();
                    // Columns with no attribute entry are trimmed but not copied into the row
                    // dictionary.
                    if (EntityAttribute.ContainsKey(dc.ColumnName))
                    {
                        string type = EntityAttribute[dc.ColumnName]["dataType"];

                        if (!string.IsNullOrEmpty(dr[dc.ColumnName].ToString()))
                        {
                            if (dc.ColumnName == "CENTRAL_BANK_CODE")
                            {
                                // Pads to four digits, e.g. "12" becomes "0012";
                                // CheckDataForObject later pads this field to eight.
                                dr[dc.ColumnName] = dr[dc.ColumnName].ToString().PadLeft(4, '0');
                            }
                            if (dc.ColumnName == "DECL_MONTH")
                            {
                                // A one-digit month such as "3" becomes "03", matching the
                                // two-digit form used in the electronic delete condition.
                                dr[dc.ColumnName] = dr[dc.ColumnName].ToString().PadLeft(2, '0');
                            }
                        }
                        // Only the first value for a field name is stored.
                        if (!dataRow.Keys.Contains(dc.ColumnName))
                        {
                            // Fields in str2Date are stored upper-cased.
                            if (str2Date.Contains(dc.ColumnName))
                            {
                                dataRow.Add(dc.ColumnName, dr[dc.ColumnName].ToString().ToUpper());
                            }
                            else
                                dataRow.Add(dc.ColumnName, dr[dc.ColumnName].ToString());
                        }
                        // A date-typed value that DateTime.TryParse accepts is rewritten as eight
                        // digits: year, month, day. An unparsable value is left as typed for
                        // CheckInputData to judge.
                        if (EntityAttribute[dc.ColumnName]["dataType"].ToUpper().Contains("DATE") && !string.IsNullOrEmpty(dataRow[dc.ColumnName].ToString()))
                        {
                            bool isDateCol = DateTime.TryParse(dataRow[dc.ColumnName].ToString(), out tempDate);
                            if (isDateCol)
                            {
                                dataRow[dc.ColumnName] = tempDate.ToString("yyyyMMdd");
                            }
                        }
                        // CENTRAL_BANK_CODE and drop-down fields skip this per-field check;
                        // CENTRAL_BANK_CODE is checked in CheckDataForObject instead.
                        if (!dc.ColumnName.Equals("CENTRAL_BANK_CODE") && !type.Contains("DROPCOMBOBOX"))
                        {
                            if (!listCal.Contains(dc.ColumnName) || !string.IsNullOrWhiteSpace(dataRow[dc.ColumnName].ToString()))
                            {
                                // On failure, typeError holds the reason, which is appended
                                // together with the row number and the Chinese caption.
                                if (!batchModifyBiz.CheckInputData(EntityAttribute, dc.ColumnName, dataRow[dc.ColumnName].ToString(), out typeError, true, tblName))
                                {
                                    strError.AppendLine(string.Format("第{0}行的数据“{1}”{2}", rownum, EntityAttribute[dc.ColumnName]["name_zh"], typeError));
                                    // Skips only the empty-date handling for this column; the row
                                    // is still added.
                                    continue;
                                }
                            }
                        }
                        if (string.IsNullOrEmpty(dataRow[dc.ColumnName].ToString()) && EntityAttribute[dc.ColumnName]["dataType"].ToUpper().Contains("DATE"))
                        {
                            // An empty date field is stored as the two-character text '' instead
                            // of an empty string.
                            dataRow[dc.ColumnName] = "''";
                        }
                    }
                }
                // A 32-character hex GUID without hyphens; it is used both as the key field value
                // and as the dicData key, so dictionary keys never collide.
                dataRow.Add(key, System.Guid.NewGuid().ToString("N"));
                dicData.Add(dataRow[key].ToString(), dataRow);
            }
            // Cross-field checks only run once every cell has passed its own check.
            if (strError.Length > 0)
            {
                return false;
            }

            //检查
            bool isChecked = CheckDataForObject(strError, dicData);
            if (strError.Length > 0 || !isChecked)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// 自动计算税款
        /// </summary>
        /// <param name="tableName">表名称</param>
        /// <param name="detailData">单行数据</param>
        /// <returns>true(计算完成)
        ///          false(计算过程中报错)</returns>
        private bool Calculate(string tableName, Dictionary<string, object> detailData)
        {
            try
            {
                // Only these two table names get calculated; any other table returns true with the
                // row unchanged.
                switch (tableName)
                {
                    case "CommonlyUsedEntityDBTS":
                    case "ExampleDDeclarationEntity":
                        //是否广西导入
                        if (isGx)
                        {
                            //广西计算方式
                            detailData["DUTY_RATE"] = CommonFunctions.RoundDecimal(CommonFunctions.ToDecimal(detailData["INVOICE_TOTAL_AMOUNT"].ToString()) * CommonFunctions.ToDecimal(detailData["DUTY_RATE_LIST"].ToString()) / 100, 2);
                            // In this mode both amounts are always overwritten: invoice total ×
                            // rate ÷ 100, rounded to two places. For example, 1000 × 13 ÷ 100
                            // gives 130.00.
                            detailData["STATUTORY_TAX"] = CommonFunctions.RoundDecimal(CommonFunctions.ToDecimal(detailData["INVOICE_TOTAL_AMOUNT"].ToString()) * CommonFunctions.ToDecimal(detailData["VALUE_TAX_RATE"].ToString()) / 100, 2);
                            break;
                        }
                        else
                        {
                            // Otherwise a value is only computed when it is absent or zero, so a
                            // non-zero imported value is kept. For example, a total of 250 at rate
                            // 6 fills DUTY_RATE with 15.00.
                            if (!detailData.ContainsKey("DUTY_RATE") || CommonFunctions.ToDecimal(detailData["DUTY_RATE"].ToString()) == 0)
                                detailData["DUTY_RATE"] = CommonFunctions.RoundDecimal(CommonFunctions.ToDecimal(detailData["INVOICE_TOTAL_AMOUNT"].ToString()) * CommonFunctions.ToDecimal(detailData["DUTY_RATE_LIST"].ToString()) / 100, 2);
                            if (!detailData.ContainsKey("STATUTORY_TAX") || CommonFunctions.ToDecimal(detailData["STATUTORY_TAX"].ToString()) == 0)
                                detailData["STATUTORY_TAX"] = CommonFunctions.RoundDecimal(CommonFunctions.ToDecimal(detailData["INVOICE_TOTAL_AMOUNT"].ToString()) * CommonFunctions.ToDecimal(detailData["VALUE_TAX_RATE"].ToString()) / 100, 2);
                        }
                        break;
                    default:
                        break;
                }
                return true;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "2014年10月23日，17时21分，在 DetailCollecting.ViewModel.ImportViewModel 的 GetAutoCalculationField 方法中发生错误：");
                // A failure here, such as a missing field, is logged and returned as false, which
                // CheckDataForObject turns into a row error.
                return false;
            }
        }

        /// <summary>
        /// 获取表头
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        private void init(string entity = "ExportDetailDeclarationEntity")
        {
            // If no property data comes back, entityName and EntityAttribute keep whatever they
            // held before.
            this._entityXml = detailCollectionBiz.GetEntityProperty();
            if (this._entityXml == null)
            {
                return;
            }
            // The entity's table name becomes the insert target and the table passed to
            // CheckInputData.
            entityName = this._entityXml[entity]["TableName"].ToString();
            EntityAttribute = this.detailCollectionBiz.GetEntityColums(this._entityXml, entity);
        }

        /// <summary>
        /// 检查数据是否符合规范
        /// </summary>
        ///<param name="sbError">返回的错误信息</param>
        ///<param name="dicData">要检查的数据</param>
        ///<returns></returns>
        private bool CheckDataForObject(StringBuilder sbError, Dictionary<string, Dictionary<string, object>> dicData)
        {
            // _cmcode is reused as the out/ref holder for detail text from each helper check.
            // cmcode receives the commodity matched by the first union check and is later passed
            // to CheckYwlxForDBTS.
            string _cmcode = null;
            Entities.CommodityCode cmcode = null;
            DradaZo.DetailCollectionBizLogic preBankNoDeclare = new DradaZo.DetailCollectionBizLogic();
            try
            {
                if (imp.SelectedEntityName.Equals("CommonlyUsedEntityDBTS"))
                {
                    Action aa = null, bb = null;
                    {
                        DateTime dt = new DateTime(2017, 11, 1);
                        // Distinct DATE_COLUMN values earlier than the fixed cutoff trigger a
                        // yes/no prompt. The prompt is marshalled to the UI thread through
                        // Dispatcher.Invoke because this code runs on the background worker.
                        var res = dicData.Values.GroupBy(j => j["DATE_COLUMN"]).Select(j => j.Key).ToList().Where(j => CommonFunctions.ToDateTime(j.ToString()) < dt);
                        bool? re = false;
                        if (res.Count() > 0)
                        {
                            Application.Current.Dispatcher.Invoke(aa = () =>
                            {
                                re = ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, string.Format(DetailCollecting.ResourcesUI.UIText.UIText_1040), ETRIMP_MessageBoxCaption.一般提示, ETRIMP_MessageBoxIcon.询问, ETRIMP_MessageBoxButtons.是否);
                            });
                            // re is a nullable bool, so !re ?? true is true for both "no" and
                            // null. Either one adds the message and ends the check.
                            if (!re ?? true)
                            {
                                sbError.AppendLine(string.Format(DetailCollecting.ResourcesUI.UIText.UIText_1040));//提示错误信息
                                return false;
                            }
                        }
                        // The same cutoff test and prompt are applied to LADING_CODE values read
                        // as dates.
                        var res1 = dicData.Values.GroupBy(j => j["LADING_CODE"]).Select(j => j.Key).ToList().Where(j => CommonFunctions.ToDateTime(j.ToString()) < dt);
                        if (res1.Count() > 0)
                        {
                            Application.Current.Dispatcher.Invoke(bb = () =>
                            {
                                re = ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, string.Format(DetailCollecting.ResourcesUI.UIText.UIText_1040), ETRIMP_MessageBoxCaption.一般提示, ETRIMP_MessageBoxIcon.询问, ETRIMP_MessageBoxButtons.是否);
                            });
                            if (!re ?? true)
                            {
                                sbError.AppendLine(string.Format(DetailCollecting.ResourcesUI.UIText.UIText_1040));//提示错误信息
                                return false;
                            }
                        }
                    }
                }

                // Counts rows the same way as rownum in CheckData, starting at 2.
                int index = 2;
                //处理单条数据
                foreach (Dictionary<string, object> item in dicData.Values)
                {
                    // CheckSbym checks this row's YWLXCODE and appends to sbError using the given
                    // row-number format.
                    preBankNoDeclare.CheckSbym(sbError, index, item["YWLXCODE"].ToString(), "第{0}行的<央行预录入编码>字段不存在");
                    //电子化需要修改的字段
                    if (imp.IsDeclare)
                    {
                        // SHIP_WAY_CODE is overwritten depending on the mode: blank in declare
                        // mode, the water-transport text otherwise.
                        item["SHIP_WAY_CODE"] = "";
                    }
                    else if (!imp.IsDeclare)
                    {
                        item["SHIP_WAY_CODE"] = "水路运输";
                    }

                    if (imp.SelectedEntityName.Equals("CommonlyUsedEntityDBTS"))
                    {
                        //补前导零Begin
                        if (item.Keys.Contains("CENTRAL_BANK_CODE") && !string.IsNullOrWhiteSpace(item["CENTRAL_BANK_CODE"].ToString()))
                        {
                            // A code longer than eight characters, or one containing a non-digit,
                            // is reported; otherwise it is padded to eight digits, so "0012"
                            // becomes "00000012".
                            if (item["CENTRAL_BANK_CODE"].ToString().Length > 8)
                            {
                                sbError.AppendLine(string.Format(DetailCollecting.ResourcesUI.UIText.UIText_1046, index));//提示错误信息
                            }
                            else if (!Regex.IsMatch(item["CENTRAL_BANK_CODE"].ToString(), "^[0-9]*$"))
                            {
                                sbError.AppendLine(string.Format(DetailCollecting.ResourcesUI.UIText.UIText_1047, index));//提示错误信息
                            }
                        }
                        if (item.Keys.Contains("DECL_MONTH"))
                        {
                            item["DECL_MONTH"] = item["DECL_MONTH"].ToString().PadLeft(2, '0');
                        }
                        if (!string.IsNullOrEmpty(item["CENTRAL_BANK_CODE"].ToString()))
                        {
                            item["CENTRAL_BANK_CODE"] = item["CENTRAL_BANK_CODE"].ToString().PadLeft(8, '0');
                        }
                        //补前导零End

                        if (!preBankNoDeclare.CheckUnionCmcodeForDBTS(CommonFunctions.ToDateTime(item["DATE_COLUMN"].ToString()), "H2010CommCode", item, ref _cmcode, ref cmcode, imp.isSbcmcode))
                        {
                            // First union check against H2010CommCode, using imp.isSbcmcode; the
                            // second check below uses H2010InspectionCode with false. Both use the
                            // row's DATE_COLUMN.
                            sbError.AppendLine(string.Format(DetailCollecting.ResourcesUI.UIText.UIText_1048, index, _cmcode));
                        }

                        if (!preBankNoDeclare.CheckUnionCmcodeForDBTS(CommonFunctions.ToDateTime(item["DATE_COLUMN"].ToString()), "H2010InspectionCode", item, ref _cmcode, ref cmcode, false))
                        {
                            sbError.AppendLine(string.Format(DetailCollecting.ResourcesUI.UIText.UIText_1049, index, _cmcode));
                        }

                        DateTime _dt = CommonFunctions.ToDateTime(item["DATE_COLUMN"].ToString());
                        string _sbym = item["YWLXCODE"].ToString();
                        // YWLXCODE's first four characters are read as a year and the next two as
                        // a month. DATE_COLUMN must be in that year and no later than that month:
                        // with month part 06, a DATE_COLUMN in month 05 passes and one in month 07
                        // is reported.
                        if (_dt.Year != CommonFunctions.ToInt(_sbym.Substring(0, 4)))
                        {
                            sbError.AppendLine(string.Format(DetailCollecting.ResourcesUI.UIText.UIText_1050, index));
                        }
                        if (_dt.Month > CommonFunctions.ToInt(_sbym.Substring(4, 2)))
                        {
                            sbError.AppendLine(string.Format(DetailCollecting.ResourcesUI.UIText.UIText_1051, index));
                        }

                        #region 运输方式 业务类别
                        //运输方式
                        if (!preBankNoDeclare.ChekHwlxcode(item, TypeCodes, ref _cmcode))
                        {
                            // Checked against TypeCodes, the two fixed business type entries of
                            // this class.
                            sbError.AppendLine(string.Format(DetailCollecting.ResourcesUI.UIText.UIText_1055, index, _cmcode));
                        }
                        //业务类别
                        if (!preBankNoDeclare.CheckYwlxForDBTS(item, Collections_Ywlx, cmcode, ref _cmcode))
                        {
                            // The sign checks below only run when the business type check passes.
                            sbError.AppendLine(string.Format(DetailCollecting.ResourcesUI.UIText.UIText_1057, index, _cmcode));
                        }
                        else
                        {
                            decimal ks = CommonFunctions.ToDecimal(item["INVOICE_TOTAL_AMOUNT"].ToString());
                            decimal js = CommonFunctions.ToDecimal(item["PACK_NO"].ToString());
                            // "H33" is searched for as a substring of INVOICE_DATE. Both amounts
                            // negative without it is an error, and either amount positive with it
                            // is also an error.
                            if (ks < 0 && js < 0 && !item["INVOICE_DATE"].ToString().Contains("H33"))
                            {
                                sbError.AppendLine(string.Format(DetailCollecting.ResourcesUI.UIText.UIText_1058, index));
                            }
                            if (ks > 0 || js > 0)
                            {
                                if (item["INVOICE_DATE"].ToString().Contains("H33"))
                                {
                                    sbError.AppendLine(string.Format(DetailCollecting.ResourcesUI.UIText.UIText_1059, index));
                                }
                            }
                        }
                        #endregion
                    }

                    // Calculate is skipped once any error is already in the builder, so after the
                    // first failing row, later rows are not calculated.
                    if (sbError.Length == 0 && !Calculate(entityName, item))
                    {
                        sbError.AppendLine(string.Format(DetailCollecting.ResourcesUI.UIText.UIText_1063, index));
                    }

                    if (imp.SelectedEntityName.Equals("CommonlyUsedEntityDBTS"))
                    {
                        // The computed amounts go through the same input check used for imported
                        // cells.
                        if (!batchModifyBiz.CheckInputData(EntityAttribute, "DUTY_RATE", item["DUTY_RATE"].ToString(), out _cmcode, true, entityName))
                        {
                            sbError.AppendLine(string.Format(DetailCollecting.ResourcesUI.UIText.UIText_1064, index, _cmcode));
                        }
                        if (!batchModifyBiz.CheckInputData(EntityAttribute, "STATUTORY_TAX", item["STATUTORY_TAX"].ToString(), out _cmcode, true, entityName))
                        {
                            sbError.AppendLine(string.Format(DetailCollecting.ResourcesUI.UIText.UIText_1065, index, _cmcode));
                        }
                        // STATUTORY_TAX above DUTY_RATE is an error; for example, 130 against 65
                        // is reported.
                        if (CommonFunctions.ToDecimal(item["STATUTORY_TAX"].ToString()) > CommonFunctions.ToDecimal(item["DUTY_RATE"].ToString()))
                        {
                            sbError.AppendLine(string.Format(DetailCollecting.ResourcesUI.UIText.UIText_1066, index));
                        }
                    }

                    index++;
                }

                if (sbError.Length > 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // An exception is logged and turned into a generic message with a false result, so
                // the import does not go ahead.
                CommonFunctions.WriteExceptionLog(ex, "");
                sbError.AppendLine(DetailCollecting.ResourcesUI.UIText.UIText_1067);//提示错误信息
                return false;
            }
        }
    }
}
