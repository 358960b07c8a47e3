/*
 * Fills the batch list and document grid from query results, matches batch records against help
 * data, reads selection flags through reflection, runs the CA password dialog and sets the declare
 * window up for export. FillLeftList works with the _locateKey field: the first fill after the key
 * is set selects the matching batch, then clears the key. When nothing matches, the selection
 * falls back to the first row.
 */
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using Entities;
using Entities.PlatFormEntities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public partial class OverdueViewModel : ObservableObject
    {
        #region 单据数据查询
        /// <summary>
        /// 向左侧批次列表赋值，并定位到记录的批次
        /// </summary>
        private void FillLeftList(ObservableCollection<WuXXInfoEntity> leftList)
        {
            DataGridQuickUpdate.CopyCollection(WuxxInfoLeftList, leftList);
            if (leftList != null && leftList.Count > 0)
            {
                // _locateKey is a year-month string joined to a batch string, so ym "202401" with
                // pc "02" matches a key of "20240102".
                if (_locateKey != null)
                {
                    // The loop does not stop at the first match, so if two rows match, the later
                    // one becomes the selection.
                    foreach (WuXXInfoEntity item in WuxxInfoLeftList)
                    {
                        if ((item.sb_ym + item.sb_pc).Equals(_locateKey))
                        {
                            WuxxInfoLeftSelectIndex = WuxxInfoLeftList.IndexOf(item);
                        }
                    }
                    // The key is cleared after one use, so later refills keep the current
                    // selection instead of moving it again.
                    _locateKey = null;
                }
                // This runs only when the new list has rows. It selects the first row if nothing
                // was selected before and no batch matched.
                if (WuxxInfoLeftSelectIndex < 0)
                {
                    WuxxInfoLeftSelectIndex = 0;
                }
            }
        }

        /// <summary>
        /// 向右侧的数据网格赋值
        /// </summary>
        private void FillRightList(ObservableCollection<ParentClass> rightList)
        {
            DataGridQuickUpdate.CopyCollection(WuxxInfoRightList, rightList);
            if (WuxxInfoRightList.Count > 0)
            {
                // An empty result leaves SelectItem as it was.
                SelectItem = WuxxInfoRightList.First();
            }
        }
        #endregion

        #region 帮助数据匹配
        /// <summary>
        /// 年月与批次均与帮助数据一致
        /// </summary>
        private static bool MatchesHelpBatch(WuXXInfoEntity entity, Dictionary<string, string> dic)
        {
            // The Dictionary indexer throws KeyNotFoundException if the "ym" or "pc" entry is
            // missing.
            return entity.sb_ym.Equals(dic["ym"]) && entity.sb_pc.Equals(dic["pc"]);
        }

        /// <summary>
        /// 年月与帮助数据一致
        /// </summary>
        private static bool MatchesHelpMonth(WuXXInfoEntity entity, Dictionary<string, string> dic)
        {
            return entity.sb_ym.Equals(dic["ym"]);
        }
        #endregion

        #region 选择与筛选
        /// <summary>
        /// 设置单据的选中状态
        /// </summary>
        private static void SetSelected(ParentClass item, bool selected)
        {
            item.Selected = selected;
        }

        /// <summary>
        /// 属性值与标记值一致
        /// </summary>
        private static bool IsFlagged(ParentClass item, PropertyInfo property, string flagValue)
        {
            // string.Equals(object) is true only for a string of the same value, so a property
            // that holds a non-string value never counts as flagged.
            return flagValue.Equals(property.GetValue(item, null));
        }
        #endregion

        #region Ca密码
        /// <summary>
        /// Ca密码修改
        /// </summary>
        private string ShowCaPasswordDialog()
        {
            string checkCaMsg;
            Password windowDialog = new Password();
            windowDialog.Owner = Application.Current.MainWindow;
            var dialogResult = windowDialog.ShowDialog();
            if (dialogResult == true)
            {
                // The message is read from the dialog's view model only after the dialog is
                // confirmed.
                checkCaMsg = ((CaPasswordViewModel)windowDialog.DataContext)._checkCaMsg;
            }
            else
            {
                // Closing or cancelling the dialog returns this fixed cancel text.
                checkCaMsg = "取消";
            }
            return checkCaMsg;
        }
        #endregion

        #region 导出目录
        /// <summary>
        /// 导出到指定的单据目录
        /// </summary>
        private void ExportGuidDirectory(WinDeclare winDeclare)
        {
            // The window's DataContext must be a WinDeclareViewModel, or the cast throws.
            WinDeclareViewModel declareViewModel = (WinDeclareViewModel)winDeclare.DataContext;
            declareViewModel.ImgText = ResourceCommon.DropPicture;
            // All three panels are hidden before the flyout opens, so the flyout shows only the
            // drop picture and the export path text.
            declareViewModel.ZxsbVisibility = Visibility.Collapsed;
            declareViewModel.YcsbVisibility = Visibility.Collapsed;
            declareViewModel.ResultPicVisibility = Visibility.Collapsed;
            declareViewModel.FlyPanelSuccessIsOpen = true;
            declareViewModel.ExportDriectoryText = ResourceCommon.DropExportPath;
        }
        #endregion
    }
}
