/*
 * Builds the per-category error lists and their tab visibility for this view model from one shared
 * list of duplicate-check entries. InitData takes that list from a singleton check view model
 * chosen by the enterprise export type. It then splits the list into one list per category with
 * paired Is…Info predicates and runs each Apply…Detail action on the entries its Is…Detail
 * predicate matches. Each category's visibility comes from its count. The first non-empty
 * category, in the fixed order below, calls SelectTable and seeds ShowInfoCollections, and the
 * declare-system version decides which categories are built at all.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class WinOtherTableErrorInfoViewModel : ElraDor.Helper.ObservableObject
    {
        #region 主表需要其他表做的检查

        /// <summary>
        /// Reads and writes ShowInfoCollections, which works as a "table already chosen" marker: if
        /// it is non-null on entry, no category replaces it or calls SelectTable.
        /// </summary>
        private void InitData()
        {
            // Stays null only until the switch, whose default branch gives every export type a
            // list before the Where calls below run.
            List<SerialNumberToRepeatEntity> allinfocount = null;


            // Only GMPandCPPorECP, ExportorAgentSBLR and ForeignTradeEnterpriseOne read results
            // from a check view model. The other types get an empty list, so every category this
            // method assigns ends up collapsed.
            ETRIMP_Common.CommonEnum.EnterpriseExportType theentertype = ETRIMP_Common.GlobalSystemParam.TheEnterpriseExportType;

            switch (theentertype)
            {
                case ETRIMP_Common.CommonEnum.EnterpriseExportType.GMPandCPPorECP: allinfocount = ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ForeignTradeAgencyViewModel.instance.infoCollections; break;
                case ETRIMP_Common.CommonEnum.EnterpriseExportType.ExportorAgentSBLR: allinfocount = ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ProduceAutotrophyViewModel.instance.infoCollections; break;
                case ETRIMP_Common.CommonEnum.EnterpriseExportType.ExportorPickedupGoods:
                case ETRIMP_Common.CommonEnum.EnterpriseExportType.ExportorAutoYield:
                // The default sits beside the two explicit cases, so any unlisted enum value also
                // gets an empty list. Case order inside a switch does not affect matching, so the
                // ForeignTradeEnterpriseOne case after it is still reached.
                default:
                    allinfocount = new List<SerialNumberToRepeatEntity>();//以防报空指针(临时解决方法)
                    break;
                case ETRIMP_Common.CommonEnum.EnterpriseExportType.ForeignTradeEnterpriseOne:
                    allinfocount = ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ForeignTradeAutotrophyViewModel.instance.infoCollections;
                    break;
            }

            // Each category follows the same four steps: filter the shared list, apply the detail
            // action to the matching subset, set visibility from the count, and claim the shown
            // table if none is chosen yet. ToList comes before ForEach because ForEach is a List
            // method.
            CkmxInfoList = allinfocount.Where(IsCkmxInfo).ToList();
            if (CkmxInfoList != null && CkmxInfoList.Any())
                CkmxInfoList.Where(IsCkmxDetail).ToList().ForEach(ApplyCkmxDetail);
            CkmxVisibility = CkmxInfoList.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            // Priority example: ShowInfoCollections is null, Ckmx is empty and Cmdy holds 3
            // entries. Cmdy's table is selected and its 3 entries are shown, while later non-empty
            // categories such as Badz only set their visibility.
            if (ShowInfoCollections == null && CkmxInfoList.Count > 0)
            {
                SelectTable("UNREADABLE_128568");
                // The ObservableCollection constructor copies the category list's elements, so
                // later reassignment of CkmxInfoList does not change what is displayed.
                ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(CkmxInfoList);
            }

            CmdyInfoList = allinfocount.Where(IsCmdyInfo).ToList();
            if (CmdyInfoList != null && CmdyInfoList.Any())
                CmdyInfoList.Where(IsCmdyDetail).ToList().ForEach(ApplyCmdyDetail);
            CmdyVisibility = CmdyInfoList.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            if (ShowInfoCollections == null && CmdyInfoList.Count > 0)
            {
                SelectTable("UNREADABLE_164688");
                ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(CmdyInfoList);
            }

            CkbnshInfoList = allinfocount.Where(IsCkbnshInfo).ToList();
            if (CkbnshInfoList != null && CkbnshInfoList.Any())
                CkbnshInfoList.Where(IsCkbnshDetail).ToList().ForEach(ApplyCkbnshDetail);
            CkbnshVisibility = CkbnshInfoList.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            if (ShowInfoCollections == null && CkbnshInfoList.Count > 0)
            {
                SelectTable("UNREADABLE_164700");
                ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(CkbnshInfoList);
            }

            BadzInfoList = allinfocount.Where(IsBadzInfo).ToList();
            if (BadzInfoList != null && BadzInfoList.Any())
                BadzInfoList.Where(IsBadzDetail).ToList().ForEach(ApplyBadzDetail);
            BadzVisibility = BadzInfoList.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            if (ShowInfoCollections == null && BadzInfoList.Count > 0)
            {
                SelectTable("UNREADABLE_87840");
                ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(BadzInfoList);
            }

            // In the shangbao declare-system version only Ckmx, Cmdy, Ckbnsh, Badz and Cysm are
            // built. Jhmx, Cjsb and Qksm are hidden, and Ledger, Lsck, Lsjh, Hdqk and Dbts are not
            // assigned by this method.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.shangbao)
            {
                CysmInfoList = allinfocount.Where(IsCysmInfo).ToList();
                if (CysmInfoList != null && CysmInfoList.Any())
                    CysmInfoList.Where(IsCysmDetail).ToList().ForEach(ApplyCysmDetail);
                CysmVisibility = CysmInfoList.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                if (ShowInfoCollections == null && CysmInfoList.Count > 0)
                {
                    SelectTable("UNREADABLE_164676");
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(CysmInfoList);
                }

                JhmxVisibility = Visibility.Collapsed;
                CjsbVisibility = Visibility.Collapsed;
                QksmVisibility = Visibility.Collapsed;
                // Returning here skips the CysmVisibility = Collapsed step further down, so Cysm
                // can be visible only in this version.
                return;
            }

            // Ledger entries get no Apply…Detail step, only filtering, visibility and the table
            // claim.
            LedgerInfoList = allinfocount.Where(IsLedgerInfo).ToList();
            LedgerVisibility = LedgerInfoList.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            if (ShowInfoCollections == null && LedgerInfoList.Count > 0)
            {
                SelectTable("UNREADABLE_164776");
                ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(LedgerInfoList);
            }

            JhmxInfoList = allinfocount.Where(IsJhmxInfo).ToList();
            if (JhmxInfoList != null && JhmxInfoList.Any())
                JhmxInfoList.Where(IsJhmxDetail).ToList().ForEach(ApplyJhmxDetail);
            JhmxVisibility = JhmxInfoList.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            if (ShowInfoCollections == null && JhmxInfoList.Count > 0)
            {
                SelectTable("UNREADABLE_36298");
                ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(JhmxInfoList);
            }

            LsckInfoList = allinfocount.Where(IsLsckInfo).ToList();
            if (LsckInfoList != null && LsckInfoList.Any())
                LsckInfoList.Where(IsLsckDetail).ToList().ForEach(ApplyLsckDetail);
            LsckVisibility = LsckInfoList.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            if (ShowInfoCollections == null && LsckInfoList.Count > 0)
            {
                SelectTable("UNREADABLE_164740");
                ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(LsckInfoList);
            }

            LsjhInfoList = allinfocount.Where(IsLsjhInfo).ToList();
            if (LsjhInfoList != null && LsjhInfoList.Any())
                LsjhInfoList.Where(IsLsjhDetail).ToList().ForEach(ApplyLsjhDetail);
            LsjhVisibility = LsjhInfoList.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            if (ShowInfoCollections == null && LsjhInfoList.Count > 0)
            {
                SelectTable("UNREADABLE_164752");
                ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(LsjhInfoList);
            }

            CjsbInfoList = allinfocount.Where(IsCjsbInfo).ToList();
            if (CjsbInfoList != null && CjsbInfoList.Any())
                CjsbInfoList.Where(IsCjsbDetail).ToList().ForEach(ApplyCjsbDetail);
            CjsbVisibility = CjsbInfoList.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            if (ShowInfoCollections == null && CjsbInfoList.Count > 0)
            {
                SelectTable("UNREADABLE_164716");
                ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(CjsbInfoList);
            }

            QksmInfoList = allinfocount.Where(IsQksmInfo).ToList();
            if (QksmInfoList != null && QksmInfoList.Any())
                QksmInfoList.Where(IsQksmDetail).ToList().ForEach(ApplyQksmDetail);
            QksmVisibility = QksmInfoList.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            if (ShowInfoCollections == null && QksmInfoList.Count > 0)
            {
                SelectTable("UNREADABLE_164728");
                ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(QksmInfoList);
            }

            // On this path CysmInfoList is not built, so the Cysm tab is always hidden.
            CysmVisibility = Visibility.Collapsed;

            HdqkInfoList = allinfocount.Where(IsHdqkInfo).ToList();
            // Visibility comes from the unfiltered Hdqk count, before the narrowing below, so the
            // tab can be visible even if narrowing leaves no entries.
            HdqkVisibility = HdqkInfoList.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            // Example: there are 5 Hdqk entries, 2 satisfy IsHdqkFlagged and 1 satisfies
            // IsHdqkChecked. The list is cut to the entries IsHdqkKept accepts. If entries are
            // flagged but none are checked, all 5 remain.
            HdqkHasFlagged = HdqkInfoList.Count(IsHdqkFlagged) > 0;
            if (HdqkHasFlagged && HdqkInfoList.Count(IsHdqkChecked) > 0)
                HdqkInfoList = HdqkInfoList.Where(IsHdqkKept).ToList();
            if (HdqkInfoList != null && HdqkInfoList.Any())
                HdqkInfoList.Where(IsHdqkDetail).ToList().ForEach(ApplyHdqkDetail);
            // The claim uses the narrowed list, so an Hdqk list emptied by narrowing does not
            // select its table even while its tab is visible.
            if (ShowInfoCollections == null && HdqkInfoList.Count > 0)
            {
                SelectTable("UNREADABLE_164764");
                ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(HdqkInfoList);
            }

            // Dbts is the last category checked, so it seeds ShowInfoCollections only when every
            // earlier category built on this path was empty.
            DbtsInfoList = allinfocount.Where(IsDbtsInfo).ToList();
            if (DbtsInfoList != null && DbtsInfoList.Any())
                DbtsInfoList.Where(IsDbtsDetail).ToList().ForEach(ApplyDbtsDetail);
            DbtsVisibility = DbtsInfoList.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            if (ShowInfoCollections == null && DbtsInfoList.Count > 0)
            {
                SelectTable("UNREADABLE_128580");
                ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(DbtsInfoList);
            }

        }

        #endregion
    }
}
