/*
 * Resets the filter fields, links the selected records to a project contract chosen in a modal
 * picker, and prepares exports for the record-document screens. DataExport picks a branch from
 * MenuTag. The per-tag branch marks the columns to show, then passes the table and the selected
 * records to the export dialog's view model before showing that dialog. The contract branch stops
 * with a message unless XmhtSelectItem is set. MenuTag and SelectedDC are shared by both paths:
 * SelectedDC keys go into the contract SQL update, and its values are the records that get
 * exported.
 */
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;
using Entities;
using Entities.WM.RiskControlEntities;
using ElraDor.WPFWindow;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Data;
using DetailEntities;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 工程阶段汇总表
    /// </summary>
    public partial class RecordDocumentViewModel : RCBaseViewModel
    {
        /// <summary>
        /// 重置
        /// </summary>
        protected override void Reset()
        {
            // Both fields get empty strings, not null.
            Name = "";
            Xy_no = "";
        }
        /// <summary>
        /// 打开项目合同 关联项目合同
        /// </summary>
        /// <returns></returns>
        protected override bool? GlXmht(object parentWindow)
        {
            bool? dialogResult = null;

            RCRelevanceProjectContract regionalExpertExtractionWin = new RCRelevanceProjectContract();
            // The `as` cast gives a null owner when parentWindow is not a Window, so the dialog
            // then opens without an owner.
            regionalExpertExtractionWin.Owner = parentWindow as Window;
            // This direct cast throws InvalidCastException if the window's DataContext is any
            // other type.
            RCRelevanceProjectContractVM relevanceVM = (RCRelevanceProjectContractVM)regionalExpertExtractionWin.DataContext;
            // Initial must run before ShowDialog, because ShowDialog blocks until the user closes
            // the window.
            relevanceVM.Initial();
            dialogResult = regionalExpertExtractionWin.ShowDialog();
            // Only an explicit true leads to the database update; false or null returns the result
            // without writing anything.
            if (dialogResult == true)
            {
                var itemT = relevanceVM.XmhtSelectedItem;
                #region 保存数据

                #region 工程项目和标段
                var sql = "";
                var sqlHt = "";
                // Only RDT_BDHT builds a statement; for any other MenuTag, sql stays an empty
                // string and that empty string is still passed to ExecuteSql below.
                switch (MenuTag)
                {
                    case RecordDocTags.RDT_BDHT:
                        foreach (var item in SelectedDC)
                        {
                            // Each key is quoted and inner quotes are doubled, e.g. keys A1 and
                            // B'2 give 'A1','B''2', with a trailing comma.
                            sqlHt += "'" + item.Key.Replace("'", "''") + "'" + ",";
                        }
                        // A null xmht_no becomes an empty string, and TrimEnd drops the last comma
                        // of the key list; an empty SelectedDC leaves the IN list empty.
                        sql = "UPDATE [dbo].[gcms_details] SET xmht_no = '" + (itemT.xmht_no ?? "").Replace("'", "''") + "' WHERE fxb_no in( " + sqlHt.TrimEnd(',') + ") ";
                        break;
                }

                _bizLogic.ExecuteSql(sql);

                #endregion


                #endregion
            }
            // The raw dialog result is returned so the caller can tell whether the user confirmed
            // a contract.
            return dialogResult;
        }

        /// <summary>
        /// 数据导出
        /// </summary>
        /// <param name="selectTable"></param>
        protected override void DataExport(RCDataExport wpfDataExport, DataTable selectTable)
        {
            // Contract export receives _selectedPageTag as its tag, while every other menu passes
            // MenuTag itself.
            if (MenuTag == RecordDocTags.RDT_XMHT)
            {
                DataExportByHt(_selectedPageTag, wpfDataExport, selectTable);
            }
            else
            {
                DataExportByTag(MenuTag, wpfDataExport, selectTable);
            }
        }
        /// <summary>
        /// 数据导出
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="selectTable"></param>
        public void DataExportByTag(string tag, RCDataExport wpfDataExport, DataTable selectTable)
        {
            // A tag that matches no case adds no columns but still reaches the export call after
            // the switch.
            switch (tag)
            {
                case RecordDocTags.RDT_QTGC://新建钢质管道现场施工安全检查记录
                    // Every call in this switch passes visualColumnSort -1; the trailing comment
                    // on each line gives the column's caption.
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.construction_test_id, visualColumnSort: -1);//编码
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.test_no, visualColumnSort: -1);//试验编号
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.test_date, visualColumnSort: -1);//检查日期
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.construction_id, visualColumnSort: -1);//施工作业票编码
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.construction_name, visualColumnSort: -1);//任务名称
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.supervision_name, visualColumnSort: -1);//监理单位
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.addr_one, visualColumnSort: -1);//施工地点
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.check_status, visualColumnSort: -1);//检查类别
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.control_time, visualColumnSort: -1);//计划开始日期
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.finish_time, visualColumnSort: -1);//计划完成日期
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.check_item_one, visualColumnSort: -1);//操作人名称
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.project_name, visualColumnSort: -1);//合同名称
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.create_user_name, visualColumnSort: -1);//记录人
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.sign, visualColumnSort: -1);//确认人（有案例，但接口不返回）
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.fzr_name, visualColumnSort: -1);//监督人
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.res_project_name, visualColumnSort: -1);//工程名称
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.z_name, visualColumnSort: -1);//班长姓名
                    break;
                case RecordDocTags.RDT_Z_N_HS_CS_TB://综合三级管线运用开挖树脂锚杆表业户资料表
                    // This case and the ones below follow the same pattern, each with its own
                    // column set; detail_fifteen, z_name and others are reused across tags under
                    // different captions.
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.ram_num, visualColumnSort: -1);//编号
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.ram_num_one, visualColumnSort: -1);//树脂锚杆编号
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.detail_fifteen, visualColumnSort: -1);//锚杆杆体类型
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.detail_sixteen, visualColumnSort: -1);//扭力
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.qualification_new_type, visualColumnSort: -1);//登录人
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.inspection_organization, visualColumnSort: -1);//审批人
                    break;
                case RecordDocTags.RDT_ZBJL://施工试压-竖焊缝X射线探伤检查记录表
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.classification_code, visualColumnSort: -1);//编号
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.serialnumber, visualColumnSort: -1);//序号
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.ent_name, visualColumnSort: -1);//施工单位
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.sup_name, visualColumnSort: -1);//监理单位
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.res_project_section_name, visualColumnSort: -1);//标段名称
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.res_project_unit_name, visualColumnSort: -1);//产权单位名称
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.check_blade, visualColumnSort: -1);//签章
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.check_company, visualColumnSort: -1);//建设单位
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.gd_name, visualColumnSort: -1);//工段名称
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.z_name, visualColumnSort: -1);//班长姓名
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.l_name, visualColumnSort: -1);//技术员姓名
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.fzr_name, visualColumnSort: -1);//功能编写人
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.jlry_name, visualColumnSort: -1);//监理人员姓名
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.jsdw_name, visualColumnSort: -1);//建设单位名称
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.rq_ids, visualColumnSort: -1);//被试设备材料（管材）编名称
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.sgjjzl_name, visualColumnSort: -1);//焊口施工资料编号名称
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.detail_fifteen, visualColumnSort: -1);//无损检测人员
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.test_techn_memo, visualColumnSort: -1);//等级
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.note, visualColumnSort: -1);//导通电阻
                    break;

                case RecordDocTags.RDT_BDHT://施工试压-马丁压力监控记录表
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.remark, visualColumnSort: -1);//备注
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.detail_four, visualColumnSort: -1);//斗铲
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.detail_five, visualColumnSort: -1);//抽砂人员
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.create_user_name, visualColumnSort: -1);//录入人
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.iv_depth_done, visualColumnSort: -1);//进深实际长度
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.wde_depth_done, visualColumnSort: -1);//外导套进深实际长度
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.weld_type, visualColumnSort: -1);//焊接方式
                    break;

                case RecordDocTags.RDT_XWDGYC://施工试压-新建本质安全型燃气管网演练联系单
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.file_code, visualColumnSort: -1);//留存编号
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.inspect_num, visualColumnSort: -1);//编号
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.plan_start_time, visualColumnSort: -1);//计划开始日期
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.plan_end_time, visualColumnSort: -1);//计划完成日期
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.operate_name, visualColumnSort: -1);//操作人
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.project_name, visualColumnSort: -1);//合同名称
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.detail_five, visualColumnSort: -1);////操作人姓名
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.recordperson, visualColumnSort: -1);//记录人
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.supervisionpersonName, visualColumnSort: -1);//监理人员
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.xsgeomg, visualColumnSort: -1);//效检人
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.backotheruser, visualColumnSort: -1);//抄送人
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.gd_name, visualColumnSort: -1);//工段名称
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.z_name, visualColumnSort: -1);//班长姓名
                    AddVisibleColumn(selectTable, RCDocumentTableColumn.l_name, visualColumnSort: -1);//技术员
                    break;
            }

            ((RCDataExportViewModel)wpfDataExport.DataContext).WPF_DataExport(new ObservableCollection<ParentClass>(SelectedDC.Values.ToList()), selectTable, true, "", EntityAttribute);
            // The export view model has already received the table and a new ObservableCollection
            // copied from SelectedDC.Values, so the modal dialog opens with that data in place.
            wpfDataExport.ShowDialog();
        }
        /// <summary>
        /// 合同导出
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="selectTable"></param>
        public void DataExportByHt(string tag, RCDataExport wpfDataExport, DataTable selectTable)
        {
            // Without a linked contract, the user gets a message and nothing else happens, and
            // WaitImg is never set.
            if (this.XmhtSelectItem == null)
            {
                ETRIMP_MessageBoxWPF.Show(null, "请关联项目合同。");
                return;
            }
            // WaitImg is set here and cleared once the dispatched work finishes.
            base.WaitImg = true;

            string condition = GetDataSouceCondition();
            var dd = Application.Current;
            Action action = () =>
            {
            };
            try
            {
                // Dispatcher.Invoke runs the action synchronously on the UI thread; any exception
                // is logged under "数据转换" and not rethrown, so the caller sees no failure.
                dd.Dispatcher.Invoke(action);

            }
            catch (Exception ex)
            {
                RCLogger.LogError(ex, "数据转换");
            }
            finally
            {
                base.WaitImg = false;
            }

        }

        /// <summary>
        /// Replaces a date column with a string column of the same name holding yyyy-MM-dd text.
        /// </summary>
        private void ConvertDateColumnToString(DataTable table, string columnName)
        {
            string tempColumnName = columnName + "_temp";
            // DataTable throws DuplicateNameException here if a column named columnName plus
            // "_temp" already exists.
            table.Columns.Add(tempColumnName, typeof(string));

            foreach (DataRow item in table.Rows)
            {
                // A DBNull cell becomes an empty string rather than null, so the new column holds
                // only strings.
                if (item[columnName] is DBNull)
                {
                    item.SetField(tempColumnName, string.Empty);
                    continue;
                }

                // The cast throws InvalidCastException for any non-DBNull value that is not a
                // DateTime; the format keeps only the date part and drops the time of day.
                item.SetField(tempColumnName, ((DateTime)item[columnName]).ToString("yyyy-MM-dd"));
            }

            // The original is removed before the rename because two columns cannot share a name;
            // since Add appended the temp column, the converted column ends up last in column
            // order.
            table.Columns.Remove(columnName);
            table.Columns[tempColumnName].ColumnName = columnName;
        }
    }
}
