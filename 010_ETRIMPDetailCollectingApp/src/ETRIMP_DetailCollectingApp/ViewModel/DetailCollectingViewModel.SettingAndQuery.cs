/*
 * Sets up the search field and query buttons for the entity being queried, blanks placeholder
 * dates on loaded records, and tracks which rows are checked. Query works from the runtime type
 * name of AsEntity. It resets the checkbox state, sets up the buttons and search items, moves to
 * the first page, and then calls QueryData, which runs RunQueryDeclarations through the
 * background-work helper. AllSelected and SelectedCustomsCollection keep IsAllSelected and the
 * SelectedDC dictionary, keyed by GetUniqueKey, matched to the Checked flags in
 * DeclarationsCollection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.Helper;
using DetailEntities;
using DetailEntities.WM;
using ElraDor.WPFControl;
using System.Windows;
using ETRIMP_BusinessLogic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Threading;
using System.Windows.Controls;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ObservableObject
    {
        #region 设置搜索内容
        /// <summary>
        /// 设置搜索内容
        /// </summary>
        /// <param name="Name"></param>
        private void Setting(string Name)
        {
            // The list is cleared first so that it holds only the items for the new entity name
            // and none left over from the previous one.
            SearchItemDataSouce.Clear();
            switch (Name)
            {
                // Return, response, forewarning and report entities get two search items, the
                // declare attribute name and then the detail attribute name; the first of these
                // becomes the default.
                case DetailEntities.Constants.Entity_Return:
                case DetailEntities.Constants.Entity_Response:
                case DetailEntities.Constants.Entity_Forewarning:
                case DetailEntities.Constants.Entity_Report:
                    SearchItemDataSouce.Add(EntityAttribute[DetailEntities.Constants.Attribute_Declare][DetailEntities.Constants.Name]);
                    SearchItemDataSouce.Add(EntityAttribute[DetailEntities.Constants.Attribute_Detail][DetailEntities.Constants.Name]);
                    break;
                case DetailEntities.Constants.Entity_Image:
                    SearchItemDataSouce.Add(EntityAttribute[DetailEntities.Constants.Attribute_Image][DetailEntities.Constants.Name]);
                    break;
                case DetailEntities.Constants.Entity_Item_Payment:
                case DetailEntities.Constants.Entity_Item_Invoice:
                    SearchItemDataSouce.Add(EntityAttribute[DetailEntities.Constants.Attribute_Bill][DetailEntities.Constants.Name]);
                    break;
                case DetailEntities.Constants.Entity_Item_Order:
                case DetailEntities.Constants.Entity_Item_Contract:
                case DetailEntities.Constants.Entity_Item_Vehicle:
                    SearchItemDataSouce.Add(EntityAttribute[DetailEntities.Constants.Attribute_Declare][DetailEntities.Constants.Name]);
                    break;
                case DetailEntities.Constants.Entity_Item_Trans:
                    SearchItemDataSouce.Add(EntityAttribute[DetailEntities.Constants.Attribute_Trans][DetailEntities.Constants.Name]);
                    break;
                case DetailEntities.Constants.Entity_Item_Price_Component:
                    SearchItemDataSouce.Add(EntityAttribute[DetailEntities.Constants.Attribute_Price][DetailEntities.Constants.Name]);
                    break;
                default:
                    // Unknown names get a single empty entry, so the list is never empty and the
                    // index 0 read below cannot go out of range.
                    SearchItemDataSouce.Add("");
                    break;
            }
            // The first entry is always chosen. For example, Entity_Return selects the declare
            // attribute name added on the first line of its case.
            SearchItem = searchItemDataSouce[0];
        }
        #endregion

        #region 设置查询按钮显示
        /// <summary>
        /// Runs two independent checks, and a button whose condition does not match keeps its
        /// current visibility. When IsDeclare is true the matching button is collapsed; otherwise
        /// it is shown.
        /// </summary>
        private void SetButtonVisibility(string Name)
        {
            if (Name == DetailEntities.Constants.View_SubscriberDeclare
                || Name == DetailEntities.Constants.View_Qdggl
                || Name == DetailEntities.Constants.View_SbdItem)
            {
                if (IsDeclare)
                {
                    BtnSumVisbility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    BtnSumVisbility = System.Windows.Visibility.Visible;
                }
            }

            // The third test reads the field _numberFilterItem rather than Name, so the cancel
            // button can be affected by the image filter whatever entity name is passed.
            if (Name == DetailEntities.Constants.Entity_Return
                || Name == DetailEntities.Constants.Entity_Report
                || _numberFilterItem.Equals(DetailEntities.Constants.Entity_Image))
            {
                if (IsDeclare)
                {
                    BtnCancelSbVisibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    BtnCancelSbVisibility = System.Windows.Visibility.Visible;
                }
            }
        }
        #endregion

        #region 清除无效日期
        /// <summary>
        /// 清除无效日期
        /// </summary>
        /// <param name="Name"></param>
        public void ModifyDateTimeToNull(string Name)
        {
            DateTime dd;
            string str;

            // Under the 报关 system type, return and contract records are read as SC types; under
            // any other type, only contract records are handled, as WM bnsh_info. Name must match
            // the real element type of DeclarationsCollection, or the casts throw.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.报关)
            {
                if (Name == DetailEntities.Constants.Entity_Return)
                {
                    foreach (Selected item in DeclarationsCollection)
                    {
                        DateTime? jxs_date = ((DetailEntities.SC.hwcksb_info)item).jxs_date;

                        // A record with no date has nothing to clear.
                        if (!jxs_date.HasValue)
                        {
                            continue;
                        }

                        dd = Convert.ToDateTime(((DetailEntities.SC.hwcksb_info)item).jxs_date);

                        // The date is formatted with the global date format and compared as a
                        // string against the two sentinel constants; a match is replaced with
                        // null.
                        str = dd.ToString(Tools.global_initial.date_format);

                        if (str == DetailEntities.Constants.StringDate || str == DetailEntities.Constants.SystemNullTime)
                        {
                            ((DetailEntities.SC.hwcksb_info)item).jxs_date = null;
                        }
                    }
                }
                else if (Name == DetailEntities.Constants.Entity_Item_Contract)
                {
                    foreach (Selected item in DeclarationsCollection)
                    {
                        DateTime? htsh_date = ((DetailEntities.SC.bnsh_info)item).htsh_date;

                        if (!htsh_date.HasValue)
                        {
                            continue;
                        }

                        dd = Convert.ToDateTime(((DetailEntities.SC.bnsh_info)item).htsh_date);

                        str = dd.ToString(Tools.global_initial.date_format);

                        if (str == DetailEntities.Constants.StringDate || str == DetailEntities.Constants.SystemNullTime)
                        {
                            ((DetailEntities.SC.bnsh_info)item).htsh_date = null;
                        }
                    }
                }
            }
            else if (Name == DetailEntities.Constants.Entity_Item_Contract)
            {
                // Same sentinel check as above, applied to the WM contract type.
                foreach (Selected item in DeclarationsCollection)
                {
                    DateTime? htsh_date = ((DetailEntities.WM.bnsh_info)item).htsh_date;

                    if (!htsh_date.HasValue)
                    {
                        continue;
                    }

                    dd = Convert.ToDateTime(((DetailEntities.WM.bnsh_info)item).htsh_date);

                    str = dd.ToString(Tools.global_initial.date_format);

                    if (str == DetailEntities.Constants.StringDate || str == DetailEntities.Constants.SystemNullTime)
                    {
                        ((DetailEntities.WM.bnsh_info)item).htsh_date = null;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Replaces SelectedDC with a new empty dictionary instead of clearing it, which drops
        /// every selection made by earlier queries.
        /// </summary>
        public void ClearCheckBox() 
        { 
            IsAllSelected = false; 
            SelectedDC = new Dictionary<string, Selected>();
        }
        #region 全选勾选状态
        /// <summary>
        /// 全选勾选状态
        /// </summary>
        private void AllSelected()
        {

            // With no rows, IsAllSelected is left unchanged.
            if (DeclarationsCollection.Count > 0)
            {
                // All rows checked sets the flag to true, and some checked sets it to false. When
                // none are checked, neither branch runs. For example, with 3 rows and 0 checked,
                // IsAllSelected keeps its previous value.
                if (DeclarationsCollection.Count(c => c.Checked == false) == 0)
                {
                    IsAllSelected = true;
                }
                else if (DeclarationsCollection.Count(c => c.Checked == true) > 0)
                {
                    IsAllSelected = false;
                }
            }
            // Called whether or not the flag changed.
            UpdateSelectedCustoms();
        }
        #endregion

        #region 查询询值
        /// <summary>
        /// 查询询值
        /// </summary>
        private void Query()
        {
            try
            {
                // A null entity makes the query a no-op.
                if (AsEntity == null)
                {
                    return;
                }

                // Selections are reset and the view is moved to page one before QueryData runs, so
                // each fetch starts from the first page with nothing checked.
                ClearCheckBox();
                ShowEntityButtons(AsEntity.GetType().Name);
                Setting(AsEntity.GetType().Name);
                GoToFirstPage();
                QueryData();
            }
            catch (Exception ex) { 
                MahAppsDialogs.MessageBox.ShowLog(ex, CustomMessage.ShowAppInfo); 
            }
        }
            
        /// <summary>
        /// 查询
        /// </summary>
        public void QueryData()
        {
            try
            {
                if (AsEntity == null)
                {
                    return;
                }

                // The filter texts are captured here, before the background work starts, from the
                // current list box items.
                FilterTexts = _listBoxItems.Select(GetShowText).ToList();
                System.Action OP = new System.Action(RunQueryDeclarations);
                // RunQueryDeclarations is passed as the action to run together with the result of
                // AsyncBaceWork().
                DataAsyncBaceWork(AsyncBaceWork(), OP);
            }
            catch (Exception emp) { MahAppsDialogs.MessageBox.ShowLog(emp, CustomMessage.ShowAppInfo); }
        }
        #endregion       

        /// <summary>
        /// 选中操作
        /// </summary>
        public void SelectedCustomsCollection()
        {
            try
            {
                // Merges the Checked state of each row into SelectedDC. Keys of entries that are
                // not in DeclarationsCollection are left untouched.
                if (DeclarationsCollection.Count > 0)
                {
                    foreach (Selected sdd in DeclarationsCollection)
                    {
                        bool IsExists = false;
                        if (SelectedDC.Keys.Contains(sdd.GetUniqueKey()))
                        {
                            IsExists = true;
                        }

                        // A key that is present is refreshed with the current row object when
                        // checked, and removed when unchecked.
                        if (IsExists)
                        {
                            if (sdd.Checked)
                            {
                                SelectedDC[sdd.GetUniqueKey()] = sdd;
                            }
                            else
                            {
                                SelectedDC.Remove(sdd.GetUniqueKey());
                            }
                        }
                        else if (sdd.Checked)
                        {
                            SelectedDC.Add(sdd.GetUniqueKey(), sdd);
                        }
                    }
                }
            }
            catch { }
        }
    }
}
