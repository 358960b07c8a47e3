/*
 * Loads new declaration rows through a sorter and then fills in commodity code, tax-rebate rate,
 * rate, name and unit from the CmdyInfo and CmcodeInfo lookups. It then splits the results into a
 * cutoff-date-filtered copy and a full copy. Batch mode decides which of the two becomes
 * BgdCollectionNew.
 */
using System.Collections.ObjectModel;
using ZalraRel;
using Entities;
using Entities.MatchingDocuments;
using Entities.CustomsDeclaration;
using System;
using System.Linq;
using System.Windows;
using ETRIMP_BusinessLogic;
using WelveLio;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// db_预录入(新的)
        /// </summary>
        public void QueryData_BgdNew()
        {
            var sorter = new BgdCollectionSorter();
            sorter.ViewModel = this;
            sorter.Items = matchingDocumentBizLogic.GetDataBgdInfo<NewMatchingBgdModel>();
            // Dispatcher.Invoke runs the sort synchronously on the UI thread, so it has finished
            // before the loops below read BgdCollectionNew.
            Application.Current.Dispatcher.Invoke(new Action(sorter.SortBgdCollection), new object[0]);

            foreach (var item in BgdCollectionNew)
            {
                SetBgdTzCmcode(item, GetExportCmCode(item));
            }

            // The inner join keeps only rows with status "在途" whose cmCodeok has a CmdyInfo entry.
            // If one row matches several entries, each match writes in turn and the last one wins.
            var pmdy = from sn in BgdCollectionNew
                       join cmdy in CmdyInfo
                       on sn.cmCodeok
                       equals cmdy.cmcode
                       where sn.sbzt == "在途"
                       select new
                       {
                           sn,
                           CmCodeok = cmdy.cmcode
                       };
            foreach (var item in pmdy)
            {
                if (string.IsNullOrEmpty(item.CmCodeok))
                {
                    continue;
                }
                SetBgdTzCmcode(item.sn, item.CmCodeok);
            }

            // The left join keeps rows with no matching scheduleB, which show up with a null b and
            // are skipped below.
            var p22 =
                (from sn in BgdCollectionNew
                 join cmcode in CmcodeInfo
                    on sn.cmCodeok
                equals cmcode.scheduleB into cmcodes
                 from k2 in cmcodes.DefaultIfEmpty()
                 select new
                 {
                     a = sn,
                     b = k2
                 }).ToList();
            if (p22.Count > 0)
            {
                foreach (var item in p22)
                {
                    if (item.b == null)
                    {
                        continue;
                    }
                    // Both bounds are inclusive, so an export date equal to the start or end date
                    // still receives the commodity's rates, name and unit.
                    if (GetExportLjDate(item.a) >= GetCommodityStartDate(item.b)
                        && GetExportLjDate(item.a) <= GetCommodityEndDate(item.b))
                    {
                        SetBgdTsjhTsl(item.a, GetCommodityTsl(item.b));
                        SetBgdTsjhSl(item.a, Convert.ToDecimal(GetCommoditySslSet(item.b)));
                        SetBgdTzCmname(item.a, GetCommodityName(item.b));
                        SetBgdTzCmunit(item.a, GetCommodityUnit(item.b));
                    }
                }
            }

            // The cutoff comes from a resource string, and Convert.ToDateTime throws if that text
            // is not a parseable date.
            sorter.CutoffDate = Convert.ToDateTime(GetResourceString(13890));
            ETRIMP_BusinessLogic.DataGridQuickUpdate.CopyCollection(BgdCollectionNewDbts, new ObservableCollection<NewMatchingBgdModel>(from w in BgdCollectionNew
                where sorter.MatchesCutoffDate(w)
                select w));
            ETRIMP_BusinessLogic.DataGridQuickUpdate.CopyCollection(BgdCollectionNewZyck, new ObservableCollection<NewMatchingBgdModel>(BgdCollectionNew));

            if (isBatchMode)
            {
                BgdCollectionNew = new ObservableCollection<NewMatchingBgdModel>(BgdCollectionNewDbts);
            }
            else
            {
                // This assigns the same instance rather than a copy, so later edits to
                // BgdCollectionNew also change BgdCollectionNewZyck.
                BgdCollectionNew = BgdCollectionNewZyck;
            }
        }
    }
}
