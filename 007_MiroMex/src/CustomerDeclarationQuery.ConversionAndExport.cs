/*
 * Turns lists of customs declaration export records into ExportDeclarationData and
 * ExportDeclarationOnCargoData objects, builds DataTables from objects by reflection, and writes
 * tables to Excel. DataConversion and DataConversionOnCargo read header fields from the first
 * record, and DataConversion also builds one display line per record with combined code, name,
 * unit and currency text. ToDataTable and ToDesignateTable read the public properties of the first
 * element's runtime type and copy each element's values into rows. ToDesignateTable picks its
 * columns and captions from column dictionaries loaded through BatchModifying, according to a mode
 * number. GetDownloadTemplate builds an empty captioned table of the same kind, CreateJkbgdHeader
 * returns a fixed header list, and ExcelExporting hands a finished table to ExcelHelper in the
 * configured export folder.
 */
using Entities.CustomsDeclaration;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using WelveLio;
using CaldaNia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace MiroMex
{
    /// <summary>
    /// 报关单报表
    /// </summary>
    public partial class CustomerDeclarationQuery
    {
        /// <summary>
        /// 将报关单数据强制转换为ExportDeclarationData类型
        /// </summary>
        /// <param name="edItems">报关单列表数据</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExportDeclarationData DataConversion(IList<CustomsDeclarationForExport> edItems)
        {
            // Header fields are copied only from the first record, so the list must hold at least
            // one entry; an empty list fails at the index. Values of these fields in later records
            // are not read.
            ExportDeclarationData declarationData = new ExportDeclarationData();
                declarationData.bgd_no = edItems[0].bgd_no;
                declarationData.jydwbm = edItems[0].jydwbm;
                declarationData.jydwmc = edItems[0].jydwmc;
                declarationData.fhdwbm = edItems[0].fhdwbm;
                declarationData.fhdwmc = edItems[0].fhdwmc;
                declarationData.kaname = edItems[0].kaname;
                declarationData.kacode = edItems[0].kacode;
                declarationData.ysfsname = edItems[0].ysfsname;
                declarationData.ysfs = edItems[0].ysfs;
                declarationData.jh_name = edItems[0].jh_name;
                declarationData.jh_type = edItems[0].jh_type;
                declarationData.jnhydname = edItems[0].jnhydname;
                declarationData.jnhyd = edItems[0].jnhyd;
                declarationData.ydgname = edItems[0].ydgname;
                declarationData.ydg = edItems[0].ydg;
                declarationData.tdcode = edItems[0].tdcode;
                declarationData.zygname = edItems[0].zygname;
                declarationData.zyg = edItems[0].zyg;
                declarationData.lj_date = edItems[0].lj_date;
                declarationData.sb_date = edItems[0].sb_date;
                declarationData.bzzlname = edItems[0].bzzlname;
                declarationData.bzzl = edItems[0].bzzl;
                declarationData.hgdjc_no = edItems[0].hgdjc_no;
                declarationData.traf_name = edItems[0].traf_name;
                declarationData.yd_no = edItems[0].yd_no;
                declarationData.zmxz = edItems[0].zmxz;
                declarationData.zmxzname = edItems[0].zmxzname;
                declarationData.xkz_no = edItems[0].xkz_no;
                declarationData.hxd_no = edItems[0].hxd_no;
                declarationData.cj_type = edItems[0].cj_type;
                declarationData.yf = edItems[0].yf;
                declarationData.bf = edItems[0].bf;
                declarationData.zf = edItems[0].zf;
                declarationData.ht_no = edItems[0].ht_no;
                declarationData.js = edItems[0].js;
                declarationData.mz = edItems[0].mz;
                declarationData.jz = edItems[0].jz;
                declarationData.sfdj = edItems[0].sfdj;
                declarationData.note = edItems[0].note;
                declarationData.jzxh = edItems[0].jzxh;
                declarationData.sbdwbm = edItems[0].sbdwbm;
                declarationData.sbdwmc = edItems[0].sbdwmc;
            IList<ShowExportDeclaration> items = new List<ShowExportDeclaration>();
            ShowExportDeclaration item;
            // One ShowExportDeclaration is built per record, in list order, so the result has as
            // many lines as edItems.
            foreach (CustomsDeclarationForExport source in edItems)
            {
                item = new ShowExportDeclaration();
                item.spxh = source.spxh;
                // Code and name texts join two fields with a slash. For example, cmcode 8501 and
                // fjbh 10 give 8501/10. A null on either side concatenates as empty text, leaving
                // just the other value beside the slash.
                item.cmcode = source.cmcode + "/" + source.fjbh;
                item.cmnamegg = source.cmname + "/" + source.ggxh;
                // These three lines write the quantity-plus-unit text back into the caller's
                // records, replacing their unit fields. The input list is therefore changed by
                // this call, and calling it again on the same list would prefix the quantity a
                // second time.
                source.fd_unit = source.fd_qnt + source.fd_unit;
                source.fd2_unit = source.fd2_qnt + source.fd2_unit;
                source.cj_unit = source.cj_qnt + source.cj_unit;
                // The three parts form quantity/quantity/quantity. A part whose combined text is
                // exactly "0" (for example a zero quantity with an empty unit) contributes only
                // the slash, or nothing for the third part. Trace with fd 12KG, fd2 0 and cj 12KG:
                // "12KG/", then "12KG//", then "12KG//12KG".
                item.sldw = (source.fd_unit == "0") ? "/" : source.fd_unit + "/";
                item.sldw += (source.fd2_unit == "0") ? "/" : source.fd2_unit + "/";
                item.sldw += (source.cj_unit == "0") ? "" : source.cj_unit;
                item.yb_price = source.yb_price;
                item.yb_amt = source.yb_amt;
                // Destination text is name/code, whereas the currency text on the next line is
                // code/name.
                item.mddm = source.mddname + "/" + source.mdd;
                item.bicode = source.yb_bz + "/" + source.yb_bzname;
                item.zm_name = source.zm_name;
                items.Add(item);
            }
            // The display lines replace whatever item list the new object had, so the returned
            // object always carries exactly the lines built here.
            declarationData.ExportDeclarationItems = items;
            return declarationData;
        }

        /// <summary>
        /// 将报关单数据(按货个体单)强制转换为ExportDeclarationOnCargoData类型
        /// </summary>
        /// <param name="edItems">报关单列表数据</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExportDeclarationOnCargoData DataConversionOnCargo(IList<CustomsDeclarationForExport> edItems)
        {
            // Copies only header-level fields of the first record and builds no per-record list,
            // so later records in edItems are not read. Quantity and unit fields stay separate
            // here rather than being combined as in DataConversion. An empty list fails at the
            // index.
            ExportDeclarationOnCargoData cargoData = new ExportDeclarationOnCargoData();
            cargoData.bgd_no = edItems[0].bgd_no;
            cargoData.ty_no = edItems[0].ty_no;
            cargoData.kaname = edItems[0].kaname;
            cargoData.ht_no = edItems[0].ht_no;
            cargoData.lj_date = edItems[0].lj_date;
            cargoData.jh_name = edItems[0].jh_name;
            cargoData.zmxz = edItems[0].zmxz;
            cargoData.mdd = edItems[0].mdd;
            cargoData.yb_price = edItems[0].yb_price;
            cargoData.cmname = edItems[0].cmname;
            cargoData.fd_unitname = edItems[0].fd_unitname;
            cargoData.fd2_unitname = edItems[0].fd2_unitname;
            cargoData.cj_unit = edItems[0].cj_unit;
            cargoData.cj_type = edItems[0].cj_type;
            cargoData.spxh = edItems[0].spxh;
            cargoData.kacode = edItems[0].kacode;
            cargoData.hgdjc_no = edItems[0].hgdjc_no;
            cargoData.hxd_no = edItems[0].hxd_no;
            cargoData.jnhyd = edItems[0].jnhyd;
            cargoData.xkz_no = edItems[0].xkz_no;
            cargoData.ydgname = edItems[0].ydgname;
            cargoData.zm_type = edItems[0].zm_type;
            cargoData.cmcode = edItems[0].cmcode;
            cargoData.hgcmname = edItems[0].hgcmname;
            cargoData.fd_qnt = edItems[0].fd_qnt;
            cargoData.fd2_qnt = edItems[0].fd2_qnt;
            cargoData.cj_qnt = edItems[0].cj_qnt;
            cargoData.yb_bz = edItems[0].yb_bz;
            return cargoData;
        }

        /// <summary>
        /// Excel导出：将明细表导出成EXCEL
        /// </summary>
        /// <param name="selectTable">要导出的数据集对象</param>
        /// <param name="fileName">文件名</param>
        /// <returns>生成EXCEL的绝对路径</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ExcelExporting(DataTable selectTable, string fileName, string documentName)
        {
            ExcelHelper objExcel;
            // The export folder is GlobalSystemParam.ExportFilePath when that is not the empty
            // string; otherwise it is an ExportFile folder under the application base directory.
            // The returned string is whatever ExcelHelper.DataOutput returns for the table and
            // documentName.
            if (!GlobalSystemParam.ExportFilePath.Equals(String.Empty))
            {
                objExcel = new ExcelHelper(@GlobalSystemParam.ExportFilePath);
            }
            else
            {
                // No separator is inserted between BaseDirectory and "ExportFile", so the path
                // relies on the separator already at the end of BaseDirectory.
                objExcel = new ExcelHelper(@AppDomain.CurrentDomain.BaseDirectory + "ExportFile");
            }
            return objExcel.DataOutput(selectTable, documentName);
        }

        /// <summary>
        /// 泛型集合转换为Datatable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable ToDataTable<T>(IList<T> list, params string[] propertyName)
        {
            // propertyName lists the property names to keep. When it is null or empty, every
            // public property becomes a column. Names that match no property are ignored, and a
            // duplicated name adds no second column.
            var propertyNames = new List<string>();
            if (propertyName != null)
                propertyNames.AddRange(propertyName);
            DataTable result = new DataTable();
            // An empty list yields a table with no columns and no rows, because the schema is read
            // from the first element.
            if (list.Count > 0)
            {
                // Columns follow the runtime type of list[0] in the order reflection returns its
                // properties, not the order of propertyName. For example, names {"b","a"} on a
                // type whose properties come back as a then b produce columns a, b. Each column
                // takes the property's own type.
                var propertys = list[0].GetType().GetProperties();
                foreach (PropertyInfo pi in propertys)
                {
                    if (propertyNames.Count == 0)
                    {
                        result.Columns.Add(pi.Name, pi.PropertyType);
                    }
                    else
                    {
                        if (propertyNames.Contains(pi.Name))
                            result.Columns.Add(pi.Name, pi.PropertyType);
                    }
                }
                // Values are gathered with the same property loop and the same filter as the
                // columns, which keeps each array position lined up with its column. Changing one
                // filter without the other would shift values into the wrong columns.
                for (int i = 0; i < list.Count; i++)
                {
                    var tempList = new ArrayList();
                    foreach (PropertyInfo pi in propertys)
                    {
                        if (propertyNames.Count == 0)
                        {
                            var obj = pi.GetValue(list[i], null);
                            tempList.Add(obj);
                        }
                        else
                        {
                            if (propertyNames.Contains(pi.Name))
                            {
                                var obj = pi.GetValue(list[i], null);
                                tempList.Add(obj);
                            }
                        }
                    }
                    var array = tempList.ToArray();
                    // With no primary key to match, LoadDataRow always adds a new row. Passing
                    // true accepts changes, so rows come back in the Unchanged state rather than
                    // Added.
                    result.LoadDataRow(array, true);
                }
            }
            return result;
        }

        /// <summary>
        /// 泛型集合转换为Datatable--指定表 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="designateTable"></param>
        /// <param name="CargoOrProduct"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable ToDesignateTable<T>(IList<T> list, DataTable designateTable, int CargoOrProduct)
        {
            // With an empty list, designateTable is returned as is; otherwise a newly built table
            // is returned instead. CargoOrProduct selects the column source: 2 and 3 use
            // declaration columns, 1 the Cargo dictionary, 4 the Product dictionary, and any other
            // value goes to ToDesignateTable_Jkbgd.
            if (list.Count > 0)
            {
                // Properties come from the first element's runtime type and are reused for every
                // element of the list.
                var propertys = list[0].GetType().GetProperties();

                if (CargoOrProduct == 2 || CargoOrProduct == 3)
                {
                    // Every column built in this branch is string-typed, so each value is turned
                    // into text before it is stored.
                    DataTable dt = new DataTable();
                    // The keys of this dictionary decide which columns appear and in what order,
                    // and each entry's columnText becomes the caption. backup9 is always dropped.
                    Dictionary<string, Dictionary<string, string>> dict = new BatchModifying().LoadDataBgdColumns();
                    if (dict.ContainsKey("backup9"))
                        dict.Remove("backup9");

                    // Mode 3 adds spxh before the dictionary columns, so it becomes the first
                    // column.
                    if (CargoOrProduct == 3)//商品项直接导出加序号列
                    {
                        dt.Columns.Add("spxh", typeof(string));
                        dt.Columns["spxh"].Caption = "序号";
                    }

                    var proList = propertys.Select(p => p.Name).ToList();
                    foreach (string editTableColumnName in dict.Keys)//将源表中修改列填充到指定表格中来
                    {
                        // A dictionary key becomes a column only when the element type has a
                        // property of that name; other keys are skipped.
                        if (proList.Contains(editTableColumnName))
                        {
                            dt.Columns.Add(editTableColumnName, typeof(string));
                            dt.Columns[editTableColumnName].Caption = dict[editTableColumnName]["columnText"];
                        }
                    }
                    // Each element gets one row, filled only for properties that have a column.
                    foreach (var obj in list)
                    {
                        var row = dt.NewRow();

                        foreach (var pro in propertys)
                        {
                            if (dt.Columns.Contains(pro.Name))
                            {
                                var proValue = pro.GetValue(obj, null);
                                // Dates are written as yyyy-MM-dd, so a value with a time of day
                                // keeps only its year-month-day text.
                                if (pro.PropertyType.Equals(typeof(DateTime)))
                                {
                                    row[pro.Name] = proValue == null ? string.Empty : ((DateTime)proValue).ToString("yyyy-MM-dd");
                                }
                                else if (pro.Name.Equals(Resources.StringLookup.Get(1780)))
                                {
                                    // For the property named by lookup entry 1780, the stored text
                                    // is translated. Null, empty or the 1792 text become the 1798
                                    // text, and the 1808, 1826 and 1844 texts become 1814, 1832
                                    // and 1850 respectively. A value matching none of these leaves
                                    // the cell unset (DBNull) rather than copying it.
                                    if (proValue == null || string.Empty.Equals(proValue) || Resources.StringLookup.Get(1792).Equals(proValue))
                                    {
                                        row[pro.Name] = Resources.StringLookup.Get(1798);
                                    }
                                    else if (proValue.Equals(Resources.StringLookup.Get(1808)))
                                    {
                                        row[pro.Name] = Resources.StringLookup.Get(1814);
                                    }
                                    else if (proValue.Equals(Resources.StringLookup.Get(1826)))
                                    {
                                        row[pro.Name] = Resources.StringLookup.Get(1832);
                                    }
                                    else if (proValue.Equals(Resources.StringLookup.Get(1844)))
                                    {
                                        row[pro.Name] = Resources.StringLookup.Get(1850);
                                    }
                                }
                                else
                                {
                                    // All other values are stored through ToString, with null
                                    // written as the empty string rather than DBNull.
                                    row[pro.Name] = proValue == null ? string.Empty : proValue.ToString();
                                }
                            }
                        }

                        dt.Rows.Add(row);
                    }
                    return dt;
                }
                else if (CargoOrProduct == 1)//货类直接导出
                {
                    DataTable dt = new DataTable();
                    // Cargo mode takes its columns from the Cargo entity dictionary, with backup9
                    // and storageType removed.
                    Dictionary<string, Dictionary<string, string>> dict = new BatchModifying().LoadEntitiesDictionary("Cargo", "columnText");
                    if (dict.ContainsKey("backup9"))//排除掉商超码
                        dict.Remove("backup9");
                    if (dict.ContainsKey("storageType"))
                    {
                        dict.Remove("storageType");
                    }
                    foreach (string editTableColumnName in dict.Keys)//将源表中修改列填充到指定表格中来
                    {
                        // Only entries whose displayInDataGrid text is exactly "True" become
                        // columns, so every entry must carry that key. Columns are not checked
                        // against the element's properties, so a column with no matching property
                        // stays empty in every row.
                        if (dict[editTableColumnName]["displayInDataGrid"].Equals("True"))
                        {
                            dt.Columns.Add(editTableColumnName, typeof(string));
                            dt.Columns[editTableColumnName].Caption = dict[editTableColumnName]["columnText"];
                        }
                    }
                    for (int i = 0; i < list.Count; i++)
                    {
                        DataRow dr = dt.NewRow();
                        foreach (var pro in propertys)
                        {
                            if (dt.Columns.Contains(pro.Name))
                            {
                                var proValue = pro.GetValue(list[i], null);
                                // The raw value is stored first and converted by the string
                                // column. For DateTime properties, the next check overwrites it
                                // with yyyy-MM-dd text, so the two checks must stay in this order.
                                dr[pro.Name] = proValue;
                            }
                            if (dt.Columns.Contains(pro.Name) && pro.PropertyType.Name == "DateTime")
                            {
                                DateTime date = Convert.ToDateTime(pro.GetValue(list[i], null));
                                dr[pro.Name] = date.ToString("yyyy-MM-dd");
                            }
                        }
                        dt.Rows.Add(dr);
                    }
                    return dt;
                }
                else if (CargoOrProduct == 4)//料件项下导出
                {
                    DataTable dt = new DataTable();
                    // Product mode uses the Product dictionary, the same displayInDataGrid filter
                    // and the same value copying as Cargo mode. It removes no keys, so backup9 and
                    // storageType appear if the dictionary marks them for display.
                    Dictionary<string, Dictionary<string, string>> dict = new BatchModifying().LoadEntitiesDictionary("Product", "columnText");

                    foreach (string editTableColumnName in dict.Keys)//将源表中修改列填充到指定表格中来
                    {
                        if (dict[editTableColumnName]["displayInDataGrid"].Equals("True"))
                        {
                            dt.Columns.Add(editTableColumnName, typeof(string));
                            dt.Columns[editTableColumnName].Caption = dict[editTableColumnName]["columnText"];
                        }
                    }
                    for (int i = 0; i < list.Count; i++)
                    {
                        DataRow dr = dt.NewRow();
                        foreach (var pro in propertys)
                        {
                            if (dt.Columns.Contains(pro.Name))
                            {
                                var proValue = pro.GetValue(list[i], null);
                                dr[pro.Name] = proValue;
                            }
                            if (dt.Columns.Contains(pro.Name) && pro.PropertyType.Name == "DateTime")
                            {
                                DateTime date = Convert.ToDateTime(pro.GetValue(list[i], null));
                                dr[pro.Name] = date.ToString("yyyy-MM-dd");
                            }
                        }
                        dt.Rows.Add(dr);
                    }
                    return dt;
                }
                else
                {
                    // Any mode other than 1 to 4 is handled by ToDesignateTable_Jkbgd with the
                    // list alone; designateTable is not passed on.
                    return ToDesignateTable_Jkbgd(list);
                }     
            }

            return designateTable;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable GetDownloadTemplate(Dictionary<string, Dictionary<string, string>> cargoDictionary)
        {
            // Builds a captioned template table from cargoDictionary. A key becomes a string
            // column only if CustomsDeclarationForExport has a property of that name and the key
            // is not excluded. Column order follows the dictionary keys, and each caption is the
            // entry's columnText.
            var propertys = typeof(CustomsDeclarationForExport).GetProperties();
            // The exclusions are five lookup texts plus backup9 and storageType, the two keys that
            // Cargo mode in ToDesignateTable also removes. One of the five is the same 1780 entry
            // whose values ToDesignateTable translates.
            string[] excludesColumn = new string[] { Resources.StringLookup.Get(1860), Resources.StringLookup.Get(1872), Resources.StringLookup.Get(1886), Resources.StringLookup.Get(1780), Resources.StringLookup.Get(1898), "backup9", "storageType" };
            DataTable result = new DataTable();
            string[] columsList = propertys.Select(pro => pro.Name).ToArray();
            foreach (string editTableColumnName in cargoDictionary.Keys)
            {
                if (!excludesColumn.Contains(editTableColumnName) && columsList.Contains(editTableColumnName))
                {
                    result.Columns.Add(editTableColumnName, typeof(string));
                    result.Columns[editTableColumnName].Caption = cargoDictionary[editTableColumnName]["columnText"];
                }
            }
            // The returned table has columns only and no rows.
            return result;
        }
        /// <summary>
        /// 归并表头创建
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> CreateJkbgdHeader()
        {
            // Returns 49 header texts taken from fixed lookup entries. The order of the Add calls
            // is the order of the list, so inserting or moving one shifts every later header
            // position. A new list is built on each call, so a caller's changes to it do not carry
            // over to later calls.
            List<string> dx = new List<string>();
            dx.Add(Resources.StringLookup.Get(1910));
            dx.Add(Resources.StringLookup.Get(1922));
            dx.Add(Resources.StringLookup.Get(1932));
            dx.Add(Resources.StringLookup.Get(1944));
            dx.Add(Resources.StringLookup.Get(1960));
            dx.Add(Resources.StringLookup.Get(1976));
            dx.Add(Resources.StringLookup.Get(1988));
            dx.Add(Resources.StringLookup.Get(2000));
            dx.Add(Resources.StringLookup.Get(2012));
            dx.Add(Resources.StringLookup.Get(2024));
            dx.Add(Resources.StringLookup.Get(2036));
            dx.Add(Resources.StringLookup.Get(2050));
            dx.Add(Resources.StringLookup.Get(2062));
            dx.Add(Resources.StringLookup.Get(2074));
            dx.Add(Resources.StringLookup.Get(2090));
            dx.Add(Resources.StringLookup.Get(2102));
            dx.Add(Resources.StringLookup.Get(2118));
            dx.Add(Resources.StringLookup.Get(2134));
            dx.Add(Resources.StringLookup.Get(2148));
            dx.Add(Resources.StringLookup.Get(2162));
            dx.Add(Resources.StringLookup.Get(2176));
            dx.Add(Resources.StringLookup.Get(2190));
            dx.Add(Resources.StringLookup.Get(2208));
            dx.Add(Resources.StringLookup.Get(2226));
            dx.Add(Resources.StringLookup.Get(2244));
            dx.Add(Resources.StringLookup.Get(2258));
            dx.Add(Resources.StringLookup.Get(2270));
            dx.Add(Resources.StringLookup.Get(2278));
            dx.Add(Resources.StringLookup.Get(2290));
            dx.Add(Resources.StringLookup.Get(2302));
            dx.Add(Resources.StringLookup.Get(2314));
            dx.Add(Resources.StringLookup.Get(2326));
            dx.Add(Resources.StringLookup.Get(2338));
            dx.Add(Resources.StringLookup.Get(2350));
            dx.Add(Resources.StringLookup.Get(2362));
            dx.Add(Resources.StringLookup.Get(2370));
            dx.Add(Resources.StringLookup.Get(2382));
            dx.Add(Resources.StringLookup.Get(2390));
            dx.Add(Resources.StringLookup.Get(2406));
            dx.Add(Resources.StringLookup.Get(2418));
            dx.Add(Resources.StringLookup.Get(2430));
            dx.Add(Resources.StringLookup.Get(2442));
            dx.Add(Resources.StringLookup.Get(2454));
            dx.Add(Resources.StringLookup.Get(2466));
            dx.Add(Resources.StringLookup.Get(2478));
            dx.Add(Resources.StringLookup.Get(2490));
            dx.Add(Resources.StringLookup.Get(2502));
            dx.Add(Resources.StringLookup.Get(2514));
            dx.Add(Resources.StringLookup.Get(2526));
            return dx;
        }
    }
}
