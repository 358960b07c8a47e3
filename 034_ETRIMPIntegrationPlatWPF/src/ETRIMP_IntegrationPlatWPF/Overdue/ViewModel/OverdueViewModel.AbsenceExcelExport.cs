/*
 * Exports the currently selected records to Excel, keeps the selection in step with the checkbox
 * states of the right-hand list, fills display remarks on entities, and checks for records with a
 * non-empty logid before calling VIq6FR3dOdQ. SelectedCustomsCollectionWuxx writes checked items
 * into SelectedDC under a key taken from each item. Export2Excel reads only SelectedDC, so the
 * selection must be synced first for new checks to be exported. Export2Excel builds an empty
 * DataTable whose columns come from GetColumnDic, then hands that table and the selected entities
 * to a DataExportVM chosen by _businessType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using ElraDor.Helper;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using ETRIMP_Common;
using System.Data;
using Entities.PlatFormEntities;
using ElraDor.WPFWindow;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public partial class OverdueViewModel : ObservableObject
    {
        /// <summary>
        /// 导出excel文件
        /// </summary>
        private void Export2Excel()
        {
            try
            {
                // Guard for an empty selection: a message is shown and the method returns before
                // any export window is created.
                if (SelectedDC == null || SelectedDC.Count() == 0)
                {
                    ETRIMP_MessageBoxWPF.Show("请选择要打印的香烟");
                    return;
                }
                // The window is created up front; each switch branch casts its DataContext back to
                // DataExportVM to load data before ShowDialog at the end.
                WinDataExport winDataExport = new WinDataExport()
                {
                    DataContext = new DataExportVM()
                };
                DataTable dtSource = new DataTable();
                Dictionary<string, string> tableHeader = new Dictionary<string, string>();//表头
                List<string> impField = new List<string>() ;//判定不需要导入的字段
                // Keys are entity property names and values are display captions, taken from the
                // entity configuration for _tableName.
                tableHeader = GetColumnDic(_tableName);
                List<string> groupTitle = null;
                // Only 溯源台账 sets group titles; every other branch that passes groupTitle passes
                // null.
                switch (_businessType)
                {
                    case "溯源台账":
                        groupTitle = new List<string>() { "基本信息", "请假", "旷工" };
                        break;
                }
                // The early return guarantees a non-empty selection here, so the else branch runs
                // and 序号 is the only column left out.
                if (SelectedDC.Count() == 0)
                    impField = IsNotImportField(_businessType);
                else
                    impField.Add("序号");

                // Each remaining header becomes one column, with the property name as ColumnName
                // and the caption as Caption; the table stays empty, so only its column layout is
                // passed on.
                foreach (KeyValuePair<string, string> headItem in tableHeader)
                {
                    if (!impField.Contains(headItem.Key))
                    {
                        DataColumn dcId = new DataColumn();
                        dcId.ColumnName = headItem.Key;
                        dcId.Caption = headItem.Value;
                        dtSource.Columns.Add(dcId);
                    }
                }
                
                // Each case chooses the export title, the column configuration (an EntityXml entry
                // or _columnSettings) and optional sheet, summary and group lists; a business type
                // matching no case exports nothing, yet the window still opens.
                switch (_businessType)
                {
                    case "请假旷工":
                        Dictionary<string, string> frozenRows = new Dictionary<string, string>() { { "DataExportVM/DC", "Sheet1,start,end" } };
                        ((DataExportVM)winDataExport.DataContext).WPF_DataExport("请假旷工", SelectedDC.Values.ToList(), dtSource, DradaZo.OSSParam.EntityXml["请假旷工"], new List<string>() { "表格" }, frozenRows, null);
                        break;
                    case "血样未检":
                        ((DataExportVM)winDataExport.DataContext).WPF_DataExport("血样未检", SelectedDC.Values.ToList(), dtSource, DradaZo.OSSParam.EntityXml["血样未检"], null, null, new List<string>() { "序号" });
                        break;
                    case "申请人员":
                        ((DataExportVM)winDataExport.DataContext).WPF_DataExport("抽检申请人员", SelectedDC.Values.ToList(), dtSource, _columnSettings, null, null, groupTitle);
                        break;
                    case "样品台账":
                        // Counts are joined as "/key:value" pairs, e.g. {"A":"3","B":"5"} gives
                        // "/A:3/B:5"; a null dictionary gives an empty string.
                        Dictionary<string, string> dicYangPinSum = rk462AfEx4S.GetYqyyDic();
                        StringBuilder yangpinInfo = new StringBuilder();
                        if (dicYangPinSum != null)
                        {
                            foreach (var pincount in dicYangPinSum)
                            {
                                yangpinInfo.Append(string.Format("/{0}:{1}", pincount.Key, pincount.Value));
                            }
                        }
                        Dictionary<string, string> dicyq = new Dictionary<string, string>() { { "DataExportVM/DC", yangpinInfo.ToString() } };
                        ((DataExportVM)winDataExport.DataContext).WPF_DataExport("疫情样品汇总", SelectedDC.Values.ToList(), dtSource, DradaZo.OSSParam.EntityXml["样品台账"], new List<string>() { "python样品台账" }, dicyq, null);
                        break;
                    case "不在生活":
                        // Same "/key:value" summary format as the 样品台账 branch, with counts read
                        // from OverDueLogic.
                        Dictionary<string, string> dicBnshSum = new OverDueLogic().GetBnshDic();
                        StringBuilder BnshInfo = new StringBuilder();
                        if (dicBnshSum != null)
                        {
                            foreach (var pincount in dicBnshSum)
                            {
                                BnshInfo.Append(string.Format("/{0}:{1}", pincount.Key, pincount.Value));
                            }
                        }
                        Dictionary<string, string> dicbnsh = new Dictionary<string, string>() { { "DataExportVM/DC", BnshInfo.ToString() } };
                        ((DataExportVM)winDataExport.DataContext).WPF_DataExport("urine_bnsh", SelectedDC.Values.ToList(), dtSource, _columnSettings, null, dicbnsh, groupTitle);
                        break;
                    case "阳性人员":
                        ((DataExportVM)winDataExport.DataContext).WPF_DataExport("抽检阳性人员", SelectedDC.Values.ToList(), dtSource, _columnSettings, null, null, groupTitle);
                        break;
                    case "留样信息":
                        ((DataExportVM)winDataExport.DataContext).WPF_DataExport("没有留样的送检人员", SelectedDC.Values.ToList(), dtSource, _columnSettings, null, null, groupTitle);
                        break;
                    case "溯源台账":
                        ((DataExportVM)winDataExport.DataContext).WPF_DataExport("溯源台账", SelectedDC.Values.ToList(), dtSource, _columnSettings, null, null, groupTitle);
                        break;
                    default:break;
                }
                // Modal, so Export2Excel returns only after the window is closed.
                winDataExport.ShowDialog();
            }
            catch (Exception ex)
            {
                // Errors, including a duplicate key from GetColumnDic, are logged and swallowed;
                // if one occurs before this point, no window is shown.
                Log4netHelper.LogError(ex, "系统错误");
            }
        }

        /// <summary>
        /// 根据实体名获得实体对应的excel中的列名和列名对应的中文名
        /// </summary>
        /// <param name="outModelType"></param>
        private Dictionary<string, string> GetColumnDic(string outModelType)
        {
            // The configuration is a map of field entries, each entry itself a name-value
            // dictionary.
            Dictionary<string, Dictionary<string, string>> dic = OSSParam.EntityXml[outModelType];
            Dictionary<string, string> dicResult = new Dictionary<string, string>();

            if (dic != null)
            {
                // Only entries with exactly three keys whose exportOrImport equals "1" become
                // columns; any other entry is skipped.
                var query = from cells in dic.Values where cells.Count == 3 && cells["exportOrImport"] == "1" select cells;

                foreach (var elem in query)
                {
                    // Dictionary.Add throws on a repeated propertyName, which surfaces in the
                    // caller's catch block.
                    dicResult.Add(elem["propertyName"], elem["fieldName"]);
                }
            }

            // A null configuration yields an empty dictionary, so the export table then has no
            // columns.
            return dicResult;
        }

        /// <summary>
        /// 加载选中的对象的集合
        /// </summary>
        public void SelectedCustomsCollectionWuxx()
        {
            try
            {
                if (WuxxInfoRightList != null && WuxxInfoRightList.Count() > 0)
                {
                    bool isContained = false;
                    string customsId = string.Empty;
                    foreach (var wuxx in WuxxInfoRightList)
                    {
                        // The key is the value returned by GetObjectProperty, cast to string; the
                        // cast throws if it is another type.
                        customsId = (string)GetObjectProperty(wuxx);
                        isContained = false;
                        if (SelectedDC.Keys.Contains(customsId))
                        {
                            isContained = true;
                        }

                        // Four cases: present and checked is replaced, present and unchecked is
                        // removed, absent and checked is added, absent and unchecked is ignored.
                        // Keys not in the current list stay selected.
                        if (isContained)
                        {
                            if (wuxx.IsChecked)
                                SelectedDC[customsId] = wuxx;
                            else
                                SelectedDC.Remove(customsId);
                        }
                        else if (wuxx.IsChecked)
                        {
                            SelectedDC.Add(customsId, wuxx);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged with the business type and the partial sync is kept.
                Log4netHelper.LogError(ex, "获取选中的对象的集合失败" + _businessType);
            }
        }

        /// <summary>
        /// 拼接导出信息
        /// </summary>
        /// <param name="verifyItem"></param>
        private void DealRegionShowWuXX(Entities.ParentClass verifyItem)
        {
            WuXXInfoEntity vif_Wx;
            XXCXEntity vif_dj;
            switch (_businessType)
            {
                case "请假旷工":
                    // The cast throws if the item is not a WuXXInfoEntity; XKLX is copied into
                    // XKLX_W before the remark is set.
                    vif_Wx = (WuXXInfoEntity)verifyItem;
                    vif_Wx.XKLX_W = vif_Wx.XKLX;
                    // Any value other than 是 or 停航 leaves remarks unchanged.
                    if (vif_Wx.whether_package == "是")
                        vif_Wx.remarks = "包";
                    else if (vif_Wx.whether_package == "停航")
                        vif_Wx.remarks = "停";
                    break;
                case "血样未检":
                    vif_dj = (XXCXEntity)verifyItem;
                    // Unlike 请假旷工, every value other than 是, including null, is marked 停 in both
                    // fields.
                    if (vif_dj.whether_package == "是")
                    {
                        vif_dj.remarks = "包";
                        vif_dj.wuXZBS = "包";
                    }
                    else
                    {
                        vif_dj.remarks = "停";
                        vif_dj.wuXZBS = "停";
                    }
                    break;
            }
        }

        /// <summary>
        /// 判断集合中是否存在需要处理的数据
        /// </summary>
        private void CheckSelectionWuxx()
        {
            try
            {
                if (WuxxInfoRightList != null && WuxxInfoRightList.Count() > 0)
                {
                    // The property is looked up on the first item's runtime type, so all items are
                    // assumed to share that type.
                    Type defaultIEntityType = WuxxInfoRightList.First().GetType();
                    // If the type has no logid property this is null and the count below throws,
                    // which the catch block logs.
                    PropertyInfo logidProperty = defaultIEntityType.GetProperty("logid");

                    // True when at least one item has a non-empty logid; the cast requires logid
                    // to be a string.
                    bool isExistence = WuxxInfoRightList.Count(w => !string.IsNullOrEmpty((string)logidProperty.GetValue(w, null))) > 0;
                    if (isExistence)
                    {
                        // Called only when some item has a logid; otherwise the user is warned and
                        // nothing is processed.
                        VIq6FR3dOdQ();
                    }
                    else
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "请选择需要处理的数据", ETRIMP_MessageBoxCaption.Tips, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    }
                }
                else
                {
                    // Shown for both a null list and an empty one.
                    ETRIMP_MessageBoxWPF.Show(null, "检查集合为空", ETRIMP_MessageBoxCaption.Tips, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                Log4netHelper.LogError(ex, "系统错误");
            }
        }
    }
}
