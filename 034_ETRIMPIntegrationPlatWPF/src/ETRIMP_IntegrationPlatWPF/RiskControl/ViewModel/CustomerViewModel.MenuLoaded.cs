/*
 * Configures the customer risk-control screen for the menu entry the user opened. The tree item's
 * Tag string picks the entity type the grid works with, which columns are hidden, and which
 * toolbar buttons and panels are shown. The setup runs only while AsEntity is still null, so in
 * practice it happens once per view model for a known tag, and it ends with QueryData so the grid
 * loads with the new setup. Most tags fall into two groups: one shows add, modify, delete, import
 * and export and hides sub-edit, and the other does the reverse. Other tags use a null column list
 * or, for tag "2", the shared RiskControlViewModel state and the user's right. After the setup, or
 * without it when the guard fails, the menu container is told through AfterMenuLoaded that the
 * item has loaded.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ElraDor.WPFControl;
using Entities.WM.WZFEntities;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class CustomerViewModel : RCBaseViewModel
    {
        #region 事件处理
        /// <summary>
        /// Handles the load of a menu tree item; tBox must not be null, since its Tag is read
        /// first. The setup branch runs only when the item carries a tag and no entity has been
        /// chosen yet. A second load of the same view model therefore skips straight to
        /// AfterMenuLoaded and keeps the first tag's configuration. Every known tag assigns a new
        /// AsEntity, which closes this guard. An unknown tag hits the default branch and leaves
        /// AsEntity null, so a later load can still configure the view model.
        /// </summary>
        private void MenuLoaded(TreeViewItem tBox)
        {
            if (tBox.Tag != null && AsEntity == null)
            {
                // MenuTag keeps the tag as text because every case label below is a string. A Tag
                // of 5 becomes "5" and matches case "5"; a tag that matches no label falls to
                // default.
                MenuTag = tBox.Tag.ToString();
                // SearchContent and StatisticsContent each get a two-item array of the runtime
                // class name and the tag, for example { "CustomerViewModel", "5" } when no
                // subclass is involved. Both are set before the switch for every tag, including
                // ones the switch does not know.
                SearchContent = new string[2] { GetType().Name, MenuTag };
                StatisticsContent = new string[2] { GetType().Name, MenuTag };
                // Each branch assigns only the properties it lists. Properties a branch does not
                // touch, such as BtnImportVisibility in case "5" or IsWZFVisibility in most cases,
                // keep whatever value they already hold. Because the guard lets one tag through
                // per view model, no other tag's branch can have left a value behind in them.
                switch (MenuTag)
                {
                    case "5":
                        // The declared length must equal the number of names listed, 16 here, or
                        // the array creation does not compile, so change the count whenever the
                        // list changes. This tag hides ID, KHBIANMA, SHMING, the gn columns and
                        // the RISKLX name columns. It also hides the eight fields from huoqkfr to
                        // RISKLXMUMING, a group that tags 4, 6, 7, 8 and 9 hide as well.
                        NotVisibleColNames = new string[16]{ "gnsheng","ID","KHBIANMA","SHMING"
                        , "gnshi","gnxian","RISKLXXNAME","RISKLXCNAME"
                        , "huoqkfr","yingyzz","shuru","dzyxiang","upd"
                        ,"htdqtxr","dzyjiang","RISKLXMUMING"      };
                        // Tags 5, 4, 6, 7, 9, 8 and every path of tag 2 work on ghs; the remaining
                        // tags use gou_ghs or a list-style entity. Assigning AsEntity here also
                        // closes the guard for later loads.
                        AsEntity = new ghs();
                        // Add, modify and delete are collapsed, while sub-edit and risk-info
                        // update are shown; tags 4, 7, 13 and 10888 use the same pattern. Tags 5
                        // and 10888 also collapse IsNewModuleVisibility, while 4, 7 and 13 leave
                        // it as it was.
                        BtnAddVisibility = Visibility.Collapsed;
                        BtnModifyVisibility = Visibility.Collapsed;
                        BtnDeleteVisibility = Visibility.Collapsed;
                        BtnSubEditVisibility = Visibility.Visible;
                        BtnUpdRiskInfoVisibility = Visibility.Visible;
                        IsNewModuleVisibility = Visibility.Collapsed;
                        BtnAddHMDVisibility = Visibility.Collapsed;
                        BtnDeleteHMDVisibility = Visibility.Collapsed;
                        BtnInfoDetectVisibility = Visibility.Collapsed;
                        BtnCreatBAVisibility = Visibility.Collapsed;
                        BtnExtractVisibility = Visibility.Collapsed;
                        BtnDeclareVisibility = Visibility.Collapsed;
                        BtnPrintVisibility = Visibility.Collapsed;
                        BtnFeedBackVisibility = Visibility.Collapsed;
                        BtnCxDeclareVisibility = Visibility.Collapsed;
                        BtnZhuanZSGhsVisibility = Visibility.Collapsed;
                        BtnGhsUpdateVisibility = Visibility.Collapsed;
                        break;
                    case "4":
                        // Tag 4 hides the same fifteen columns as tag 9, and both use ghs. They
                        // differ only in buttons: tag 9 shows add, modify, delete, import and
                        // export and collapses sub-edit. Tag 4 collapses add, modify and delete,
                        // shows sub-edit and leaves import and export untouched.
                        NotVisibleColNames = new string[15]{ "HZHMING_RISK","ID",
                            "KHBIANMA","SHMING","dzyxiang_risk","fzren_risk"
                        , "chuanz_risk"
                        , "huoqkfr","yingyzz","shuru","dzyxiang","upd"
                        ,"htdqtxr","dzyjiang","RISKLXMUMING"      };
                        AsEntity = new ghs();
                        BtnAddVisibility = Visibility.Collapsed;
                        BtnModifyVisibility = Visibility.Collapsed;
                        BtnDeleteVisibility = Visibility.Collapsed;
                        BtnSubEditVisibility = Visibility.Visible;
                        BtnUpdRiskInfoVisibility = Visibility.Visible;
                        BtnAddHMDVisibility = Visibility.Collapsed;
                        BtnDeleteHMDVisibility = Visibility.Collapsed;
                        BtnInfoDetectVisibility = Visibility.Collapsed;
                        BtnCreatBAVisibility = Visibility.Collapsed;
                        BtnExtractVisibility = Visibility.Collapsed;
                        BtnDeclareVisibility = Visibility.Collapsed;
                        BtnPrintVisibility = Visibility.Collapsed;
                        BtnFeedBackVisibility = Visibility.Collapsed;
                        BtnCxDeclareVisibility = Visibility.Collapsed;
                        BtnZhuanZSGhsVisibility = Visibility.Collapsed;
                        BtnGhsUpdateVisibility = Visibility.Collapsed;
                        break;
                    case "6":
                        // Tag 6 hides eighteen columns: the three gn columns, HZHMING_RISK and the
                        // three _risk columns, and the huoqkfr-to-RISKLXMUMING group. It also
                        // hides KHBIANMA, SHMING and ID, which tag 7 leaves off its list;
                        // otherwise the two lists name the same columns.
                        NotVisibleColNames = new string[18]{ "gnsheng","gnshi","gnxian"
                        , "HZHMING_RISK","dzyxiang_risk","chuanz_risk","fzren_risk"
                        , "huoqkfr","yingyzz","shuru","dzyxiang","upd"
                        ,"htdqtxr","dzyjiang","RISKLXMUMING","KHBIANMA","SHMING","ID"      };
                        AsEntity = new ghs();
                        // Tags 6, 9, 12, 10 and the non-collapsed path of tag 2 share this
                        // pattern. Add, modify, delete, import, export and risk-info update are
                        // shown, and sub-edit is collapsed.
                        BtnAddVisibility = Visibility.Visible;
                        BtnModifyVisibility = Visibility.Visible;
                        BtnDeleteVisibility = Visibility.Visible;
                        BtnSubEditVisibility = Visibility.Collapsed;
                        // The sub-edit tags never touch import and export, but this pattern sets
                        // both visible.
                        BtnImportVisibility = Visibility.Visible;
                        BtnExportVisibility = Visibility.Visible;
                        BtnUpdRiskInfoVisibility = Visibility.Visible;
                        BtnAddHMDVisibility = Visibility.Collapsed;
                        BtnDeleteHMDVisibility = Visibility.Collapsed;
                        BtnInfoDetectVisibility = Visibility.Collapsed;
                        BtnCreatBAVisibility = Visibility.Collapsed;
                        BtnExtractVisibility = Visibility.Collapsed;
                        BtnDeclareVisibility = Visibility.Collapsed;
                        BtnPrintVisibility = Visibility.Collapsed;
                        BtnFeedBackVisibility = Visibility.Collapsed;
                        BtnCxDeclareVisibility = Visibility.Collapsed;
                        BtnZhuanZSGhsVisibility = Visibility.Collapsed;
                        BtnGhsUpdateVisibility = Visibility.Collapsed;
                        break;
                    // Tag 7 is the sub-edit counterpart of tag 6, with fifteen hidden columns
                    // instead of eighteen, so KHBIANMA, SHMING and ID stay off the list.
                    case "7":
                        NotVisibleColNames = new string[15]{ "gnsheng","gnshi","gnxian"
                        , "HZHMING_RISK","dzyxiang_risk","chuanz_risk","fzren_risk"
                        , "huoqkfr","yingyzz","shuru","dzyxiang","upd"
                        ,"htdqtxr","dzyjiang","RISKLXMUMING"      };
                        AsEntity = new ghs();
                        BtnAddVisibility = Visibility.Collapsed;
                        BtnModifyVisibility = Visibility.Collapsed;
                        BtnDeleteVisibility = Visibility.Collapsed;
                        BtnSubEditVisibility = Visibility.Visible;
                        BtnUpdRiskInfoVisibility = Visibility.Visible;
                        BtnAddHMDVisibility = Visibility.Collapsed;
                        BtnDeleteHMDVisibility = Visibility.Collapsed;
                        BtnInfoDetectVisibility = Visibility.Collapsed;
                        BtnCreatBAVisibility = Visibility.Collapsed;
                        BtnExtractVisibility = Visibility.Collapsed;
                        BtnDeclareVisibility = Visibility.Collapsed;
                        BtnPrintVisibility = Visibility.Collapsed;
                        BtnFeedBackVisibility = Visibility.Collapsed;
                        BtnCxDeclareVisibility = Visibility.Collapsed;
                        BtnZhuanZSGhsVisibility = Visibility.Collapsed;
                        BtnGhsUpdateVisibility = Visibility.Collapsed;
                        break;
                    case "13":
                        // Tags 13 and 12 hide the same seven columns: the three gn columns,
                        // HZHMING_RISK and the three _risk columns. Both switch the entity to
                        // gou_ghs. Tag 13 takes the sub-edit pattern and tag 12 the
                        // add/modify/delete pattern.
                        NotVisibleColNames = new string[7]{ "gnsheng","gnshi","gnxian"
                        , "HZHMING_RISK","dzyxiang_risk","chuanz_risk","fzren_risk"      };
                        AsEntity = new gou_ghs();
                        BtnAddVisibility = Visibility.Collapsed;
                        BtnModifyVisibility = Visibility.Collapsed;
                        BtnDeleteVisibility = Visibility.Collapsed;
                        BtnSubEditVisibility = Visibility.Visible;
                        BtnUpdRiskInfoVisibility = Visibility.Visible;
                        // IsGnGouhsVisibility is collapsed for tags 13 and 12 but shown for 10 and
                        // 10888, although all four use gou_ghs. Tags 10 and 10888 hide only the
                        // three gn columns, where 13 and 12 hide seven.
                        IsGnGouhsVisibility = Visibility.Collapsed;
                        BtnAddHMDVisibility = Visibility.Collapsed;
                        BtnDeleteHMDVisibility = Visibility.Collapsed;
                        BtnInfoDetectVisibility = Visibility.Collapsed;
                        BtnCreatBAVisibility = Visibility.Collapsed;
                        BtnExtractVisibility = Visibility.Collapsed;
                        BtnDeclareVisibility = Visibility.Collapsed;
                        BtnPrintVisibility = Visibility.Collapsed;
                        BtnFeedBackVisibility = Visibility.Collapsed;
                        BtnCxDeclareVisibility = Visibility.Collapsed;
                        BtnZhuanZSGhsVisibility = Visibility.Collapsed;
                        BtnGhsUpdateVisibility = Visibility.Collapsed;
                        break;
                    case "9":
                        NotVisibleColNames = new string[15]{ "HZHMING_RISK","ID","KHBIANMA","SHMING"
                        , "dzyxiang_risk","fzren_risk","chuanz_risk"
                        , "huoqkfr","yingyzz","shuru","dzyxiang","upd"
                        ,"htdqtxr","dzyjiang","RISKLXMUMING"      };
                        AsEntity = new ghs();
                        BtnAddVisibility = Visibility.Visible;
                        BtnModifyVisibility = Visibility.Visible;
                        BtnDeleteVisibility = Visibility.Visible;
                        BtnSubEditVisibility = Visibility.Collapsed;
                        BtnImportVisibility = Visibility.Visible;
                        BtnExportVisibility = Visibility.Visible;
                        BtnUpdRiskInfoVisibility = Visibility.Visible;
                        BtnAddHMDVisibility = Visibility.Collapsed;
                        BtnDeleteHMDVisibility = Visibility.Collapsed;
                        BtnInfoDetectVisibility = Visibility.Collapsed;
                        BtnCreatBAVisibility = Visibility.Collapsed;
                        BtnExtractVisibility = Visibility.Collapsed;
                        BtnDeclareVisibility = Visibility.Collapsed;
                        BtnPrintVisibility = Visibility.Collapsed;
                        BtnFeedBackVisibility = Visibility.Collapsed;
                        BtnCxDeclareVisibility = Visibility.Collapsed;
                        BtnZhuanZSGhsVisibility = Visibility.Collapsed;
                        BtnGhsUpdateVisibility = Visibility.Collapsed;
                        break;
                    case "12":
                        NotVisibleColNames = new string[7]{ "gnsheng","gnshi","gnxian"
                        , "HZHMING_RISK","dzyxiang_risk","chuanz_risk","fzren_risk"      };
                        AsEntity = new gou_ghs();
                        BtnAddVisibility = Visibility.Visible;
                        BtnModifyVisibility = Visibility.Visible;
                        BtnDeleteVisibility = Visibility.Visible;
                        BtnSubEditVisibility = Visibility.Collapsed;
                        BtnImportVisibility = Visibility.Visible;
                        BtnExportVisibility = Visibility.Visible;
                        BtnUpdRiskInfoVisibility = Visibility.Visible;
                        IsGnGouhsVisibility = Visibility.Collapsed;
                        BtnAddHMDVisibility = Visibility.Collapsed;
                        BtnDeleteHMDVisibility = Visibility.Collapsed;
                        BtnInfoDetectVisibility = Visibility.Collapsed;
                        BtnCreatBAVisibility = Visibility.Collapsed;
                        BtnExtractVisibility = Visibility.Collapsed;
                        BtnDeclareVisibility = Visibility.Collapsed;
                        BtnPrintVisibility = Visibility.Collapsed;
                        BtnFeedBackVisibility = Visibility.Collapsed;
                        BtnCxDeclareVisibility = Visibility.Collapsed;
                        BtnZhuanZSGhsVisibility = Visibility.Collapsed;
                        BtnGhsUpdateVisibility = Visibility.Collapsed;
                        break;
                    case "3":
                        // Tag 3 assigns null instead of a column list and uses wtdb_info. It is
                        // the only tag that shows extract, declare, print, feedback and CxDeclare,
                        // and the only one that touches the filter list box.
                        NotVisibleColNames = null;
                        AsEntity = new wtdb_info();
                        BtnAddVisibility = Visibility.Visible;
                        BtnModifyVisibility = Visibility.Visible;
                        BtnDeleteVisibility = Visibility.Visible;
                        BtnImportVisibility = Visibility.Collapsed;
                        BtnExportVisibility = Visibility.Visible;
                        BtnUpdRiskInfoVisibility = Visibility.Collapsed;
                        BtnAddHMDVisibility = Visibility.Collapsed;
                        BtnDeleteHMDVisibility = Visibility.Collapsed;
                        BtnInfoDetectVisibility = Visibility.Collapsed;
                        BtnCreatBAVisibility = Visibility.Collapsed;
                        BtnExtractVisibility = Visibility.Visible;
                        BtnDeclareVisibility = Visibility.Visible;
                        BtnPrintVisibility = Visibility.Visible;
                        BtnFeedBackVisibility = Visibility.Visible;
                        BtnCxDeclareVisibility = Visibility.Visible;
                        BtnZhuanZSGhsVisibility = Visibility.Collapsed;
                        BtnGhsUpdateVisibility = Visibility.Collapsed;
                        // The general query entry gets its caption here. The Contains check then
                        // keeps ListBoxItems at one copy of the entry, even if it was already in
                        // the list before this branch ran.
                        generalQueryItem.Content = "常规查询";
                        if (ListBoxItems.Contains(generalQueryItem)) { }
                        else ListBoxItems.Add(generalQueryItem);
                        // EmptyFilterVisibility follows whether ListBoxItems holds anything. Right
                        // after the add above, the list holds at least the general query entry, so
                        // here the result is Visible. The fallback is Hidden rather than
                        // Collapsed, so a hidden filter would still take layout space.
                        EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                        break;
                    case "1":
                        NotVisibleColNames = null;
                        // Tag 1 uses ghs_hmd with a null column list. Like tags 14 and 15, it
                        // shows the HMD delete button and collapses HMD add. Unlike them, it keeps
                        // the general add button collapsed, while modify, delete, import and
                        // export stay visible.
                        AsEntity = new ghs_hmd();
                        BtnAddVisibility = Visibility.Collapsed;
                        BtnModifyVisibility = Visibility.Visible;
                        BtnDeleteVisibility = Visibility.Visible;
                        BtnImportVisibility = Visibility.Visible;
                        BtnExportVisibility = Visibility.Visible;
                        BtnUpdRiskInfoVisibility = Visibility.Collapsed;
                        BtnAddHMDVisibility = Visibility.Collapsed;
                        BtnDeleteHMDVisibility = Visibility.Visible;
                        BtnInfoDetectVisibility = Visibility.Collapsed;
                        BtnCreatBAVisibility = Visibility.Collapsed;
                        BtnExtractVisibility = Visibility.Collapsed;
                        BtnDeclareVisibility = Visibility.Collapsed;
                        BtnPrintVisibility = Visibility.Collapsed;
                        BtnFeedBackVisibility = Visibility.Collapsed;
                        BtnCxDeclareVisibility = Visibility.Collapsed;
                        BtnZhuanZSGhsVisibility = Visibility.Collapsed;
                        BtnGhsUpdateVisibility = Visibility.Collapsed;
                        break;
                    case "2":
                        // Tag 2 is the only tag whose setup depends on outside state. The shared
                        // RiskControlViewModel.Instence's IsCollapsed flag picks between two
                        // layouts, and inside the collapsed layout the global user right picks
                        // again, giving three outcomes in all. Every path uses ghs and collapses
                        // the ZhuanZSGhs button at the end.
                        if (RiskControlViewModel.Instence.IsCollapsed)
                        {
                            if (GlobalSystemParam.UserRight == ETRIMP_Common.CommonEnum.UserRights.zhdyw)
                            {
                                // The zhdyw branch hides eight columns, six fewer than the
                                // other-right branch, so yingyzz, shuru, dzyxiang, htdqtxr,
                                // dzyjiang and RISKLXMUMING stay off the list. It also shows
                                // info-detect, create-BA and the WZF panel, which the other branch
                                // collapses. All remaining buttons are set the same in both
                                // branches.
                                NotVisibleColNames = new string[8]{"HZHMING_RISK","dzyxiang_risk" , "gnshi","gnxian"
                                , "chuanz_risk", "huoqkfr","fzren_risk","id"      };
                                AsEntity = new ghs();
                                BtnAddVisibility = Visibility.Collapsed;
                                BtnModifyVisibility = Visibility.Visible;
                                BtnDeleteVisibility = Visibility.Visible;
                                BtnSubEditVisibility = Visibility.Collapsed;
                                BtnImportVisibility = Visibility.Collapsed;
                                BtnExportVisibility = Visibility.Visible;
                                BtnUpdRiskInfoVisibility = Visibility.Collapsed;
                                IsNewModuleVisibility = Visibility.Visible;
                                BtnAddHMDVisibility = Visibility.Visible;
                                BtnDeleteHMDVisibility = Visibility.Collapsed;
                                BtnInfoDetectVisibility = Visibility.Visible;
                                BtnCreatBAVisibility = Visibility.Visible;
                                BtnExtractVisibility = Visibility.Collapsed;
                                BtnDeclareVisibility = Visibility.Collapsed;
                                BtnPrintVisibility = Visibility.Collapsed;
                                BtnFeedBackVisibility = Visibility.Collapsed;
                                BtnCxDeclareVisibility = Visibility.Collapsed;
                                IsWZFVisibility = Visibility.Visible;
                            }
                            else
                            {
                                NotVisibleColNames = new string[14]{"HZHMING_RISK","dzyxiang_risk" , "gnshi","gnxian"
                                , "chuanz_risk", "huoqkfr","yingyzz","shuru","dzyxiang"
                                ,"htdqtxr","dzyjiang","RISKLXMUMING","fzren_risk","id"      };
                                AsEntity = new ghs();
                                BtnAddVisibility = Visibility.Collapsed;
                                BtnModifyVisibility = Visibility.Visible;
                                BtnDeleteVisibility = Visibility.Visible;
                                BtnSubEditVisibility = Visibility.Collapsed;
                                BtnImportVisibility = Visibility.Collapsed;
                                BtnExportVisibility = Visibility.Visible;
                                BtnUpdRiskInfoVisibility = Visibility.Collapsed;
                                IsNewModuleVisibility = Visibility.Visible;
                                BtnAddHMDVisibility = Visibility.Visible;
                                BtnDeleteHMDVisibility = Visibility.Collapsed;
                                BtnInfoDetectVisibility = Visibility.Collapsed;
                                BtnCreatBAVisibility = Visibility.Collapsed;
                                BtnExtractVisibility = Visibility.Collapsed;
                                BtnDeclareVisibility = Visibility.Collapsed;
                                BtnPrintVisibility = Visibility.Collapsed;
                                BtnFeedBackVisibility = Visibility.Collapsed;
                                BtnCxDeclareVisibility = Visibility.Collapsed;
                                IsWZFVisibility = Visibility.Collapsed;
                            }
                            // Both rights in the collapsed layout show the ghs update button, so
                            // it is set once after the inner if/else. The non-collapsed layout
                            // collapses it.
                            BtnGhsUpdateVisibility = Visibility.Visible;
                        }
                        else
                        {
                            // When the shared view is not collapsed, tag 2 follows the
                            // add/modify/delete pattern and also shows the HMD add button. It
                            // hides fifteen columns, including KHBIANMA, SHMING, RISKLXXNAME and
                            // RISKLXCNAME but not ID.
                            NotVisibleColNames = new string[15]{"gnsheng","KHBIANMA","SHMING" , "gnshi","gnxian"
                            , "RISKLXXNAME","RISKLXCNAME", "huoqkfr","yingyzz","shuru","dzyxiang","upd"
                            ,"htdqtxr","dzyjiang","RISKLXMUMING"      };
                            AsEntity = new ghs();
                            BtnAddVisibility = Visibility.Visible;
                            BtnModifyVisibility = Visibility.Visible;
                            BtnDeleteVisibility = Visibility.Visible;
                            BtnSubEditVisibility = Visibility.Collapsed;
                            BtnImportVisibility = Visibility.Visible;
                            BtnExportVisibility = Visibility.Visible;
                            BtnUpdRiskInfoVisibility = Visibility.Visible;
                            IsNewModuleVisibility = Visibility.Collapsed;
                            BtnAddHMDVisibility = Visibility.Visible;
                            BtnDeleteHMDVisibility = Visibility.Collapsed;
                            BtnInfoDetectVisibility = Visibility.Collapsed;
                            BtnCreatBAVisibility = Visibility.Collapsed;
                            BtnExtractVisibility = Visibility.Collapsed;
                            BtnDeclareVisibility = Visibility.Collapsed;
                            BtnPrintVisibility = Visibility.Collapsed;
                            BtnFeedBackVisibility = Visibility.Collapsed;
                            BtnCxDeclareVisibility = Visibility.Collapsed;
                            IsWZFVisibility = Visibility.Collapsed;
                            BtnGhsUpdateVisibility = Visibility.Collapsed;
                        }
                        // This button is collapsed on every path of tag 2, so it is set once after
                        // the outer if/else.
                        BtnZhuanZSGhsVisibility = Visibility.Collapsed;
                        break;
                    case "8":
                        // Tag 8 is the only tag that shows the ZhuanZSGhs button. It shows add and
                        // delete but collapses modify, import, export and risk-info update, and it
                        // shows the ghs update button. Its fifteen hidden columns are the
                        // other-right list of tag 2 plus upd.
                        NotVisibleColNames = new string[15]{ "HZHMING_RISK","dzyxiang_risk", "gnshi","gnxian"
                        , "chuanz_risk"
                        , "huoqkfr","yingyzz","shuru","dzyxiang","upd"
                        ,"htdqtxr","dzyjiang","RISKLXMUMING","fzren_risk","id"      };
                        AsEntity = new ghs();
                        BtnAddVisibility = Visibility.Visible;
                        BtnModifyVisibility = Visibility.Collapsed;
                        BtnDeleteVisibility = Visibility.Visible;
                        BtnSubEditVisibility = Visibility.Collapsed;
                        BtnImportVisibility = Visibility.Collapsed;
                        BtnExportVisibility = Visibility.Collapsed;
                        BtnUpdRiskInfoVisibility = Visibility.Collapsed;
                        IsNewModuleVisibility = Visibility.Visible;
                        BtnAddHMDVisibility = Visibility.Visible;
                        BtnDeleteHMDVisibility = Visibility.Collapsed;
                        BtnInfoDetectVisibility = Visibility.Collapsed;
                        BtnCreatBAVisibility = Visibility.Collapsed;
                        BtnExtractVisibility = Visibility.Collapsed;
                        BtnDeclareVisibility = Visibility.Collapsed;
                        BtnPrintVisibility = Visibility.Collapsed;
                        BtnFeedBackVisibility = Visibility.Collapsed;
                        BtnCxDeclareVisibility = Visibility.Collapsed;
                        IsWZFVisibility = Visibility.Collapsed;
                        BtnZhuanZSGhsVisibility = Visibility.Visible;
                        BtnGhsUpdateVisibility = Visibility.Visible;
                        break;
                    case "10":
                        // Tags 10 and 10888 both use gou_ghs, hide only gnsheng, gnshi and gnxian,
                        // and show the IsGnGouhs panel. Tag 10 takes the add/modify/delete pattern
                        // with the HMD add button shown, while 10888 takes the sub-edit pattern.
                        NotVisibleColNames = new string[3] { "gnsheng", "gnshi", "gnxian" };
                        AsEntity = new gou_ghs();
                        BtnAddVisibility = Visibility.Visible;
                        BtnModifyVisibility = Visibility.Visible;
                        BtnDeleteVisibility = Visibility.Visible;
                        BtnSubEditVisibility = Visibility.Collapsed;
                        BtnImportVisibility = Visibility.Visible;
                        BtnExportVisibility = Visibility.Visible;
                        BtnUpdRiskInfoVisibility = Visibility.Visible;
                        IsNewModuleVisibility = Visibility.Collapsed;
                        IsGnGouhsVisibility = Visibility.Visible;
                        BtnAddHMDVisibility = Visibility.Visible;
                        BtnDeleteHMDVisibility = Visibility.Collapsed;
                        BtnInfoDetectVisibility = Visibility.Collapsed;
                        BtnCreatBAVisibility = Visibility.Collapsed;
                        BtnExtractVisibility = Visibility.Collapsed;
                        BtnDeclareVisibility = Visibility.Collapsed;
                        BtnPrintVisibility = Visibility.Collapsed;
                        BtnFeedBackVisibility = Visibility.Collapsed;
                        BtnCxDeclareVisibility = Visibility.Collapsed;
                        BtnZhuanZSGhsVisibility = Visibility.Collapsed;
                        BtnGhsUpdateVisibility = Visibility.Collapsed;
                        break;
                    case "10888":
                        NotVisibleColNames = new string[3] { "gnsheng", "gnshi", "gnxian" };
                        AsEntity = new gou_ghs();
                        BtnAddVisibility = Visibility.Collapsed;
                        BtnModifyVisibility = Visibility.Collapsed;
                        BtnDeleteVisibility = Visibility.Collapsed;
                        BtnSubEditVisibility = Visibility.Visible;
                        BtnUpdRiskInfoVisibility = Visibility.Visible;
                        IsNewModuleVisibility = Visibility.Collapsed;
                        IsGnGouhsVisibility = Visibility.Visible;
                        BtnAddHMDVisibility = Visibility.Collapsed;
                        BtnDeleteHMDVisibility = Visibility.Collapsed;
                        BtnInfoDetectVisibility = Visibility.Collapsed;
                        BtnCreatBAVisibility = Visibility.Collapsed;
                        BtnExtractVisibility = Visibility.Collapsed;
                        BtnDeclareVisibility = Visibility.Collapsed;
                        BtnPrintVisibility = Visibility.Collapsed;
                        BtnFeedBackVisibility = Visibility.Collapsed;
                        BtnCxDeclareVisibility = Visibility.Collapsed;
                        BtnZhuanZSGhsVisibility = Visibility.Collapsed;
                        BtnGhsUpdateVisibility = Visibility.Collapsed;
                        break;
                    case "11":
                        NotVisibleColNames = null;
                        // Tag 11 uses hdgs with a null column list. It shows add, modify, delete,
                        // import and export but collapses sub-edit and risk-info update. It shows
                        // the HMD add button, as tags 8 and 10 and some paths of tag 2 do.
                        AsEntity = new hdgs();
                        BtnAddVisibility = Visibility.Visible;
                        BtnModifyVisibility = Visibility.Visible;
                        BtnDeleteVisibility = Visibility.Visible;
                        BtnSubEditVisibility = Visibility.Collapsed;
                        BtnImportVisibility = Visibility.Visible;
                        BtnExportVisibility = Visibility.Visible;
                        BtnUpdRiskInfoVisibility = Visibility.Collapsed;
                        BtnAddHMDVisibility = Visibility.Visible;
                        BtnDeleteHMDVisibility = Visibility.Collapsed;
                        BtnInfoDetectVisibility = Visibility.Collapsed;
                        BtnCreatBAVisibility = Visibility.Collapsed;
                        BtnExtractVisibility = Visibility.Collapsed;
                        BtnDeclareVisibility = Visibility.Collapsed;
                        BtnPrintVisibility = Visibility.Collapsed;
                        BtnFeedBackVisibility = Visibility.Collapsed;
                        BtnCxDeclareVisibility = Visibility.Collapsed;
                        BtnZhuanZSGhsVisibility = Visibility.Collapsed;
                        BtnGhsUpdateVisibility = Visibility.Collapsed;
                        break;
                    case "14":
                        // Tags 14 and 15 are set up identically apart from the entity, hdgs_hmd
                        // here and gou_ghs_hmd in tag 15. Both use a null column list and show
                        // add, modify, delete, import and export. Both show HMD delete in place of
                        // HMD add, and neither touches sub-edit.
                        NotVisibleColNames = null;
                        AsEntity = new hdgs_hmd();
                        BtnAddVisibility = Visibility.Visible;
                        BtnModifyVisibility = Visibility.Visible;
                        BtnDeleteVisibility = Visibility.Visible;
                        BtnImportVisibility = Visibility.Visible;
                        BtnExportVisibility = Visibility.Visible;
                        BtnUpdRiskInfoVisibility = Visibility.Collapsed;
                        BtnAddHMDVisibility = Visibility.Collapsed;
                        BtnDeleteHMDVisibility = Visibility.Visible;
                        BtnInfoDetectVisibility = Visibility.Collapsed;
                        BtnCreatBAVisibility = Visibility.Collapsed;
                        BtnExtractVisibility = Visibility.Collapsed;
                        BtnDeclareVisibility = Visibility.Collapsed;
                        BtnPrintVisibility = Visibility.Collapsed;
                        BtnFeedBackVisibility = Visibility.Collapsed;
                        BtnCxDeclareVisibility = Visibility.Collapsed;
                        BtnZhuanZSGhsVisibility = Visibility.Collapsed;
                        BtnGhsUpdateVisibility = Visibility.Collapsed;
                        break;
                    case "15":
                        NotVisibleColNames = null;
                        AsEntity = new gou_ghs_hmd();
                        BtnAddVisibility = Visibility.Visible;
                        BtnModifyVisibility = Visibility.Visible;
                        BtnDeleteVisibility = Visibility.Visible;
                        BtnImportVisibility = Visibility.Visible;
                        BtnExportVisibility = Visibility.Visible;
                        BtnUpdRiskInfoVisibility = Visibility.Collapsed;
                        BtnAddHMDVisibility = Visibility.Collapsed;
                        BtnDeleteHMDVisibility = Visibility.Visible;
                        BtnInfoDetectVisibility = Visibility.Collapsed;
                        BtnCreatBAVisibility = Visibility.Collapsed;
                        BtnExtractVisibility = Visibility.Collapsed;
                        BtnDeclareVisibility = Visibility.Collapsed;
                        BtnPrintVisibility = Visibility.Collapsed;
                        BtnFeedBackVisibility = Visibility.Collapsed;
                        BtnCxDeclareVisibility = Visibility.Collapsed;
                        BtnZhuanZSGhsVisibility = Visibility.Collapsed;
                        BtnGhsUpdateVisibility = Visibility.Collapsed;
                        break;
                    // An unrecognised tag changes nothing here and leaves AsEntity null. MenuTag,
                    // SearchContent and StatisticsContent have already been set, and QueryData
                    // still runs.
                    default:
                        break;
                }
                // QueryData is called only after the switch, so it runs with the entity, column
                // list and button states just chosen for this tag. It sits inside the guard, so a
                // later load does not query an already configured view model again.
                QueryData();
            }
            // This runs on every load, outside the guard. The menu container is notified even when
            // the item has no tag or this view model was configured earlier.
            GetMenuContainer().AfterMenuLoaded(tBox);
        }
        #endregion
    }
}
