/*
 * Sets up the filter fields, filter columns and grid column for the HZ query screen, and fetches
 * one page of rows whose entity type depends on SelectTag. InputCollection turns the user's filter
 * texts into a condition string. QueryExecuteData passes that string to the data layer along with
 * the page size and page number. For one tag value, fetching a page also loads the detail lines of
 * the first row and marks them all selected by calling IfAllhzdSelectMethod(true).
 */
namespace LannoRel.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows.Data;
    using ETRIMP_Common;
    using ElraDor.Helper;
    using ElraDor.ResourceDic.DataGridColumns;
    using SeldaLix;
    using Entities;
    using Entities.WM.RiskControlEntities;
    using Action = System.Action;

    /// <summary>
    /// 报关单查询
    /// </summary>
    public partial class InvoiceNotificationHZQueryViewModel : ObservableObject
    {
        /// <summary>
        /// 清空查询条件
        /// </summary>
        private void InitialQueryValue()
        {
            // Resets every filter input, both the text fields and the nullable selection and date
            // fields, so the next query starts with no leftover conditions.
            this.Name = "";
            // 【清单申报表头】清单编码
            this.kp_tzd_no = "";
            // 【清单申报表头】备案号
            this.nsrdj_no = "";
            // 【清单申报表头】申报年月
            this.ck_ym = "";
            // 【清单申报表头】发票代码
            this.fp_dm = "";
            // 【清单申报表头】发票号码
            this.fp_no = "";
            // 【清单申报表头】商品编码
            this.cmcode = "";
            // 【清单申报表头】选择的商品编码
            this.CmcodeSelectedItem = null;
            // 【清单申报表头】合同号
            this.xmht_no = "";
            // 【申报汇总单表头】清单汇总单编码
            this.kp_hzd_no = "";
            // 【申报汇总单表头】纳税人(购方)名称
            this.Zzdj = null;
            // 【申报汇总单表头】纳税人(供方)名称
            this.Rzdj = null;
            // 【申报汇总单表头】申报汇总单编号
            this.sdhz = null;
            // 【申报汇总单表头】开票日期
            this.kphzdrq = null;
            // 【发票单表头】三合协议编码（以后增加的发票的单证号码）
            this.xsht_no = "";
            // 【发票单表头】开票日期
            this.kprq = null;
        }


        /// <summary>
        /// 获取表字段集合
        /// </summary>
        private bool GetListBoxColumn()
        {
            // 所有属性实体
            this.entityProperty = this._bizLogic.GetEntityProperty(StringResourceHelper.Get(562));
            // A null property set means the entity metadata could not be loaded, so the method
            // returns false before anything is added to QueryColumns.
            if (this.entityProperty == null)
            {
                return false;
            }

            // Each call registers a caption resource paired with a field resource. InputCollection
            // later hands QueryColumns to AdvancedFilter, which turns the filter texts into
            // conditions.
            this.QueryColumns.Add(StringResourceHelper.Get(2238), StringResourceHelper.Get(5028));

            this.QueryColumns.Add(StringResourceHelper.Get(2252), StringResourceHelper.Get(5040));

            // The field resource registered here is the same value InputCollection compares
            // against, so filters on this column bypass AdvancedFilter and are formatted there
            // directly.
            this.QueryColumns.Add(StringResourceHelper.Get(5052), StringResourceHelper.Get(5070));

            this.QueryColumns.Add(StringResourceHelper.Get(5086), StringResourceHelper.Get(5108));

            this.QueryColumns.Add(StringResourceHelper.Get(4926), StringResourceHelper.Get(4948));

            this.QueryColumns.Add(StringResourceHelper.Get(5120), StringResourceHelper.Get(5138));

            return true;
        }



        /// <summary>
        /// 为DataGrid设置列
        /// </summary>
        private void SetDataGridColumns()
        {
            // The check box column binds each row's selection flag two-way and updates on every
            // change. Its header binds to a property of this view model, so ticking the header can
            // select or clear every row.
            var checkBox = new DefinedDataGridCheckBoxColumn();
            
            //绑定数据行的全选取消事件
            var checkout = new Binding(StringResourceHelper.Get(598));
            checkout.Mode = BindingMode.TwoWay;
            checkout.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            checkout.ValidatesOnDataErrors = true;
            checkBox.Binding = checkout;

            //绑定表头的全选取消事件
            var checkroot = new Binding(StringResourceHelper.Get(106));
            // The header has no row item behind it, so its binding source is set to this view
            // model explicitly.
            checkroot.Source = this;
            checkBox.HeaderBinding = checkroot;
            checkBox.CheckAll = this.CheckAll;
            GridColumnsCollection.Add(checkBox);

        }
        /// <summary>
        /// 操作【单证归集相关】界面中的弹出界面
        /// </summary>
        private void DataOperate(string tableName = "ghs")
        {
            // An existing dictionary is emptied rather than replaced, so anything already holding
            // shownColumns sees the cleared instance.
            if (this.shownColumns != null)
            {
                this.shownColumns.Clear();
            }
            else
            {
                this.shownColumns = new Dictionary<string, string>();
            }
            // Columns are read for the given table, ghs by default. A null result ends the method
            // after shownColumns has been cleared, leaving DeclarationColumns untouched.
            this.entityColumns = this._bizLogic.GetEntityColums(this.entityProperty, tableName, true);
            if (this.entityColumns == null)
            {
                return;
            }
            foreach(var key in this.entityColumns.Keys)
            {
                // Only columns whose flag field equals one resource value are added, keyed by the
                // string form of one field with another field as the value. DeclarationColumns is
                // not cleared first, so each call adds to what is already there.
                if (this.entityColumns[key][StringResourceHelper.Get(618)].Equals(StringResourceHelper.Get(640)))
                {
                    this.DeclarationColumns.Add(this.entityColumns[key][StringResourceHelper.Get(652)].ToString(), this.entityColumns[key][StringResourceHelper.Get(664)]);
                }
            }
        }
        /// <summary>
        /// 获取当前页的列
        /// </summary>
        private ObservableCollection<ParentClass> QueryExecuteData(string strWhere, int pageSize, int currentPage, out int displayCount)
        {
            // displayCount stays 0 whenever no paged query runs, for example for an unrecognised
            // SelectTag or an empty condition.
            displayCount = 0;
            var list = new ObservableCollection<ParentClass>();
            // 查询系统自身的数据/方式列表查询
            var sSelectTag = SelectTag.ToString();
            if (sSelectTag == StringResourceHelper.Get(5856))
            {
                // The compared resource is the same one InputCollection starts every condition
                // with, so an unfiltered condition skips the paged query. The kp_tzd list for
                // YscKpData is reloaded and its selection cleared in either branch.
                if (StringResourceHelper.Get(770) != strWhere)
                {
                    list = new ObservableCollection<ParentClass>(this._bizDataLogic.GetBgdDataOnConditionGroupby<ckbgd>(StringResourceHelper.Get(26242), strWhere, null, pageSize, currentPage, out displayCount, null));
                    //单证准备查询
                    DeclarationsCollectionYsc = new ObservableCollection<kp_tzd>(_bizDataLogic.QueryAllData<kp_tzd>(YscKpData, StringResourceHelper.Get(27562)));
                    IsyscAllSelected = false;
                    IfAllYscHzdSelectMethod(false);
                }
                else
                {
                    list = new ObservableCollection<ParentClass>();
                    //单证准备查询
                    DeclarationsCollectionYsc = new ObservableCollection<kp_tzd>(_bizDataLogic.QueryAllData<kp_tzd>(YscKpData, StringResourceHelper.Get(27562)));
                    IsyscAllSelected = false;
                    IfAllYscHzdSelectMethod(false);
                }
            }
            else if (sSelectTag == StringResourceHelper.Get(5874))
            {
                // The remaining tags query by a name built from a resource prefix plus the runtime
                // type name of AsEntity. They differ only in the row type requested.
                list = new ObservableCollection<ParentClass>(this._bizDataLogic.GetBgdDataOnConditionGroupby<kp_tzd>(StringResourceHelper.Get(6000) + AsEntity.GetType().Name, strWhere, null, pageSize, currentPage, out displayCount, null));
            }
            else if (sSelectTag == StringResourceHelper.Get(5892))
            {
                list = new ObservableCollection<ParentClass>(this._bizDataLogic.GetBgdDataOnConditionGroupby<kp_tzd>(StringResourceHelper.Get(6000) + AsEntity.GetType().Name, strWhere, null, pageSize, currentPage, out displayCount, null));

                // 读取到的清单中如果有数据，则默认查询第一条记录的Detail数据
                if(list != null && list.Count > 0)
                {
                    // The details are loaded by the first row's kp_tzd_id and then all selected.
                    // With no rows, the detail grid is emptied and the selection cleared, so
                    // details from an earlier query never remain.
                    DeclarationsCollectionBgd = new ObservableCollection<kp_tzd_glxx>(_bizDataLogic.QueryData<kp_tzd_glxx>(StringResourceHelper.Get(65), string.Format(CommonSqls.CreateInvoiceDataDetailsSearchSql, ((kp_tzd)list[0]).kp_tzd_id)));

                    // 将是否全选的标识设为TRUE
                    IshzdAllSelected = true;
                    IfAllhzdSelectMethod(true);
                }
                else
                {
                    DeclarationsCollectionBgd = new ObservableCollection<kp_tzd_glxx>();
                    IshzdAllSelected = false;
                    IfAllhzdSelectMethod(false);
                }
            }
            else if (sSelectTag == StringResourceHelper.Get(5914))
            {
                list = new ObservableCollection<ParentClass>(this._bizDataLogic.GetBgdDataOnConditionGroupby<kp_hzd>(StringResourceHelper.Get(6000) + AsEntity.GetType().Name, strWhere, null, pageSize, currentPage, out displayCount, null));
            }
            else if (sSelectTag == StringResourceHelper.Get(5936))
            {
                list = new ObservableCollection<ParentClass>(this._bizDataLogic.GetBgdDataOnConditionGroupby<ghs>(StringResourceHelper.Get(6000) + AsEntity.GetType().Name, strWhere, null, pageSize, currentPage, out displayCount, null));
            }
            return list;
        }

        /// <summary>
        /// 获取报关单的报关单详情
        /// </summary>
        public ObservableCollection<kp_tzd_glxx> QueryhzdExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            displayCount = 0;
            var list = new ObservableCollection<kp_tzd_glxx>();

            var sSelectTag = SelectTag.ToString();
            // Only this tag returns details, and they belong to SelectItem, which must be a kp_tzd
            // for the cast to succeed. The condition, pageSize and currentPage arguments are not
            // used, so displayCount is always 0.
            if (sSelectTag == StringResourceHelper.Get(5892))
            {
                list = new ObservableCollection<kp_tzd_glxx>(this._bizDataLogic.QueryData<kp_tzd_glxx>(StringResourceHelper.Get(65), string.Format(CommonSqls.CreateInvoiceDataDetailsSearchSql, ((kp_tzd)SelectItem).kp_tzd_id)));
            }
            return list;
        }


        /// <summary>
        /// 获取输入值集合
        /// </summary>
        public string InputCollection()
        {
            var whereCause = new StringBuilder();
            whereCause.Append(StringResourceHelper.Get(770));
            // Walking backwards lets entries be removed without shifting the indexes still to be
            // visited.
            for (var i = this.filterTexts.Count - 1; i >= 0; i--)
            {
                // Each text is split on a separator resource. When the first part names the
                // specially handled field, the text is removed from filterTexts itself and its
                // value is formatted straight into the clause with single quotes doubled; for
                // example, ab'c becomes ab''c.
                var parames = this.filterTexts[i].Split(new[] {StringResourceHelper.Get(27586)},
                                                       StringSplitOptions.None);
                if (parames.Length > 1 && parames[0] == StringResourceHelper.Get(5070))
                {
                    this.filterTexts.Remove(this.filterTexts[i]);
                    whereCause.Append(string.Format(StringResourceHelper.Get(27596),
                                                    parames[1].Replace("'", "''"),
                                                    StringResourceHelper.Get(2096)));
                }
            }

            // The texts that remain are converted using QueryColumns. A result of one character or
            // less is treated as no condition, and the clause is left as the starting resource
            // alone.
            var strWhere = AdvancedFilter.GetStrWhereByShowTextAndCols(this.filterTexts, this.QueryColumns, null, null);
            if (strWhere.Length > 1)
            {
                whereCause.Append(string.Format(StringResourceHelper.Get(6216),
                                                strWhere));
            }
            return whereCause.ToString();
        }
    }
}
