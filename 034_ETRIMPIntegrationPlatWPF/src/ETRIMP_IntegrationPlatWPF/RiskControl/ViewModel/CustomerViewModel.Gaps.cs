/*
 * Adds to the customer page's view model the handlers its commands call, the counters shown after
 * risk checks, the sidebar condition items and a few helpers. Most command handlers pass the
 * calling window straight on to a worker method such as Detection, Declaration or UpdateRiskInfo.
 * Adding to the blacklist, refreshing and reporting a relation result follow one pattern. They act
 * first, then clear the ticked rows, empty DeclarationsCollection and query again. The alarm
 * helpers write risk flags straight to the database with parameterised statements, and
 * ParentClassIdentity reads any record's primary key as an int.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ElraDor.Model;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using Entities;
using Entities.WM.RiskControlEntities;
using Entities.WM.WZFEntities;
using ETRIMP_Common;
using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 客户档案页：各部分调用而无处声明的成员（命令处理、统计计数、侧边栏条件项）
    /// </summary>
    public partial class CustomerViewModel
    {
        #region 风险统计计数（SearchRiskInfo / UpdateRiskInfo）
        private int customerCount;   // 涉及客户数
        private int warningCustomerCount;   // 预警客户数
        private int productCount;   // 涉及产品数
        private int warningProductCount;   // 预警产品数
        private string statisticsText; // 统计说明
        #endregion

        #region 侧边栏条件项
        /// <summary>
        /// Readonly and created once per view model, so the sidebar keeps the same item objects
        /// across queries.
        /// </summary>
        private readonly ListBoxItemClickWPF generalQueryItem = new ListBoxItemClickWPF("generalQuery");
        private readonly ListBoxItemClickWPF enterpriseNameItem = new ListBoxItemClickWPF("Khmc");
        private readonly ListBoxItemClickWPF creditCodeItem = new ListBoxItemClickWPF("Nsrdjh");
        private readonly ListBoxItemClickWPF manufacturerItem = new ListBoxItemClickWPF("Scqy");
        private readonly ListBoxItemClickWPF declaringAuthorityItem = new ListBoxItemClickWPF("Sbjg");
        private readonly ListBoxItemClickWPF customerNameItem = new ListBoxItemClickWPF("Khmc");

        /// <summary>条件项显示文字：标题 + 值</summary>
        private static string CreateTextBlockText(string caption, string value)
        {
            // The two parts are joined with nothing between them, so the caption must carry its
            // own separator.
            return caption + value;
        }

        private static string GetItemShowText(ListBoxItemClickWPF item)
        {
            return item.ShowText;
        }

        /// <summary>查询前把侧边栏条件写入查询字典</summary>
        private void InitQueryCondition()
        {
            SetQueryDicCondition();
        }
        #endregion

        #region 列名（高级查询去除的交易列）
        /// <summary>
        /// Under the WZFX_HP transaction each column key maps to the same column name, so a lookup
        /// by key returns the key itself.
        /// </summary>
        private const string TransactionName = "WZFX_HP";
        private const string Cs_Column_Name = "name";
        private const string Cs_Column_SPBHH = "spbhh";
        private const string Cs_Column_SPBM = "spbm";
        private const string Cs_Column_SPMC = "spmc";
        private const string Cs_Column_ItemAppearanceSize = "ggxh";
        /// <summary>交易名 -> (列键 -> 列表列名)</summary>
        private static readonly Dictionary<string, Dictionary<string, string>> TransactionAttribute = new Dictionary<string, Dictionary<string, string>>
        {
            { TransactionName, new Dictionary<string, string>
                {
                    { Cs_Column_Name, Cs_Column_Name },
                    { Cs_Column_SPBHH, Cs_Column_SPBHH },
                    { Cs_Column_SPBM, Cs_Column_SPBM },
                    { Cs_Column_SPMC, Cs_Column_SPMC },
                    { Cs_Column_ItemAppearanceSize, Cs_Column_ItemAppearanceSize }
                }
            }
        };
        #endregion

        #region 命令处理
        private void MenuCommandMethod(TreeViewItem item)
        {
            MenuLoaded(item);
        }

        private void UpdRiskInfoMethod(MetroWindow window)
        {
            UpdateRiskInfo(window);
        }

        /// <summary>加入黑名单：选中客户写入黑名单表后重查</summary>
        private void AddHMDMethod(MetroWindow window)
        {
            // With nothing ticked, a tip is shown and no statement runs.
            if (SelectedDC == null || SelectedDC.Count == 0)
            {
                ETRIMP_MessageBoxWPF.Show(window, "请选择数据！", ETRIMP_MessageBoxCaption.温馨提示);
                return;
            }
            // The list is cleared and reloaded only when UserDefineExecuteSQL reports success. On
            // failure, the ticked rows and the current list stay as they are.
            if (UserDefineExecuteSQL())
            {
                ClearCheckBox();
                DeclarationsCollection.Clear();
                QueryData();
            }
        }

        private void DeleteHMDMethod(MetroWindow window)
        {
            Delete(window);
        }

        private void InformationDetectMethod(MetroWindow window)
        {
            Detection(window);
        }

        /// <summary>生成备案：检测后打开备案窗口（Detection 在检测确认后打开 FTCSCreateRecord）</summary>
        private void CreatBAMethod(MetroWindow window)
        {
            Detection(window);
        }

        private void WpfDown()
        {
            Abstract();
        }

        private void DeclareMethod(MetroWindow window)
        {
            Declaration(window);
        }

        private void PrintMethod(MetroWindow window)
        {
            Print(window);
        }

        private void FeedBackMethod()
        {
            GotoAuditingFeedback();
        }

        /// <summary>撤销申报: the first commit's ReRequestPayment (M .RelationUpdates) checks the ticked rows and takes their sq_date</summary>
        private void CxDeclareMethod(MetroWindow window)
        {
            ReRequestPayment(window);
        }

        /// <summary>转为中山国货核：UpdateH2007Relation 确认后由 ZhuanZSGhs 转入</summary>
        private void ZhuanZSGhsMethod(MetroWindow window)
        {
            UpdateH2007Relation(window);
        }

        private void GhsUpdateMethod(MetroWindow window)
        {
            UpdateGhs(window);
        }
        #endregion

        #region 预警
        /// <summary>客户预警：风险客户写入预警标记（带参数的语句直接执行，不进语句列表）</summary>
        private void AddCustomerAlarm(List<string> sqls, RiskInfo info, bool isGhs)
        {
            // Only rows marked "是" that have a non-empty nsrdjNo are written; all others return
            // without touching the database.
            if (info.IsRisky != "是" || string.IsNullOrEmpty(info.nsrdjNo))
                return;
            // isGhs picks the table: ghs when true, gou_ghs otherwise. gzjb and djyy are sent as
            // parameters, with null becoming empty text, and every row with that nsrdj_no is
            // updated.
            new EvmeBex.DataOperate().SqlExecuteNonQuery("update " + (isGhs ? "ghs" : "gou_ghs") + " set gzjb=?, djyy=? where nsrdj_no=?",
                new[] { info.gzjb ?? string.Empty, info.djyy ?? string.Empty, info.nsrdjNo });
        }

        /// <summary>产品预警：风险商品写入预警标记（带参数的语句直接执行，不进语句列表）</summary>
        private void AddProductAlarm(List<string> sqls, RiskInfo info, bool isGou)
        {
            if (info.IsRisky != "是" || string.IsNullOrEmpty(info.cmcode))
                return;
            // isGou true writes gou_ghs_cpxx and false writes ghs_cpxx. Every product row with
            // this cmcode gets the same gzjb and djyy.
            new EvmeBex.DataOperate().SqlExecuteNonQuery("update " + (isGou ? "gou_ghs_cpxx" : "ghs_cpxx") + " set gzjb=?, djyy=? where cmcode=?",
                new[] { info.gzjb ?? string.Empty, info.djyy ?? string.Empty, info.cmcode });
        }

        private void CountCustomerAlarm(RiskInfo info)
        {
            AddRiskyCount(info);
        }

        private void CountProductAlarm(RiskInfo info)
        {
            AddOtherRiskyCount(info);
        }
        #endregion

        #region 提示文字（.RiskInfoAndImport 以 WPFWindow.X 取用）
        /// <summary>
        /// Inside CustomerViewModel this nested name hides the namespace of the same name, so
        /// WPFWindow.X here resolves to these constants.
        /// </summary>
        private static class WPFWindow
        {
            public const string Window_NoSelectDataTip = "请选择数据！";
            public const string Window_DelStr = "确定删除选中的数据吗？";
            public const string Window_DelError = "删除失败！";
            public const string Window_ExportOK = "导出成功！";
            public const string Window_ExportError = "导出失败！";

            public static class ETRIMP_MessageBoxCaption
            {
                /// <summary>
                /// Fully qualified because the enclosing nested class has the same name; the
                /// constant only re-exposes the library value.
                /// </summary>
                public const ElraDor.WPFWindow.ETRIMP_MessageBoxCaption 标准提示信息 = ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.标准提示信息;
            }
        }

        /// <summary>客户数据来源（菜单标记）</summary>
        private enum DataSourceEnum
        {
            HXR,
            GHS,
            HDGS
        }
        #endregion

        #region 其他
        /// <summary>导出列属性按列表显示顺序（DeclarationColumns）重排，其余列随后</summary>
        private void SortExportColumns()
        {
            // Nothing is reordered unless both dictionaries exist.
            if (EntityAttribute == null || DeclarationColumns == null)
                return;
            // Columns shown in the list sort by their position in DeclarationColumns. All others
            // get int.MaxValue and, because OrderBy is stable, keep their relative order after
            // them. With display order b, a and attributes a, c, b, the result is b, a, c.
            List<KeyValuePair<string, Dictionary<string, string>>> ordered = EntityAttribute
                .OrderBy(a => DeclarationColumns.ContainsKey(a.Key) ? DeclarationColumns.Keys.ToList().IndexOf(a.Key) : int.MaxValue)
                .ToList();
            // The dictionary is cleared and refilled in place rather than replaced, so other
            // holders of this same dictionary see the new order.
            EntityAttribute.Clear();
            ordered.ForEach(a => EntityAttribute.Add(a.Key, a.Value));
        }

        /// <summary>委托成员行：补齐显示用的委托编号</summary>
        private void bind(wtdb_info info)
        {
            // Only an empty DBTSBH is filled, from the record's key; an existing value is kept.
            if (string.IsNullOrEmpty(info.DBTSBH))
                info.DBTSBH = info.GetKey();
        }

        private RiskControlViewModel GetMenuContainer()
        {
            // Returns the shared RiskControlViewModel instance rather than a new one.
            return RiskControlViewModel.Instence;
        }

        private bool DeleteDataSucceeded()
        {
            // Success means at least one row was affected; a count of 0 counts as failure.
            return DeleteData() > 0;
        }

        private void ErrorCatching(Exception ex, string text)
        {
            // The log is written on the calling thread, and only the message box is marshalled,
            // synchronously, to the UI thread.
            CommonFunctions.WriteExceptionLog(ex, text);
            Application.Current.Dispatcher.Invoke(new Action(() =>
                ETRIMP_MessageBoxWPF.Show(null, text, ETRIMP_MessageBoxCaption.Error, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK)));
        }

        /// <summary>待复制的数据表含该列（第二个表只取最大时间，不参与判断）</summary>
        private static bool IsColumnExist(string column, DataTable source, DataTable timeTable)
        {
            return source != null && source.Columns.Contains(column);
        }

        private void Refresh()
        {
            // Same order as after a blacklist add: the selection first, then the list, then the
            // reload.
            ClearCheckBox();
            DeclarationsCollection.Clear();
            QueryData();
        }

        private void DoubleClickOpenChildForm(object parentWindow, bool isView)
        {
            OpenUpdateForm(parentWindow, isView);
        }

        private void ShowRelationResult(bool flag, string message)
        {
            // The wait indicator is switched off before either message appears. A null or empty
            // message falls back to a generic failure text.
            WaitImg = false;
            if (flag)
                ETRIMP_MessageBoxWPF.Show(null, "操作成功！", ETRIMP_MessageBoxCaption.温馨提示);
            else
                ETRIMP_MessageBoxWPF.Show(null, string.IsNullOrEmpty(message) ? "操作失败！" : message, ETRIMP_MessageBoxCaption.温馨提示);
        }

        private void ShowGhsResult(bool flag, string message)
        {
            ShowRelationResult(flag, message);
        }
        #endregion
    }

    /// <summary>the record's numeric identity that the customer page's add result reads (not 0: the record was saved): its
    /// primary key value as a number, 0 while it has none (an extension, so 012's own ID names over the invoice rows stay as they are)</summary>
    public static class ParentClassIdentity
    {
        /// <summary>
        /// Uses C# extension members, so ID reads like a property on any ParentClass.
        /// </summary>
        extension(ParentClass entity)
        {
            // Reads the primary key property by reflection through GetPrimaryKeyName, converts it
            // to text and parses it. A null, non-numeric or out-of-range key gives 0, so "42"
            // gives 42 and "A01" gives 0.
            public int ID { get { int id; return int.TryParse(Convert.ToString(entity.GetType().GetProperty(entity.GetPrimaryKeyName()).GetValue(entity, null)), out id) ? id : 0; } }
        }
    }
}
